/*
 * Exercises XPathHelper edits on a fixed document with two p elements: removing, replacing
 * content, adding children or siblings, keeping only selected elements, and running named
 * XPathFilters. Content is given either as a markup string or as a per-node value expression, plus
 * an optional evaluate expression applied to that value.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class XPathHelperTests
    {
        const string Input = "<r><p n='1'>a</p><p n='2'>b</p></r>";

        /// <summary>
        /// Loads a fresh copy on every call, so edits from one assertion never leak into the next,
        /// and returns the root's inner markup for comparison.
        /// </summary>
        static string Apply(Action<XPathNavigator> action)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Input);
            action(doc.CreateNavigator());
            return doc.DocumentElement.InnerXml;
        }

        static XPathExpression X(string xpath)
        {
            return XPathExpression.Compile(xpath);
        }

        [Fact]
        public void Actions_EditEverySelectedNode()
        {
            Assert.Equal("<p n=\"2\">b</p>", Apply(n => XPathHelper.Remove(X("//p[@n='1']"), n)));
            // Modify replaces all child content of each match, text included, while the element's
            // attributes stay.
            Assert.Equal("<p n=\"1\"><i /></p><p n=\"2\"><i /></p>", Apply(n => XPathHelper.Modify(X("//p"), n, "<i/>", "")));
            Assert.Equal("<p n=\"1\">a<c /></p><p n=\"2\">b<c /></p>", Apply(n => XPathHelper.AddChild(X("//p"), n, "<c/>", "")));
            Assert.Equal("<p n=\"1\">a</p><s /><p n=\"2\">b</p>", Apply(n => XPathHelper.AddSibling(X("//p[1]"), n, "<s/>", "")));
            Assert.Equal("<s /><p n=\"1\">a</p><p n=\"2\">b</p>", Apply(n => XPathHelper.AddSiblingBefore(X("//p[1]"), n, "<s/>", "")));
            Assert.Equal("<p n=\"1\">a</p><p n=\"2\">b</p>", Apply(n => XPathHelper.Remove(X("//none"), n)));
        }

        [Fact]
        public void Actions_ContentComputedByXPath()
        {
            // The value is taken per node from the selected node, then reshaped by the evaluate expression.
            Assert.Equal("<p n=\"1\">1</p><p n=\"2\">2</p>", Apply(n => XPathHelper.Modify(X("//p"), n, X("@n"), "")));
            Assert.Equal("<p n=\"1\">a<v>1</v></p><p n=\"2\">b<v>2</v></p>",
                Apply(n => XPathHelper.AddChild(X("//p"), n, X("@n"), X("concat('<v>', ., '</v>')"))));
            // A node where the value expression selects nothing is skipped.
            Assert.Equal("<p n=\"1\">a</p><p n=\"2\">2</p>", Apply(n => XPathHelper.Modify(X("//p"), n, X("self::*[@n='2']/@n"), "")));
            // An evaluate that gives a node-set takes its first node; an empty node-set skips the node.
            Assert.Equal("<p n=\"1\">1</p><p n=\"2\">2</p>", Apply(n => XPathHelper.Modify(X("//p"), n, X("text()"), X("../@n"))));
            // For the first p the evaluate gives an empty node-set, so that p is skipped; the
            // second gets 2 appended after its text, giving b2.
            Assert.Equal("<p n=\"1\">a</p><p n=\"2\">b2</p>", Apply(n => XPathHelper.AddChild(X("//p"), n, X("text()"), X("../@n[. = '2']"))));
        }

        [Fact]
        public void Select_KeepsOnlySelectedElements()
        {
            // Selecting /r keeps the root but not its children; only the element picked by the
            // second expression stays.
            Assert.Equal("<p n=\"2\">b</p>", Apply(n => XPathHelper.Select(n, X("/r"), X("//p[@n='2']"))));
            // The ancestors of a selected element stay with it.
            Assert.Equal("<p n=\"2\">b</p>", Apply(n => XPathHelper.Select(n, X("//p[@n='2']"))));
        }

        [Fact]
        public void Filter_RemovesOnlyRemoveFilters()
        {
            XPathFilters filters = new XPathFilters("f");
            filters.AddExpression("a", "//p[@n='1']", ModuleConfigHelper.Actions.XPathRemoveFilters);
            filters.AddExpression("b", "//p[@n='2']", ModuleConfigHelper.Actions.XPathSelectFilters);
            Assert.Equal("<p n=\"2\">b</p>", Apply(n => filters.Process(n)));
            // A second expression named a, with an unbound prefix, is rejected when added, and the
            // message quotes the expression.
            Exception ex = Assert.Throws<Exception>(() => filters.AddExpression("a", "//x:p", ModuleConfigHelper.Actions.XPathRemoveFilters));
            Assert.Contains("//x:p", ex.Message);
        }
    }
}

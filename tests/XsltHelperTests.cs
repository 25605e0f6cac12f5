/*
 * Checks XsltHelper.Convert on a small input, with the stylesheet given as an XmlReader, as a name
 * looked up through providers, or as a file path. Includes are fetched by name through a list of
 * ResourceProvider delegates tried in order, and null entries and null results are passed over. A
 * name that no provider resolves lands in the per-thread Unresolved list and makes Convert return
 * null. The reader and name overloads return a path to a file holding the output; the file-path
 * overload returns an XmlDocument.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class XsltHelperTests
    {
        const string Head = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>";
        /// <summary>
        /// Declares a who parameter defaulting to 'nobody' and takes its v template from inc.xsl,
        /// so the expected output needs both the include and the argument.
        /// </summary>
        const string Main = Head + "<xsl:param name='who' select=\"'nobody'\"/><xsl:include href='inc.xsl'/>" +
            "<xsl:template match='/'><out who='{$who}'><xsl:apply-templates/></out></xsl:template></xsl:stylesheet>";
        const string Include = Head + "<xsl:template match='v'><w><xsl:value-of select='.'/></w></xsl:template></xsl:stylesheet>";

        static XmlDocument Input()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<v>42</v>");
            return doc;
        }

        /// <summary>
        /// Convert returns a file path, and the file is removed after reading so test runs leave no
        /// output behind.
        /// </summary>
        static string ReadAndDelete(string path)
        {
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        /// <summary>
        /// Unknown names give null, so lookup moves on to the next provider in the list.
        /// </summary>
        static string Provide(string name)
        {
            return name == "inc.xsl" ? Include : name == "main.xsl" ? Main : null;
        }

        [Fact]
        public void Convert_InlinesIncludesAndPassesArguments()
        {
            XsltArgumentList args = new XsltArgumentList();
            args.AddParam("who", "", "Eva");
            string result = XsltHelper.Convert(Input(), args, XmlReader.Create(new StringReader(Main)),
                new List<XsltHelper.ResourceProvider> { null, Provide });
            Assert.Equal("<out who=\"Eva\"><w>42</w></out>", ReadAndDelete(result));
            Assert.Empty(XsltHelper.Unresolved);
        }

        [Fact]
        public void Convert_UnresolvedIncludeGivesNull()
        {
            // A provider returning an empty string is expected to leave inc.xsl unresolved.
            List<XsltHelper.ResourceProvider> none = new List<XsltHelper.ResourceProvider> { delegate(string name) { return ""; } };
            Assert.Null(XsltHelper.Convert(Input(), XmlReader.Create(new StringReader(Main)), none));
            Assert.Equal(new[] { "inc.xsl" }, XsltHelper.Unresolved.ToArray());

            // A transformation on another thread leaves this thread's list as it is.
            Thread other = new Thread(() => File.Delete(XsltHelper.Convert(Input(), XmlReader.Create(new StringReader(Main)),
                new List<XsltHelper.ResourceProvider> { Provide })));
            other.Start();
            other.Join();
            Assert.Equal(new[] { "inc.xsl" }, XsltHelper.Unresolved.ToArray());
        }

        [Fact]
        public void Convert_FindsStylesheetByNameThroughProviders()
        {
            List<XsltHelper.ResourceProvider> providers = new List<XsltHelper.ResourceProvider> { delegate(string name) { return null; }, Provide };
            // The same list serves both stylesheet lookup and includes. The first provider yields
            // null for every name, and with no arguments who keeps its default.
            Assert.Equal("<out who=\"nobody\"><w>42</w></out>", ReadAndDelete(XsltHelper.Convert(Input(), "main.xsl", providers, providers)));
            Assert.Null(XsltHelper.Convert(Input(), "missing.xsl", providers, providers));
        }

        [Fact]
        public void Convert_StylesheetFileToDocument()
        {
            string path = Path.Combine(TestFiles.NewDir(), "t.xsl");
            File.WriteAllText(path, Head + "<xsl:template match='/'><doubled><xsl:value-of select='v * 2'/></doubled></xsl:template></xsl:stylesheet>");
            // The stylesheet doubles v, so 42 becomes 84, and the result is a document rather than
            // a path.
            Assert.Equal("<doubled>84</doubled>", XsltHelper.Convert(Input(), path).OuterXml);
        }
    }
}

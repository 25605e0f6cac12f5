/*
 * Edits a document through an XPathNavigator. The public methods select nodes with a compiled
 * expression and then delete them, replace their content, or insert XML around or inside them.
 * Select instead keeps only what its expressions match. Filter deletes the matches of every
 * expression whose action includes XPathRemoveFilters. All edits need an editable navigator, such
 * as one created from an XmlDocument.
 */
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace CYBEREL.Common.Lib.Helpers
{
    public class XPathHelper
    {
        private enum filterStyle
        {
            remove,
            addSibling,
            addSiblingBefore,
            addChild,
            modify
        }

        public static void Remove(XPathExpression filter, XPathNavigator xn)
        {
            doFilterAction(filterStyle.remove, filter, xn);
        }

        public static void Modify(XPathExpression filter, XPathNavigator xn, object replaceValue, object replaceEvaluate)
        {
            doFilterAction(filterStyle.modify, filter, xn, replaceValue, replaceEvaluate);
        }

        public static void AddSibling(XPathExpression filter, XPathNavigator xn, object replaceValue, object replaceEvaluate)
        {
            doFilterAction(filterStyle.addSibling, filter, xn, replaceValue, replaceEvaluate);
        }

        public static void AddSiblingBefore(XPathExpression filter, XPathNavigator xn, object replaceValue, object replaceEvaluate)
        {
            doFilterAction(filterStyle.addSiblingBefore, filter, xn, replaceValue, replaceEvaluate);
        }

        public static void AddChild(XPathExpression filter, XPathNavigator xn, object replaceValue, object replaceEvaluate)
        {
            doFilterAction(filterStyle.addChild, filter, xn, replaceValue, replaceEvaluate);
        }

        /// <summary>
        /// Remove passes empty strings, which are not expressions, so every selected node is
        /// deleted unconditionally.
        /// </summary>
        private static void doFilterAction(filterStyle style, XPathExpression filter, XPathNavigator xn)
        {
            doFilterAction(style, filter, xn, "", "");
        }

        private static void doFilterAction(filterStyle style, XPathExpression filter, XPathNavigator xn, object replaceValue, object replaceEvaluate)
        {
            XPathNodeIterator iter = xn.Select(filter);
            if (iter.Count == 0)
            {
                return;
            }

            // Matches are copied into a list before any node is edited, so the tree changes only
            // after the iterator is finished.
            List<XPathNavigator> items = new List<XPathNavigator>();

            foreach (XPathNavigator item in iter)
            {
                items.Add(item);
            }
            
            XPathNavigator selectResult;
            object evaluateResult;
            
            // A replacement given as a plain string is used literally for every node, and
            // replaceEvaluate is then ignored. Given as an XPathExpression, it is evaluated for
            // each node relative to that node.
            XPathExpression replaceValueCompiled = replaceValue as XPathExpression;
            XPathExpression replaceEvaluateCompiled = replaceEvaluate as XPathExpression;

            foreach (XPathNavigator node in items)
            {
                if (replaceValueCompiled != null)
                {
                    // A node where the expression selects nothing is skipped, so the action, even
                    // remove, becomes conditional.
                    selectResult = node.SelectSingleNode(replaceValueCompiled);
                    if (selectResult == null)
                    {
                        continue;
                    }
                    else
                    {
                        // replaceValue is overwritten with a string here, but replaceValueCompiled
                        // still holds the expression, so the next node evaluates it afresh.
                        replaceValue = selectResult.ToString();
                        if (replaceEvaluateCompiled != null)
                        {
                            evaluateResult = selectResult.Evaluate(replaceEvaluateCompiled);
                            // A node-set result gives the first node's string value, or null when
                            // the set is empty, which skips the node. A scalar is turned into
                            // text; for example, count(x) on a node with three x children gives
                            // "3".
                            if (evaluateResult is XPathNodeIterator)
                            {
                                replaceValue = ((XPathNodeIterator)evaluateResult).MoveNext() ? ((XPathNodeIterator)evaluateResult).Current.ToString() : null;
                            }
                            else
                            {
                                replaceValue = evaluateResult.ToString();
                            }
                            if (replaceValue == null)
                            {
                                continue;
                            }
                        }
                    }
                }

                switch (style)
                {
                    case filterStyle.remove:
                        node.DeleteSelf();
                        break;
                    case filterStyle.modify:
                        // InnerXml, AppendChild, InsertAfter and InsertBefore parse the string as
                        // XML, so markup becomes nodes and text with an unescaped < throws.
                        node.InnerXml = replaceValue.ToString();
                        break;
                    case filterStyle.addChild:
                        node.AppendChild(replaceValue.ToString());
                        break;
                    case filterStyle.addSibling:
                        node.InsertAfter(replaceValue.ToString());
                        break;
                    case filterStyle.addSiblingBefore:
                        node.InsertBefore(replaceValue.ToString());
                        break;
                }
            }
        }

 
        /// <summary>
        /// Deletes every element that none of the given expressions selects and that holds no
        /// selected element. Matches compare by position, not by reference, because every Select
        /// returns new navigator objects.
        /// </summary>
        public static void Select(XPathNavigator document, params XPathExpression[] selects)
        {
            //Struktury pro vyber dat
            XPathNavigator xnode;
            XPathNodeIterator selectedIter;
            XPathNodeIterator document_enum;
            XPathExpression passAll = XPathExpression.Compile("//*");
           
            Dictionary<XPathNavigator, bool> ItemsDict = new Dictionary<XPathNavigator, bool>();
            List<XPathNavigator> ItemsList = new List<XPathNavigator>();

            document_enum = document.Select(passAll);
            if (document_enum.Count == 0)
            {
                return;
            }

            // Navigators are dictionary keys by reference, so lookups by position go through
            // ItemsList instead.
            foreach (XPathNavigator node in document_enum)
            {
                ItemsDict.Add(node, false);
                ItemsList.Add(node);
            }

            //projde kazdy filtr
            foreach (XPathExpression item in selects)
            {
                selectedIter = document.Select(item);
                foreach (XPathNavigator selected in selectedIter)
                {
                    // The selected element and its ancestors are kept, so it is not deleted with an
                    // ancestor. Linear search per element makes this O(elements × matches × depth).
                    XPathNavigator up = selected.Clone();
                    // Marks the match and each ancestor element, so an attribute or text match
                    // keeps its owning element. The document node finds no entry and is skipped.
                    do
                    {
                        xnode = ItemsList.Find(delegate(XPathNavigator compare) { return up.ComparePosition(compare) == XmlNodeOrder.Same; });
                        if (xnode != null) ItemsDict[xnode] = true;
                    } while (up.MoveToParent());
                }
            }

            // With no expressions nothing is marked, so every element is passed to DeleteSelf.
            foreach (XPathNavigator item in ItemsList)
            {
                if (!ItemsDict[item])
                {
                    item.DeleteSelf();
                }
            }
        }

        public static void Filter(Dictionary<XPathExpression, ModuleConfigHelper.Actions> XPathFilters, XPathNavigator xn)
        {
            try
            {
                foreach (XPathExpression item in XPathFilters.Keys)
                {
                    // All bits of XPathRemoveFilters must be set; entries with other actions are
                    // ignored.
                    if ((XPathFilters[item] & ModuleConfigHelper.Actions.XPathRemoveFilters) == ModuleConfigHelper.Actions.XPathRemoveFilters)
                    {
                        XPathNodeIterator iter = xn.Select(item);
                        foreach (XPathNavigator remove in iter)
                        {
                            remove.DeleteSelf();
                        }

                        // Selecting again catches any match that the first pass, which deletes
                        // while iterating, did not reach. These matches are copied to a list
                        // before deleting.
                        iter = xn.Select(item);

                        if (iter.Count > 0)
                        {
                            List<XPathNavigator> items = new List<XPathNavigator>();

                            foreach (XPathNavigator xnav in iter)
                            {
                                items.Add(xnav);
                            }

                            foreach (XPathNavigator xnav in items)
                            {
                                xnav.DeleteSelf();
                            }
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is rethrown with the original as the inner exception.
                throw new System.Exception("Selhalo filtrovani XPath.", ex);
            }
        }
    }
}

/*
 * Reads an XML module configuration file, checks it against a schema embedded in this assembly,
 * and copies two kinds of settings out of it: named XSLT arguments into the caller's dictionary,
 * and XPath filter expressions with their namespace prefixes into an XPathFilters object. Each
 * public overload picks a set of Actions flags. For an output it does not ask for, it passes a new
 * empty object that is then dropped. A missing file, or a null result from validation, leaves both
 * outputs unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace CYBEREL.Common.Lib.Helpers
{
    public static class ModuleConfigHelper
    {
        /// <summary>
        /// Bit flags that choose which sections the private parseConfig reads. The values are
        /// powers of two, so they combine with |: for example, XPathRemoveFilters | XsltArguments
        /// is 5.
        /// </summary>
        [Flags()]
        public enum Actions
        {
            None = 0,
            XPathRemoveFilters = 1,
            XPathSelectFilters = 2,
            XsltArguments = 4
        }

        /// <summary>
        /// Adds to configArgs and filters without clearing them first, so entries already present
        /// before the call are kept.
        /// </summary>
        static private void parseConfig(Actions actions, string ConfigFile, Dictionary<string, object> configArgs, XPathFilters filters)
        {

            // pokud existuje 
            if (File.Exists(ConfigFile))
            {
                // naparsuj do XmlDocumentu
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlSchema defSchema = XmlSchema.Read(new StringReader(AssemblyHelper.GetResource(typeof(ModuleConfigHelper).Assembly, "ModuleConfigHelperXSD.PohodaModuleConfig.xsd")), null);
                settings.Schemas.Add(defSchema);
                XmlDocument xDoc = XmlHelper.ValidateXML(ConfigFile, settings, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.AllSiblings | XmlHelper.Validation.FullReturn);
                // Returning here, before any output is touched, leaves configArgs and filters
                // exactly as the caller passed them.
                if (xDoc == null)
                {
                    return;
                }
                //nastav namespace manager
                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xDoc.NameTable);
                // The config prefix maps to the embedded schema's target namespace. Elements in
                // any other namespace are not selected.
                namespaceManager.AddNamespace("config", "http://www.cyberel.cz/schema/PohodaModuleConfig.xsd");

                // naparsujeme nastavene argumenty pro xslt v configu
                if ((actions & Actions.XsltArguments) == Actions.XsltArguments)
                {
                    XmlNodeList xsltArgs = xDoc.SelectNodes("//config:XsltArguments/config:XsltArgument", namespaceManager);
                    foreach (XmlNode node in xsltArgs)
                    {
                        if (node.Attributes["name"].Value.Length > 0)
                        {
                            // Dictionary.Add throws ArgumentException when a name appears twice or
                            // is already in configArgs. Arguments with an empty name are skipped.
                            configArgs.Add(node.Attributes["name"].Value, node.Attributes["value"].Value);
                        }
                    }

                }

                // naparsujeme nastaveni pro xpath filtry
                if ((actions & Actions.XPathRemoveFilters) == Actions.XPathRemoveFilters || (actions & Actions.XPathSelectFilters) == Actions.XPathSelectFilters)
                {
                    // pokud chce xpath namespacy
                    Dictionary<string, Dictionary<string, string>> xPathNamespaces = new Dictionary<string, Dictionary<string, string>>();
                    // Namespace groups are collected from the whole file first, keyed by their
                    // name, so a filter can refer to a group defined after it.
                    XmlNodeList pNamespaces = xDoc.SelectNodes("//config:XPathFilters/config:Namespaces", namespaceManager);
                    foreach (XmlNode ns in pNamespaces)
                    {
                        string nsName = ns.Attributes["name"].Value;
                        if (!xPathNamespaces.ContainsKey(nsName))
                        {
                            xPathNamespaces.Add(nsName, new Dictionary<string, string>());
                        }
                        foreach (XmlNode n in ns.SelectNodes("config:Namespace", namespaceManager))
                        {
                            string prefix = n.Attributes["prefix"].Value;
                            if (!xPathNamespaces[nsName].ContainsKey(prefix))
                            {
                                xPathNamespaces[nsName].Add(prefix, "");
                            }
                            // Repeated prefixes merge, both within a group and across groups that
                            // share a name, and the last uri read for a prefix wins.
                            xPathNamespaces[nsName][prefix] = n.Attributes["uri"].Value;
                        }
                    }
                    // Remove and select filters are both read as soon as either filter flag is
                    // set. The flag only decides whether this section is parsed, not which actions
                    // are kept.
                    XmlNodeList xFilters = xDoc.SelectNodes("//config:XPathFilters/config:XpathFilter", namespaceManager);
                    foreach (XmlNode xFilter in xFilters)
                    {
                        string xPathFilterName = xFilter.Attributes["name"].Value;
                        // Any action value other than "remove" makes the filter a select filter.
                        Actions xPathAction = (xFilter.Attributes["action"].Value == "remove") ? Actions.XPathRemoveFilters : Actions.XPathSelectFilters;
                        string filterType = xFilter.Attributes["filterType"].Value;
                        foreach (XmlNode ns in xFilter.SelectNodes("config:Namespaces", namespaceManager))
                        {
                            string nsName = ns.Attributes["ref"].Value;
                            // A ref that names no known group is skipped.
                            if (xPathNamespaces.ContainsKey(nsName))
                            {
                                foreach (string prefix in xPathNamespaces[nsName].Keys)
                                {
                                    filters.AddNamespace(prefix, xPathNamespaces[nsName][prefix]);
                                }
                            }
                        }

                        foreach (XmlNode xpath in xFilter.SelectNodes("config:XPath", namespaceManager))
                        {
                            // An XPath element with any attribute takes its action from its own
                            // action attribute, and one with no attributes inherits the filter's
                            // action. For example, inside a remove filter, an XPath marked select
                            // is added as a select expression.
                            if (xpath.Attributes.Count != 0)
                            {
                                filters.AddExpression(filterType, xpath.InnerText, (xpath.Attributes["action"].Value == "remove") ? Actions.XPathRemoveFilters : Actions.XPathSelectFilters);
                            }
                            else
                            {
                                filters.AddExpression(filterType, xpath.InnerText, xPathAction);
                            }
                        }
                    }
                }
            }
        }

        public static void parseConfig(string ConfigFile, Dictionary<string, object> configArgs)
        {
            // Reads only the XSLT arguments; the new XPathFilters is dropped.
            parseConfig(Actions.XsltArguments, ConfigFile, configArgs, new XPathFilters());
        }
        public static void parseConfig(string ConfigFile, Dictionary<string, object> configArgs, XPathFilters filters)
        {
            // Reads the XSLT arguments and all XPath filters, because either filter flag enables
            // the whole filter section.
            parseConfig(Actions.XPathRemoveFilters | Actions.XsltArguments, ConfigFile, configArgs, filters);
        }
        public static void parseConfig(string ConfigFile, XPathFilters filters)
        {
            // Reads only the XPath filters; the new dictionary is dropped.
            parseConfig(Actions.XPathRemoveFilters, ConfigFile, new Dictionary<string, object>(), filters);
        }
    }
}

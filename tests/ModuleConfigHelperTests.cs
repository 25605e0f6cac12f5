/*
 * Tests ModuleConfigHelper.parseConfig, which reads a module config file into a dictionary of XSLT
 * arguments and an XPathFilters set, and the filters that remove nodes from a document. Filtered
 * loads the same input each time, applies one filter, and returns the root's content without its
 * namespace declaration. This lets results be compared as short strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class ModuleConfigHelperTests
    {
        /// <summary>
        /// Two filters share the namespace set named doc by reference. The first removes secret
        /// nodes and also holds a select XPath, and the second removes note nodes. The argument
        /// with an empty name is meant to be skipped.
        /// </summary>
        const string Config =
            "<configuration xmlns='http://www.cyberel.cz/schema/PohodaModuleConfig.xsd'>" +
            "<XsltArguments><XsltArgument name='firma' value='ACME'/><XsltArgument name='' value='skipped'/></XsltArguments>" +
            "<XPathFilters>" +
            "<Namespaces name='doc'><Namespace prefix='d' uri='urn:doc'/></Namespaces>" +
            "<XpathFilter name='secret' action='remove' filterType='Pohoda'><Namespaces ref='doc'/>" +
            "<XPath>//d:secret</XPath><XPath action='select'>//d:item</XPath></XpathFilter>" +
            "<XpathFilter name='notes' action='remove' filterType='OEM'><Namespaces ref='doc'/><XPath>//d:note</XPath></XpathFilter>" +
            "</XPathFilters></configuration>";

        /// <summary>
        /// Holds one node for each XPath in the config: item, secret and note.
        /// </summary>
        const string Input = "<d:root xmlns:d='urn:doc'><d:item/><d:secret/><d:note/></d:root>";

        /// <summary>
        /// Each call writes into a new folder, so tests never share a config file.
        /// </summary>
        static string WriteConfig(string xml)
        {
            string path = Path.Combine(TestFiles.NewDir(), "module.config.xml");
            File.WriteAllText(path, xml);
            return path;
        }

        static string Filtered(Action<XmlDocument> filter)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Input);
            filter(doc);
            // Strips the namespace declaration so that results compare by element names only.
            return doc.DocumentElement.InnerXml.Replace(" xmlns:d=\"urn:doc\"", "");
        }

        [Fact]
        public void ParseConfig_ReadsArgumentsAndFilters()
        {
            string path = WriteConfig(Config);
            Dictionary<string, object> args = new Dictionary<string, object>();
            XPathFilters filters = new XPathFilters();

            ModuleConfigHelper.parseConfig(path, args, filters);

            // Only the named argument is kept, and the one with an empty name is skipped.
            Assert.Equal("ACME", Assert.Single(args).Value);
            Assert.True(filters.ContainsKey("Pohoda"));
            // The select XPath is kept but not applied by a remove pass.
            Assert.Equal("<d:item />", Filtered(doc => filters.Process(doc.CreateNavigator())));
        }

        [Fact]
        public void ParseConfig_OtherOverloadsAndRejectedConfig()
        {
            string path = WriteConfig(Config);
            Dictionary<string, object> args = new Dictionary<string, object>();
            ModuleConfigHelper.parseConfig(path, args);
            Assert.Single(args);

            XPathFilters filters = new XPathFilters();
            ModuleConfigHelper.parseConfig(path, filters);
            // ProcessKey applies only the filters of one type: the first type removes secret, the
            // second removes note, and an unknown type removes nothing.
            Assert.Equal("<d:item /><d:note />", Filtered(doc => filters.ProcessKey("Pohoda", doc.CreateNavigator())));
            Assert.Equal("<d:item /><d:secret />", Filtered(doc => filters.ProcessKey("OEM", doc.CreateNavigator())));
            Assert.Equal("<d:item /><d:secret /><d:note />", Filtered(doc => filters.ProcessKey("unknown", doc.CreateNavigator())));

            // Without filterType the config fails validation, so parseConfig throws and
            // XmlHelper.Errors names the missing attribute.
            string rejected = WriteConfig(Config.Replace(" filterType='OEM'", ""));
            Assert.Throws<Exception>(() => ModuleConfigHelper.parseConfig(rejected, new XPathFilters()));
            Assert.Contains("filterType", XmlHelper.Errors);
        }

        [Fact]
        public void ParseConfig_SiblingSectionsUnderForeignRoot()
        {
            // Sections in the schema's namespace are found under a root of any other name.
            string path = WriteConfig("<module><XsltArguments xmlns='http://www.cyberel.cz/schema/PohodaModuleConfig.xsd'>" +
                "<XsltArgument name='a' value='1'/></XsltArguments><XsltArguments xmlns='http://www.cyberel.cz/schema/PohodaModuleConfig.xsd'>" +
                "<XsltArgument name='b' value='2'/></XsltArguments></module>");
            Dictionary<string, object> args = new Dictionary<string, object>();
            ModuleConfigHelper.parseConfig(path, args);
            // The arguments of every section are added in document order.
            Assert.Equal(new[] { "a", "b" }, new List<string>(args.Keys).ToArray());
        }
    }
}

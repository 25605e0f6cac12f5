/*
 * Covers XmlHelper.ValidateXML, which validates a file or an XmlDocument against the schemas in
 * the given reader settings. Validation flags choose where validation starts, which siblings are
 * checked, what is returned and whether the input file is deleted. A failure throws a plain
 * Exception and leaves its text in XmlHelper.Errors, which these tests show is kept per thread.
 * The file also covers XmlHelper<T>.Validate, which merges every Name.Conf.*.xml fragment next to
 * Name.xml into the base object and returns it typed.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.PohodaModule;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    /// <summary>
    /// A configuration type with value-type fields.
    /// </summary>
    public class Limits
    {
        /// <summary>
        /// Both fields start at 0. In the merge test the base sets only Retries and the fragment
        /// only Timeout, so neither side's zero may overwrite the other side's value if the result
        /// is to be 3 and 30.
        /// </summary>
        private int retriesField;
        private int timeoutField;
        public int Retries { get { return retriesField; } set { retriesField = value; } }
        public int Timeout { get { return timeoutField; } set { timeoutField = value; } }
    }

    public class XmlHelperTests
    {
        /// <summary>
        /// Declares one urn:t element a whose n attribute is a required int, so a missing or
        /// non-numeric n fails validation.
        /// </summary>
        const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:t' elementFormDefault='qualified'>" +
            "<xs:element name='a'><xs:complexType><xs:attribute name='n' type='xs:int' use='required'/></xs:complexType></xs:element>" +
            "</xs:schema>";

        /// <summary>
        /// Builds new settings on every call, holding only that one schema.
        /// </summary>
        static XmlReaderSettings Settings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.Schemas.Add(XmlSchema.Read(new StringReader(Schema), null));
            return settings;
        }

        static XmlDocument Doc(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        static XmlDocument Validate(string xml, XmlHelper.Validation type)
        {
            return XmlHelper.ValidateXML(Doc(xml), Settings(), type);
        }

        /// <summary>
        /// A non-schema x comes first, then two a elements. The placeholder fills the second n, so
        /// "2" keeps it valid and "x" makes it invalid, while the first a stays valid either way.
        /// </summary>
        const string Wrapped = "<wrap xmlns:t='urn:t'><x/><t:a n='1'/><t:a n='{0}'/></wrap>";

        [Fact]
        public void ValidateXML_FileReturnsFirstElementInSchemaNamespace()
        {
            string path = Path.Combine(TestFiles.NewDir(), "in.xml");
            File.WriteAllText(path, string.Format(Wrapped, "2"));

            // With no flags, the file overload returns only the first element in the schema
            // namespace, as a document of its own.
            XmlDocument part = XmlHelper.ValidateXML(path, Settings());

            // The t prefix declaration moves from wrap onto the returned element, which keeps the
            // prefix bound in the separate document.
            Assert.Equal("<t:a n=\"1\" xmlns:t=\"urn:t\" />", part.DocumentElement.OuterXml);
            // No delete flag is given, so the input file remains.
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void ValidateXML_FlagsChooseWhatIsCheckedAndReturned()
        {
            string invalidSecond = string.Format(Wrapped, "x");
            // FirstSchemaOnly checks the first element only, AllSiblings its siblings too.
            Assert.Equal("a", Validate(invalidSecond, XmlHelper.Validation.FirstSchemaOnly).DocumentElement.LocalName);
            Assert.Throws<Exception>(() => Validate(invalidSecond, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.AllSiblings));
            Assert.Contains("'n'", XmlHelper.Errors);
            // Another thread's validation leaves this thread's errors as they are.
            Thread other = new Thread(() => Validate(string.Format(Wrapped, "2"), XmlHelper.Validation.FirstSchemaOnly));
            other.Start();
            other.Join();
            Assert.Contains("'n'", XmlHelper.Errors);
            // A comment between the siblings is passed over, and the sibling after it is still checked.
            const string WithComment = "<wrap xmlns:t='urn:t'><t:a n='1'/><!-- dalsi --><t:a n='{0}'/></wrap>";
            // With AllSiblings the result is the parent wrap, not the first a.
            Assert.Equal("wrap", Validate(string.Format(WithComment, "2"), XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.AllSiblings).DocumentElement.Name);
            Assert.Throws<Exception>(() => Validate(string.Format(WithComment, "x"), XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.AllSiblings));
            Assert.Contains("'n'", XmlHelper.Errors);

            string valid = string.Format(Wrapped, "2");
            XmlDocument parent = Validate(valid, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.AllSiblings);
            Assert.Equal("wrap", parent.DocumentElement.Name);
            // The three children are the non-schema x and both a elements, so the parent is
            // returned whole, unchecked x included.
            Assert.Equal(3, parent.DocumentElement.ChildNodes.Count);
            Assert.Equal("wrap", Validate(valid, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.NamespaceParentReturn).DocumentElement.Name);
            // The parent of a root element is the document, which keeps its own declaration.
            Assert.Equal("a", Validate("<?xml version='1.0' encoding='utf-8'?><a xmlns='urn:t' n='5'/>",
                XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.NamespaceParentReturn).DocumentElement.Name);
            // NullReturn gives null even though validation passed.
            Assert.Null(Validate(valid, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.NullReturn));
            // FullReturn hands back the whole input, equal to a plain load of the same markup.
            Assert.Equal(Doc(valid).OuterXml, Validate(valid, XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.FullReturn).OuterXml);

            // StartAtRoot validates the whole document.
            Assert.Equal("a", Validate("<a xmlns='urn:t' n='5'/>", XmlHelper.Validation.StartAtRoot).DocumentElement.Name);
            Assert.Throws<Exception>(() => Validate("<a xmlns='urn:t'/>", XmlHelper.Validation.StartAtRoot));
            Assert.NotEqual("", XmlHelper.Errors);
        }

        [Fact]
        public void ValidateXML_MissingNamespaceGivesNullOrThrowsOnDemand()
        {
            // With no element in urn:t, the default result is null; DemandNamespace turns that
            // case into an exception.
            Assert.Null(Validate("<wrap><x/></wrap>", XmlHelper.Validation.FirstSchemaOnly));
            Assert.Throws<Exception>(() => Validate("<wrap><x/></wrap>", XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.DemandNamespace));
        }

        [Fact]
        public void ValidateXML_DeleteFlags()
        {
            string dir = TestFiles.NewDir();
            Func<string, string> write = delegate(string xml)
            {
                string path = Path.Combine(dir, Path.GetRandomFileName());
                File.WriteAllText(path, xml);
                return path;
            };
            // DeleteIfNoErr removes the input file only after a run without errors.
            XmlHelper.Validation ifNoErr = XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.DeleteIfNoErr;

            string invalid = write(string.Format(Wrapped, "x"));
            Assert.Throws<Exception>(() => XmlHelper.ValidateXML(invalid, Settings(), ifNoErr | XmlHelper.Validation.AllSiblings));
            Assert.True(File.Exists(invalid));
            // Delete removes the file even when validation fails.
            Assert.Throws<Exception>(() => XmlHelper.ValidateXML(invalid, Settings(), XmlHelper.Validation.AllSiblings | XmlHelper.Validation.FirstSchemaOnly | XmlHelper.Validation.Delete));
            Assert.False(File.Exists(invalid));

            string notXml = write("this is not XML");
            // Input that is not XML throws, and DeleteIfNoErr then keeps the file.
            Assert.Throws<Exception>(() => XmlHelper.ValidateXML(notXml, Settings(), ifNoErr));
            Assert.True(File.Exists(notXml));

            string valid = write(string.Format(Wrapped, "2"));
            Assert.NotNull(XmlHelper.ValidateXML(valid, Settings(), ifNoErr));
            Assert.False(File.Exists(valid));
        }

        const string ConfigNs = "http://www.cyberel.cz/schema/PohodaModuleConfig.xsd";
        /// <summary>
        /// Defines a configuration element holding any number of XsltArguments, each with at least
        /// one Param whose name is required, followed by an optional PohodaUserFilter.
        /// </summary>
        const string ConfigSchema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='" + ConfigNs + "' elementFormDefault='qualified'>" +
            "<xs:element name='configuration'><xs:complexType><xs:sequence>" +
            "<xs:element name='XsltArguments' minOccurs='0' maxOccurs='unbounded'><xs:complexType><xs:sequence>" +
            "<xs:element name='Param' maxOccurs='unbounded'><xs:complexType>" +
            "<xs:attribute name='name' type='xs:string' use='required'/><xs:attribute name='value' type='xs:string'/></xs:complexType></xs:element>" +
            "</xs:sequence><xs:attribute name='type' type='xs:string'/></xs:complexType></xs:element>" +
            "<xs:element name='PohodaUserFilter' type='xs:string' minOccurs='0'/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void TypedValidate_MergesConfFragmentsAndValidates()
        {
            string dir = TestFiles.NewDir();
            string file = Path.Combine(dir, "Module.xml");
            File.WriteAllText(file, "<configuration xmlns='" + ConfigNs + "'><XsltArguments type='base'><Param name='a' value='1'/></XsltArguments>" +
                "<PohodaUserFilter>U1</PohodaUserFilter></configuration>");
            File.WriteAllText(Path.Combine(dir, "Module.Conf.Extra.xml"), "<configuration xmlns='" + ConfigNs + "'><XsltArguments type='extra'>" +
                "<Param name='b' value='2'/><Param name='c' value='3'/></XsltArguments></configuration>");

            // Module.Conf.Extra.xml sits next to Module.xml, so it is merged in. Its XsltArguments
            // come after the base one, giving types base then extra, and the base PohodaUserFilter
            // is kept.
            configuration config = XmlHelper<configuration>.Validate(file, ConfigSchema);

            Assert.Equal(new[] { "base", "extra" }, Array.ConvertAll(config.XsltArguments, x => x.type));
            Assert.Equal("c", config.XsltArguments[1].Param[1].name);
            Assert.Equal("U1", config.PohodaUserFilter);
            // A base file that does not exist gives null, not an exception.
            Assert.Null(XmlHelper<configuration>.Validate(Path.Combine(dir, "Missing.xml"), ConfigSchema));

            // This fragment's Param has no name, so the next Validate on the same base throws.
            File.WriteAllText(Path.Combine(dir, "Module.Conf.Bad.xml"), "<configuration xmlns='" + ConfigNs + "'><XsltArguments><Param value='x'/></XsltArguments></configuration>");
            Assert.Throws<Exception>(() => XmlHelper<configuration>.Validate(file, ConfigSchema));

            // A value-type field left at its default counts as unset, in the fragment and in the base.
            File.WriteAllText(Path.Combine(dir, "Limits.xml"), "<Limits><Retries>3</Retries></Limits>");
            File.WriteAllText(Path.Combine(dir, "Limits.Conf.Net.xml"), "<Limits><Timeout>30</Timeout></Limits>");
            // No schema is passed here; the merge alone is under test.
            Limits limits = XmlHelper<Limits>.Validate(Path.Combine(dir, "Limits.xml"));
            Assert.Equal(3, limits.Retries);
            Assert.Equal(30, limits.Timeout);
        }
    }
}

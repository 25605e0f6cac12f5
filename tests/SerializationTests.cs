/*
 * Checks that Serializer<T> turns a simple Item and the generated configuration classes into XML
 * strings and back without losing values. It also checks that the generated classes raise
 * PropertyChanged with the property's name when a setter runs. Each test builds the object,
 * serializes it to a string, then deserializes it from a TextReader or an XmlReader, so both input
 * overloads get used. The configuration test also pins the output shape: an XML declaration first,
 * the schema namespace present, and no xsi or xsd namespace declarations.
 */
using System.ComponentModel;
using System.IO;
using System.Xml;
using CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.PohodaModule;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    using XPathFilter = CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.WSStorageModule.XPathFilter;

    public class SerializationTests
    {
        [Fact]
        public void Item_RoundTripsThroughSerializer()
        {
            Serializer<Item> serializer = new Serializer<Item>();
            string xml = serializer.Serialize(new Item("mesto", "Brno"));
            Item back = serializer.Deserialize(new StringReader(xml));
            Assert.Equal("mesto", back.Key);
            Assert.Equal("Brno", back.Value);
        }

        [Fact]
        public void XPathFilter_RoundTripsAndRaisesPropertyChanged()
        {
            XPathFilter filter = new XPathFilter();
            string changed = null;
            // The handler is attached before the setter runs, so changed ends up holding the name
            // of the last property set, or null if no event fired.
            filter.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed = e.PropertyName; };
            filter.id = "f1";
            Assert.Equal("id", changed);

            Serializer<XPathFilter> serializer = new Serializer<XPathFilter>();
            string xml = serializer.Serialize(filter);
            Assert.Contains("WS-StorageModuleConfig.xsd", xml);
            Assert.Equal("f1", serializer.Deserialize(new StringReader(xml)).id);
        }
    
        [Fact]
        public void Configuration_SerializesToStringAndBackTyped()
        {
            configuration config = new configuration();
            config.XsltArguments = new[] { new XsltArguments() };
            string changed = null;
            config.XsltArguments[0].PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed = e.PropertyName; };
            // The event comes from assigning a whole new Param array to the XsltArguments item, so
            // the expected name is the property's own, Param.
            config.XsltArguments[0].Param = new[] { new Param { name = "firma", value = "ACME" } };
            Assert.Equal("Param", changed);

            Serializer<configuration> serializer = new Serializer<configuration>();
            string xml = serializer.Serialize(config);
            Assert.StartsWith("<?xml", xml);
            Assert.Contains("http://www.cyberel.cz/schema/PohodaModuleConfig.xsd", xml);
            Assert.DoesNotContain("xmlns:xsi", xml);
            Assert.DoesNotContain("xmlns:xsd", xml);
            configuration back = serializer.Deserialize(XmlReader.Create(new StringReader(xml)));
            Assert.Equal("ACME", back.XsltArguments[0].Param[0].value);
        }
    }
}

using System.ComponentModel;
using System.IO;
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
            filter.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed = e.PropertyName; };
            filter.id = "f1";
            Assert.Equal("id", changed);

            Serializer<XPathFilter> serializer = new Serializer<XPathFilter>();
            string xml = serializer.Serialize(filter);
            Assert.Contains("WS-StorageModuleConfig.xsd", xml);
            Assert.Equal("f1", serializer.Deserialize(new StringReader(xml)).id);
        }
    }
}

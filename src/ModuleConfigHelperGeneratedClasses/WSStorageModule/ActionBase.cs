namespace CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.WSStorageModule {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/moduleConfig.xsd")]
    public enum ActionBase {
        
        remove,
        
        select,
    }
}

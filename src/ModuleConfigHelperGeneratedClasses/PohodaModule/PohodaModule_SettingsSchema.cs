namespace CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.PohodaModule {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/moduleConfig.xsd")]
    public enum ValidationType {
        
        StartAtRoot,
        
        FirstSchemaOnly,
        
        AllSiblings,
        
        NullReturn,
        
        FullReturn,
        
        NamespaceParentReturn,
        
        DemandNamespace,
        
        DeleteIfNoErr,
        
        Delete,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/PohodaModuleConfig.xsd")]
    public enum FileAccess {
        
        online,
        
        offline,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/schema/PohodaModuleConfig.xsd")]
    public enum FilterType {
        
        Pohoda,
        
        OEM,
    }
}

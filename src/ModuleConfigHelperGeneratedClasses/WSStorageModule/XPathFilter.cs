namespace CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.WSStorageModule {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cyberel.cz/schema/WS-StorageModuleConfig.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.cyberel.cz/schema/WS-StorageModuleConfig.xsd", IsNullable=false)]
    public class XPathFilter : XPathFilterBase {
        
        private string idField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
                this.RaisePropertyChanged("id");
            }
        }
    }
}

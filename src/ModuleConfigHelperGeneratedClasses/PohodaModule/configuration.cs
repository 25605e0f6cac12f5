namespace CYBEREL.Common.Lib.Helpers.ModuleConfigHelperGeneratedClasses.PohodaModule {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.cyberel.cz/schema/PohodaModuleConfig.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.cyberel.cz/schema/PohodaModuleConfig.xsd", IsNullable=false)]
    public partial class configuration : object, System.ComponentModel.INotifyPropertyChanged {
        
        private XsltArguments[] xsltArgumentsField;
        
        private XsltTransforms[] xsltTransformsField;
        
        private XmlValidation[] xmlValidationField;
        
        private string pohodaUserFilterField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("XsltArguments")]
        public XsltArguments[] XsltArguments {
            get {
                return this.xsltArgumentsField;
            }
            set {
                this.xsltArgumentsField = value;
                this.RaisePropertyChanged("XsltArguments");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("XsltTransforms")]
        public XsltTransforms[] XsltTransforms {
            get {
                return this.xsltTransformsField;
            }
            set {
                this.xsltTransformsField = value;
                this.RaisePropertyChanged("XsltTransforms");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("XmlValidation")]
        public XmlValidation[] XmlValidation {
            get {
                return this.xmlValidationField;
            }
            set {
                this.xmlValidationField = value;
                this.RaisePropertyChanged("XmlValidation");
            }
        }

        /// <remarks/>
        public string PohodaUserFilter {
            get {
                return this.pohodaUserFilterField;
            }
            set {
                this.pohodaUserFilterField = value;
                this.RaisePropertyChanged("PohodaUserFilter");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

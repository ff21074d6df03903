namespace VimApi {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    [System.Serializable()]
    public partial class AboutInfo : DynamicData {
        
        private string nameField;
        
        private string fullNameField;
        
        private string vendorField;
        
        private string versionField;
        
        private string buildField;
        
        private string localeVersionField;
        
        private string localeBuildField;
        
        private string osTypeField;
        
        private string productLineIdField;
        
        private string apiTypeField;
        
        private string apiVersionField;
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string fullName {
            get {
                return this.fullNameField;
            }
            set {
                this.fullNameField = value;
            }
        }
        
        /// <remarks/>
        public string vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
            }
        }
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string build {
            get {
                return this.buildField;
            }
            set {
                this.buildField = value;
            }
        }
        
        /// <remarks/>
        public string localeVersion {
            get {
                return this.localeVersionField;
            }
            set {
                this.localeVersionField = value;
            }
        }
        
        /// <remarks/>
        public string localeBuild {
            get {
                return this.localeBuildField;
            }
            set {
                this.localeBuildField = value;
            }
        }
        
        /// <remarks/>
        public string osType {
            get {
                return this.osTypeField;
            }
            set {
                this.osTypeField = value;
            }
        }
        
        /// <remarks/>
        public string productLineId {
            get {
                return this.productLineIdField;
            }
            set {
                this.productLineIdField = value;
            }
        }
        
        /// <remarks/>
        public string apiType {
            get {
                return this.apiTypeField;
            }
            set {
                this.apiTypeField = value;
            }
        }
        
        /// <remarks/>
        public string apiVersion {
            get {
                return this.apiVersionField;
            }
            set {
                this.apiVersionField = value;
            }
        }
    }
}

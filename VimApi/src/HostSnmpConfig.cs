namespace VimApi {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vim2")]
    public class HostSnmpConfig : DynamicData {
        
        private bool autoStartMasterSnmpAgentEnabledField;
        
        private bool autoStartMasterSnmpAgentEnabledFieldSpecified;
        
        private string startupScriptField;
        
        private string configFileField;
        
        private bool vmwareSubagentEnabledField;
        
        private bool vmwareSubagentEnabledFieldSpecified;
        
        private bool vmwareTrapsEnabledField;
        
        private bool vmwareTrapsEnabledFieldSpecified;
        
        /// <remarks/>
        public bool autoStartMasterSnmpAgentEnabled {
            get {
                return this.autoStartMasterSnmpAgentEnabledField;
            }
            set {
                this.autoStartMasterSnmpAgentEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoStartMasterSnmpAgentEnabledSpecified {
            get {
                return this.autoStartMasterSnmpAgentEnabledFieldSpecified;
            }
            set {
                this.autoStartMasterSnmpAgentEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string startupScript {
            get {
                return this.startupScriptField;
            }
            set {
                this.startupScriptField = value;
            }
        }
        
        /// <remarks/>
        public string configFile {
            get {
                return this.configFileField;
            }
            set {
                this.configFileField = value;
            }
        }
        
        /// <remarks/>
        public bool vmwareSubagentEnabled {
            get {
                return this.vmwareSubagentEnabledField;
            }
            set {
                this.vmwareSubagentEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vmwareSubagentEnabledSpecified {
            get {
                return this.vmwareSubagentEnabledFieldSpecified;
            }
            set {
                this.vmwareSubagentEnabledFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool vmwareTrapsEnabled {
            get {
                return this.vmwareTrapsEnabledField;
            }
            set {
                this.vmwareTrapsEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vmwareTrapsEnabledSpecified {
            get {
                return this.vmwareTrapsEnabledFieldSpecified;
            }
            set {
                this.vmwareTrapsEnabledFieldSpecified = value;
            }
        }
    }
}

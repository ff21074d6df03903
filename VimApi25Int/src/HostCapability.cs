namespace VimApi25Int {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:internalvim25")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HostCapability : DynamicData {
        private bool recursiveResourcePoolsSupportedField;
        private bool cpuMemoryResourceConfigurationSupportedField;
        private bool rebootSupportedField;
        private bool shutdownSupportedField;
        private bool vmotionSupportedField;
        private bool standbySupportedField;
        private int maxSupportedVMsField;
        private bool maxSupportedVMsFieldSpecified;
        private int maxRunningVMsField;
        private bool maxRunningVMsFieldSpecified;
        private int maxSupportedVcpusField;
        private bool maxSupportedVcpusFieldSpecified;
        private bool datastorePrincipalSupportedField;
        private bool sanSupportedField;
        private bool nfsSupportedField;
        private bool iscsiSupportedField;
        private bool vlanTaggingSupportedField;
        private bool nicTeamingSupportedField;
        private bool highGuestMemSupportedField;
        private bool maintenanceModeSupportedField;
        private bool suspendedRelocateSupportedField;
        private bool restrictedSnapshotRelocateSupportedField;
        private bool perVmSwapFilesField;
        private bool localSwapDatastoreSupportedField;
        private bool unsharedSwapVMotionSupportedField;
        private bool backgroundSnapshotsSupportedField;
        private bool preAssignedPCIUnitNumbersSupportedField;
        private bool screenshotSupportedField;
        private bool scaledScreenshotSupportedField;

        /// <remarks/>
        public bool recursiveResourcePoolsSupported {
            get {
                return this.recursiveResourcePoolsSupportedField;
            }
            set {
                this.recursiveResourcePoolsSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool cpuMemoryResourceConfigurationSupported {
            get {
                return this.cpuMemoryResourceConfigurationSupportedField;
            }
            set {
                this.cpuMemoryResourceConfigurationSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool rebootSupported {
            get {
                return this.rebootSupportedField;
            }
            set {
                this.rebootSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool shutdownSupported {
            get {
                return this.shutdownSupportedField;
            }
            set {
                this.shutdownSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool vmotionSupported {
            get {
                return this.vmotionSupportedField;
            }
            set {
                this.vmotionSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool standbySupported {
            get {
                return this.standbySupportedField;
            }
            set {
                this.standbySupportedField = value;
            }
        }
        
        /// <remarks/>
        public int maxSupportedVMs {
            get {
                return this.maxSupportedVMsField;
            }
            set {
                this.maxSupportedVMsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxSupportedVMsSpecified {
            get {
                return this.maxSupportedVMsFieldSpecified;
            }
            set {
                this.maxSupportedVMsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int maxRunningVMs {
            get {
                return this.maxRunningVMsField;
            }
            set {
                this.maxRunningVMsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxRunningVMsSpecified {
            get {
                return this.maxRunningVMsFieldSpecified;
            }
            set {
                this.maxRunningVMsFieldSpecified = value;
            }
        }
                
        /// <remarks/>
        public int maxSupportedVcpus {
            get {
                return this.maxSupportedVcpusField;
            }
            set {
                this.maxSupportedVcpusField = value;
            }
        }
        
        /// <remarks/>        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxSupportedVcpusSpecified {
            get {
                return this.maxSupportedVcpusFieldSpecified;
            }
            set {
                this.maxSupportedVcpusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public bool datastorePrincipalSupported {
            get {
                return this.datastorePrincipalSupportedField;
            }
            set {
                this.datastorePrincipalSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool sanSupported {
            get {
                return this.sanSupportedField;
            }
            set {
                this.sanSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool nfsSupported {
            get {
                return this.nfsSupportedField;
            }
            set {
                this.nfsSupportedField = value;
            }
        }
        /// <remarks/>
        public bool iscsiSupported {
            get {
                return this.iscsiSupportedField;
            }
            set {
                this.iscsiSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool vlanTaggingSupported {
            get {
                return this.vlanTaggingSupportedField;
            }
            set {
                this.vlanTaggingSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool nicTeamingSupported {
            get {
                return this.nicTeamingSupportedField;
            }
            set {
                this.nicTeamingSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool highGuestMemSupported {
            get {
                return this.highGuestMemSupportedField;
            }
            set {
                this.highGuestMemSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool maintenanceModeSupported {
            get {
                return this.maintenanceModeSupportedField;
            }
            set {
                this.maintenanceModeSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool suspendedRelocateSupported {
            get {
                return this.suspendedRelocateSupportedField;
            }
            set {
                this.suspendedRelocateSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool restrictedSnapshotRelocateSupported {
            get {
                return this.restrictedSnapshotRelocateSupportedField;
            }
            set {
                this.restrictedSnapshotRelocateSupportedField = value;
            }
        }

        /// <remarks/>
        public bool perVmSwapFiles {
            get {
                return this.perVmSwapFilesField;
            }
            set {
                this.perVmSwapFilesField = value;
            }
        }
        
        /// <remarks/>
        public bool localSwapDatastoreSupported {
            get {
                return this.localSwapDatastoreSupportedField;
            }
            set {
                this.localSwapDatastoreSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool unsharedSwapVMotionSupported {
            get {
                return this.unsharedSwapVMotionSupportedField;
            }
            set {
                this.unsharedSwapVMotionSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool backgroundSnapshotsSupported {
            get {
                return this.backgroundSnapshotsSupportedField;
            }
            set {
                this.backgroundSnapshotsSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool preAssignedPCIUnitNumbersSupported {
            get {
                return this.preAssignedPCIUnitNumbersSupportedField;
            }
            set {
                this.preAssignedPCIUnitNumbersSupportedField = value;
            }
        }
        /// <remarks/>
        public bool screenshotSupported {
            get {
                return this.screenshotSupportedField;
            }
            set {
                this.screenshotSupportedField = value;
            }
        }
        
        /// <remarks/>
        public bool scaledScreenshotSupported {
            get {
                return this.scaledScreenshotSupportedField;
            }
            set {
                this.scaledScreenshotSupportedField = value;
            }
        }

    }
}

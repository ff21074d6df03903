using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.ComponentModel;

namespace DBManager
{
    /// <summary>
    /// Backup job options
    /// </summary>
    [Serializable()]
    public class BackupJobOptions
    {
        /// <summary>
        /// Deserialize clamps RetainCycles into this range, so a stored 0 or a negative value loads
        /// as 1 and 12000 loads as 9999.
        /// </summary>
        public const int RetainCyclesMin = 1;
        public const int RetainCyclesMax = 9999;

        /// <summary>
        /// Name of the vmware datastore the backup from which was crested
        /// </summary>
        [DefaultValue("")]
        public string DatastoreName
        {
            get { return datastoreName; }
            set { datastoreName = value; }
        }

        /// <summary>
        /// Reference to the vmware datastore the backup from which was crested.
        /// Might be empty if the backup object is not mapped to a Vm snapshot.
        /// </summary>
        [DefaultValue("")]
        public string DatastoreReference
        {
            get { return datastoreReference; }
            set { datastoreReference = value; }
        }

        /// <summary>
        /// Use Virtual disk fuse file system mirroring (hardware VCB mode only)
        /// </summary>
        [DefaultValue(false)]
        public bool UseFsMirroring
        {
            get { return useFsMirroring ; }
            set { useFsMirroring = value; }
        }

        /// <summary>
        /// Use classic full backup (no differential cbt backup) for 7.0 and above 
        /// </summary>
        [DefaultValue(false)]
        public bool UseClassicBackup
        {
            get { return useClassicBackup; }
            set { useClassicBackup = value; }
        }

        /// <summary>
        /// Backup cycle count
        /// </summary>
        public int RetainCycles { 
            get {return retainCycles;}
            set {retainCycles = value;}
        }

        /// <summary>
        /// Try to fail back to NET Backup (only for SAN mode)
        /// </summary>
        public bool NetBackupOnVcbFailure
        {
            get { return netBackupOnVcbFailure; }
            set { netBackupOnVcbFailure = value; }
        }

        /// <summary>
        /// Gets or sets the compression level
        /// </summary>
        public int CompressionLevel
        {
            get { return compressionLevel; }
            set { compressionLevel = value; }
        }

        /// <summary>
        /// Run job manually or in pre-job command
        /// </summary>
        public bool RunManually
        {
            get { return runManually; }
            set { runManually = value; }
        }

        /// <summary>
        /// Replica name suffix
        /// </summary>
        public string ReplicaNameSuffix
        {
            get { return replicaNameSuffix; }
            set { replicaNameSuffix = value; }
        }

        /// <summary>
        /// Specifies the maximum amount of diff backups after which forced
        /// switching to a full backup will be performed. The cbt reset attempt will 
        /// be performed in these cases to prevent future consistency chchecking fault
        /// in 'TransferData' mode.
        /// Makes sense only for versions > = 6.0
        /// Default value 0 - no limit.
        /// </summary>
        [DefaultValue(0)]
        public int MaxAmountOfDiffBackups
        {
            get { return maxAmountOfDiffBackups; }
            set{maxAmountOfDiffBackups = value;}
        }
               
        /// <summary>
        /// Save memory to enable log recover
        /// </summary>
        [DefaultValue(false)]
        public bool SaveMemoryToBackup
        { 
            get { return b_SaveMemoryToBackup; } 
            set { b_SaveMemoryToBackup = value; } 
        }

        [DefaultValue(null)]
        public CCustomCommand PostCommand
        {
            get { return postCommand; }
            set { postCommand = value; }
        }

        /// <summary>
        /// Trying to backup only powered on Vms
        /// </summary>
        [DefaultValue(false)]
        public bool OnlyPoweredOn
        {
            get { return _onlyPoweredOn; }
            set { _onlyPoweredOn = value; }
        }

        /// <summary>
        /// Use VMware file system call quiescing
        /// </summary>
        [DefaultValue(true)]
        public bool VMToolsQuiesce
        {
            get { return _quiesce; }
            set { _quiesce = value; }
        }

        /// <summary>
        /// VCB backup mode
        /// </summary>
        [DefaultValue("san")]
        public string VCBMode
        {
            get { return _vcbMode; }
            set { _vcbMode = value; }
        }

        /// <summary>
        /// Notify by email upon job completion
        /// </summary>
        [DefaultValue(true)]
        public bool EmailNotification
        {
            get { return _emailNotification; }
            set { _emailNotification = value; }
        }

        /// <summary>
        /// Filter string for Vm disks
        /// </summary>
        [DefaultValue("2000;2001;2002;2003;2004;2005;2006;2007;2008;2009;2010;2011;2012;2013;2014;2015;2016;2017;2018;2019;2020;2021;2022;2023;2024;2025;2026;2027;2028;2029;2030;2031;2032;2033;2034;2035;2036;2037;2038;2039;2040;2041;2042;2043;2044;2045;2046;2047;2048;2049;2050;2051;2052;2053;2054;2055;2056;2057;2058;2059;2060;2061;2062;2063")]
        public string DiskFilter
        {
            get { return _diskFilter; }
            set { _diskFilter = value; }
        }

        /// <summary>
        /// Backup templates has been enabled by the user
        /// </summary>
        [DefaultValue(false)]
        public bool Templates
        {
            get { return _templates; }
            set { _templates = value; }
        }

        /// <summary>
        /// Exclude vm templates, selected to be backedup explicitly
        /// from incremental backup, to prevent forced full backup
        /// </summary>
        [DefaultValue(true)]
        public bool TemplatesOnce
        {
            get { return _templatesOnce; }
            set { _templatesOnce = value; }
        }


        /// <summary>
        /// Save job results to Vm notes, so job reports can 
        /// be restored from Vm backups
        /// </summary>
        [DefaultValue(false)]
        public bool SetResultsToVmNotes
        {
            get { return _setResultsToVmNotes; }
            set { _setResultsToVmNotes = value; }
        }

        private string datastoreName = "";
        private string datastoreReference = "";
        private bool useFsMirroring = false;
        private bool _quiesce = true;
        private string _vcbMode = "san";
        private bool _emailNotification = true;
        /// <summary>
        /// Field initializers must agree with the DefaultValue attributes, because XmlSerializer
        /// omits a property whose value equals its DefaultValue and the field initializer then
        /// supplies it on load.
        /// </summary>
        private string _diskFilter = DEFAULT_DISK_FILTER;
        private bool _templates = DEFAULT_TEMPLATES;
        private bool _templatesOnce = true;
        private bool useClassicBackup = false;
        /// <summary>
        /// Starts at 0, below RetainCyclesMin; only Deserialize raises it to 1, so a freshly
        /// constructed object keeps 0.
        /// </summary>
        private int retainCycles = 0;
        private bool netBackupOnVcbFailure = false;
        private int compressionLevel = 0;
        private bool runManually = false;
        private string replicaNameSuffix = null;
        /// <summary>
        /// The attribute and the field both start at 0, so a value of 0 is not written and reads
        /// back as 0, while any other value is written out explicitly.
        /// </summary>
        private int maxAmountOfDiffBackups = 0;
        private bool b_SaveMemoryToBackup = false;
        private CCustomCommand postCommand = null;
        private bool _onlyPoweredOn = false;

        const string DEFAULT_DISK_FILTER = "2000;2001;2002;2003;2004;2005;2006;2007;2008;2009;2010;2011;2012;2013;2014;2015;2016;2017;2018;2019;2020;2021;2022;2023;2024;2025;2026;2027;2028;2029;2030;2031;2032;2033;2034;2035;2036;2037;2038;2039;2040;2041;2042;2043;2044;2045;2046;2047;2048;2049;2050;2051;2052;2053;2054;2055;2056;2057;2058;2059;2060;2061;2062;2063";
        const bool   DEFAULT_TEMPLATES = false; 
        const bool   DEFAULT_TEMPLATES_ONCE = true;
        const bool SET_RESULTS_TO_VM_NOTES = false;

        private bool _setResultsToVmNotes = SET_RESULTS_TO_VM_NOTES;

        /// <summary>
        /// Serialize job options to string
        /// </summary>
        /// <param name="jobOptions"></param>
        /// <returns></returns>
        public static string Serialize(BackupJobOptions jobOptions)
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer s = new XmlSerializer(typeof(BackupJobOptions));
            // The writer is never flushed or disposed before the builder is read, so the text
            // relies on XmlSerializer.Serialize having pushed all output into the builder.
            XmlWriter w = XmlWriter.Create(sb);
            s.Serialize(w, jobOptions);
            return sb.ToString();
        }

        /// <summary>
        /// Restore options from serialized string
        /// </summary>
        /// <param name="s">Serialized options</param>
        /// <returns></returns>
        public static BackupJobOptions Deserialize(string s)
        {
            XmlSerializer f = new XmlSerializer(typeof(BackupJobOptions));         
            TextReader r = new StringReader(s);
            // Throws InvalidOperationException on malformed XML or on a root element other than
            // BackupJobOptions; a null string throws from StringReader.
            BackupJobOptions jo = (BackupJobOptions)f.Deserialize(r);
            // Clamp order: raise to the minimum first, then cap at the maximum; for example 0
            // becomes 1 and 10000 becomes 9999.
            jo.RetainCycles = Math.Max(jo.RetainCycles, RetainCyclesMin);
            jo.RetainCycles = Math.Min(jo.RetainCycles, RetainCyclesMax);
            return jo;
        }

        public override string ToString()
        {
            StringBuilder jobString = new StringBuilder();
            jobString.AppendFormat("Run job manually: {0}, ", RunManually);
            jobString.AppendFormat("Compression: {0}, ", CompressionLevel);
            jobString.AppendFormat("Vcb mode: {0}, ", VCBMode);
            jobString.AppendFormat("Retain cycles: {0}, ", RetainCycles);
            jobString.AppendFormat("Email notification: {0}, ", EmailNotification);
            
            // Post command details appear only when a command is present and enabled, so a
            // disabled command leaves no trace in the summary.
            if (PostCommand != null && PostCommand.Enabled)
            {
                jobString.AppendFormat("Post command: {0}, ", PostCommand.CommandLine);
                jobString.AppendFormat("Command frequency: {0}, ", PostCommand.Frequency);
            }
            jobString.AppendFormat("VM tools quiesce: {0}", VMToolsQuiesce);
            jobString.AppendLine();
            
            jobString.AppendFormat("Disk filter: {0}", DiskFilter);
            jobString.AppendLine();

            jobString.AppendFormat("Backup Vm templates: {0}, ", Templates);
            jobString.AppendFormat("Exclude Vm templates from incremental: {0}, ", TemplatesOnce);
            jobString.AppendLine();
            
            // A null suffix prints as empty quotes, the same as an empty string.
            jobString.AppendFormat("Replica name suffix: '{0}', ", ReplicaNameSuffix);

            jobString.AppendFormat("Datastore: '{0}', ", DatastoreName);
            jobString.AppendFormat("Datastore ref: '{0}'", DatastoreReference);
            jobString.AppendLine();

            return jobString.ToString();
        }
    }
}

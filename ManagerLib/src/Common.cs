/*
 * Holds the constants and static helpers shared by backup, restore and mount code. The file-state
 * helpers build name-and-timestamp lists from an ESX directory listing or from backup summary
 * rows, and match entries by bare file name without regard to case. They can report files modified
 * since a saved state, or copy listed timestamps back into a summary. GetSummary reads summary.xml
 * out of a backup archive through an agent client.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Cyleno.ESX.IO;
using CommonTools;
using IxreRex;
using ManagerLib;
using AgentProvider;

namespace SyraVo
{
    public static class Common
    {
        /// <summary>
        /// Entry name read from the archive by GetSummary.
        /// </summary>
        public const string SUMMARY_FILENAME = "summary.xml";
        public const string VAR_BACKUP_TIME = "%TIME%";
        public const string VAR_JOB_NAME = "%JOBNAME%";
        public const string BACKUP_EXT = ".vbk";
        public const string ROLLBAK_EXT = ".vrb";
        public const string REPLICA_SUFFIX = "REPLICA";
        public const int MAX_CREATE_SNAPSHOT_TIME = 1800000;
        public const int MAX_REMOVE_SNAPSHOT_TIME = 3600000;
        public const string SNAPSHOT_DEFAULT_NAME = "CYLENO BACKUP TEMPORARY SNAPSHOT";
        public const string SNAPSHOT_DEFAULT_DESCRIPTION = "Please do not delete this snapshot. It is being used by Cyleno Backup.";
        public const string VCB_SNAPSHOT_DEFAULT_NAME = "_VCB-BACKUP_";
        public const int MAX_POWER_OFF_TIMEOUT = 600000;
        public const int MAX_POWER_ON_TIMEOUT = 600000;
        public const string RUNNING_SNAPSHOT_NAME = "CYLENO BACKUP RUNNING SNAPSHOT";
        public const string RUNNING_SNAPSHOT_DESCRIPTION = "Please do not delete this snapshot. It is being used by Cyleno Backup.";
        public const string REPLICA_RUNNING_FILENAME = "running.rbk";

        #region Aux methods

        /// <summary>
        /// Lists a directory over the commander's SSH connection and SOAP channel, and keeps only
        /// plain files with their change time. Listing failures are wrapped in a CommonException
        /// that names the directory. fileComm is dereferenced before the try, so a null commander
        /// fails there without being wrapped.
        /// </summary>
        public static List<FileInfo> GetFilesInfo(LinFileCommander fileComm, string dir)
        {
            ElviVia.CSshConnection sshConnection = fileComm.SSHConnection;
            ElviVia.PerlSoapProtocol soapPerl = fileComm.SoapPerl;

            LogFile.AppendToLog(1, "Retrieving last modification time for every file in dir \"{0}\"", dir);
            List<FileInfo> res = new List<FileInfo>();
            try
            {
                List<Cyleno.ESX.IO.ESXFileSystemInfo> allFiles = FileManager.GetFileSystemItems(sshConnection, soapPerl, dir);
                foreach (Cyleno.ESX.IO.ESXFileSystemInfo item in allFiles)
                {
                    if (item.Type == FileSystemType.File)
                    {
                        res.Add(new FileInfo(item.FullName, item.Changed));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new CommonException(ex, "Failed to retrieve last modification time for every file in dir \"{0}\"", dir);
            }

            return res;
        }

        /// <summary>
        /// Copies each summary row's file name and last_modification into a new list, one entry per
        /// row and in the same order.
        /// </summary>
        public static List<FileInfo> SummaryFilesInfo(BackupSummary.FilesRow[] files)
        {
            List<FileInfo> res = new List<FileInfo>();
            foreach (BackupSummary.FilesRow file in files)
            {
                res.Add(new FileInfo(file.filename, file.last_modification));
            }
            return res;
        }

        /// <summary>
        /// Inside Common this nested type hides System.IO.FileInfo, so the unqualified name
        /// FileInfo here means this name-and-timestamp pair.
        /// </summary>
        public class FileInfo
        {
            public string FileName;
            public DateTime ModificationTime;

            public FileInfo(string file, DateTime mod)
            {
                FileName = file;
                ModificationTime = mod;
            }
        }

        /// <summary>
        /// Returns the names, as spelled in current, of files whose time is strictly later than
        /// their match in original. Files present in only one list are never reported. For example,
        /// original a.vmdk 10:00 and current a.vmdk 10:05 gives ["a.vmdk"], while equal times give
        /// an empty array.
        /// </summary>
        public static string[] CheckForChange(List<FileInfo> original, List<FileInfo> current)
        {
            LogFile.AppendToLog(1, "Comparing files, current state has {0} items, saved state has {1}",
                                  original.Count, current.Count);
            List<string> res = new List<string>();

            // throug current files
            foreach (FileInfo cur in current)
            {
                // Matching uses the bare file name, so a full path in one list and a short name in
                // the other still pair up.
                FileInfo origFile = FindFileInList(original, cur.FileName);
                if (origFile == null)
                    continue;

                // compare modification timestamps
                if (cur.ModificationTime > origFile.ModificationTime)
                {
                    res.Add(cur.FileName);
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Returns the first entry whose bare file name equals that of fileName, ignoring case with
        /// invariant rules, or null if none matches. For example, "/vmfs/vol/VM.vmx" matches
        /// "vm.vmx".
        /// </summary>
        public static FileInfo FindFileInList(List<FileInfo> list, string fileName)
        {
            FileInfo res = null;
            string shortName = Path.GetFileName(fileName);

            // throug current files
            foreach (FileInfo cur in list)
            {
                if (Path.GetFileName(cur.FileName).Equals(shortName, StringComparison.InvariantCultureIgnoreCase))
                {
                    res = cur;
                    break;
                }
            }

            return res;
        }

        /// <summary>
        /// Overwrites last_modification in the summary rows in place. Rows without a file of the
        /// same name in the directory keep their old value.
        /// </summary>
        public static void UpdateFilesModification(IFileCommander fileComm, string dir, BackupSummary.ObjectRow objSumm)
        {
            // The as cast yields null for any commander other than LinFileCommander, and
            // GetFilesInfo then fails, so callers must pass a LinFileCommander.
            List<Common.FileInfo> modInfo = Common.GetFilesInfo(fileComm as LinFileCommander, dir);

            foreach (BackupSummary.FilesRow file in objSumm.GetFilesRows())
            {
                FileInfo fi = Common.FindFileInList(modInfo, file.filename);
                if (fi != null)
                {
                    file.last_modification = fi.ModificationTime;
                }
            }
            LogFile.AppendToLog("Updated all files information");
        }

        /// <summary>
        /// Extracts summary.xml as text from the archive named by oib.filename and parses it into a
        /// BackupSummary.
        /// </summary>
        public static BackupSummary GetSummary(BackupClient cli, DBManager.MainDs.ObjectsInBackupsRow oib)
        {
            LogFile.AppendToLog(1, "Reading summary from \"{0}\"", oib.filename);
            string dir = string.Empty;
            // Only Backup and VcbBackup jobs keep their summary inside the object's inside_dir;
            // other job types read it from the archive root.
            if (oib.BackupsRow.job_type == (int)DBManager.CDBJob.EType.Backup ||
                oib.BackupsRow.job_type == (int)DBManager.CDBJob.EType.VcbBackup)
            {
                dir = oib.inside_dir;
            }

            string summaryText;
            // An empty dir selects the copy at the archive root.
            summaryText = cli.Tar2Text(oib.filename, dir, Common.SUMMARY_FILENAME);

            return BackupSummary.LoadFromText(summaryText);
        }

        #endregion
    }
}

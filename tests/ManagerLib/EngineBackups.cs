using System;
using System.Reflection;
using System.Runtime.Serialization;
using DBManager;
using IxreRex;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// Catalogue set-up and runs of the job engine's VM work behind its licence checks, shared by
    /// the engine's tests.
    /// </summary>
    public static class EngineBackups
    {
        /// <summary>
        /// The stand-in VI host as an ESX host: SOAP to it, its service console through the
        /// loopback SSH host.
        /// </summary>
        public static CDBHost EsxHost(CDBManager man, ViHost vi, SshHost ssh)
        {
            CDBHost host = SoapHost(man, vi, CDBHost.EType.ESX);
            CDBSshCreds sshCreds = CDBSshCreds.Create(host);
            sshCreds.Port = ssh.Port;
            sshCreds.User = ssh.User;
            sshCreds.SavePassword = true;
            sshCreds.Password = ssh.Password;
            // as on ESX, the service console user becomes root to write the datastores
            sshCreds.ElevateRoot = true;
            sshCreds.RootPassword = ssh.RootPassword;
            sshCreds.AutoSudo = true;
            sshCreds.Enabled = true;
            // the loopback host has no ESX firewall to open ports in
            sshCreds.AdjustFirewall = false;
            host.Protocol = CDBHost.EProtocol.Ssh;
            host.Save();
            return host;
        }

        /// <summary>
        /// The stand-in VI host with its SOAP credentials only (an ESXi host: its files go through NFC).
        /// </summary>
        public static CDBHost SoapHost(CDBManager man, ViHost vi, CDBHost.EType type)
        {
            CDBHost host = CDBHost.Create(man, vi.Host, "ha-host", type);
            CDBSoapCreds soap = CDBSoapCreds.Create(host);
            soap.Port = vi.Port;
            soap.User = vi.User;
            soap.SavePassword = true;
            soap.Password = vi.Password;
            soap.Enabled = true;
            host.Save();
            return host;
        }

        /// <summary>
        /// A job over every VM of the host (an object id shaped like a GUID stands for all of
        /// them); a replica job goes to the host's first datastore.
        /// </summary>
        public static CDBJob VmJob(CDBManager man, CDBHost esx, CDBJob.EType type, CDBHost target, string targetDir)
        {
            CDBJob job = EngineDatabase.NewJob(man, "vm job", type, target, targetDir);
            BackupJobOptions options = job.GetOptions();
            options.RetainCycles = 3;
            if (CDBJob.IsReplica(type))
            {
                using (CSoapConnection conn = SSoapConnection.Create(target))
                {
                    options.DatastoreReference = CHierarchyHelper.SearchByType<Datastore>(conn.GetHierarchy().HostsAndDatastores(), CEntity.EType.Datastore)[0].Ref;
                }
            }
            job.SetOptions(options);
            job.SetVssOptions(new CVssOptions());
            CDBObject obj = CDBObject.Create(man, esx.Id, esx.Name, esx.Id.ToString(), CDBObject.EType.Host, "HostSystem");
            CDBObjectInJob.Create(man, job, obj, esx.Name).SetVssOptions(new CVssOptions());
            man.MainDS.UpdateData();
            return job;
        }

        /// <summary>
        /// Runs CBackupJob.Backup as its constructor does once the licence engine has been
        /// checked; the validator's per-host checks still consult the engine.
        /// </summary>
        public static void RunBehindLicenceCheck(CDBManager man, Guid jobId, bool retry)
        {
            CDBJob job = CDBJob.Get(man, jobId);
            CDBSession session = CDBSession.Create(man, job, retry);
            CBackupJob backup = (CBackupJob)FormatterServices.GetUninitializedObject(typeof(CBackupJob));
            CLicenseValidator validator = (CLicenseValidator)FormatterServices.GetUninitializedObject(typeof(CLicenseValidator));
            Set(validator, "_man", man);
            Set(validator, "_lic", new veComLic.CLicClass());
            Set(backup, "_job", job);
            Set(backup, "_jobTasks", CJobTask.CreateTasksFromJob(job));
            Set(backup, "_jobSess", session);
            Set(backup, "_source", job.IsNetwork() ? (CSourceBase)new CSourceNet() : new CSourceVcb());
            Set(backup, "_method", job.IsBackup() ? (CMethodBase)new CMethodNetBackup() : new CMethodNetReplica());
            Set(backup, "_license", validator);
            try
            {
                typeof(CBackupJob).GetMethod("Backup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(backup, null);
            }
            finally
            {
                session.Complete();
            }
        }

        /// <summary>
        /// The per-VM work after CBackupJob.BackupVM's host licence check, as BackupVM does it
        /// for the job's first VM: commanders, method init, DB records (the last entry, if any,
        /// becomes the rollback), StartObjectBackup, then CBackupJob.BackupFiles. Returns the VM's
        /// new entry.
        /// </summary>
        public static CDBObjectInBackup BackupVm(CDBManager man, CDBJob job, CDBBackup backup, CDBBackup previous, MainDs.ObjectsInBackupsRow lastOib)
        {
            CDBHost host = CDBObjectsInJobs.GetAll(man, job).Find(o => true).FindObject().Host;
            CDBSession session = CDBSession.Create(man, job, false);
            CVm vm;
            using (CSoapConnection conn = SSoapConnection.Create(host))
            {
                vm = CHierarchyHelper.SearchByType<CVm>(conn.GetHierarchy().RawDatacenterTree(), CEntity.EType.VirtualMachine)[0];
                vm.UpdateInfo(conn);
            }
            CDBSessionInfo taskSess = CDBSessionInfo.Create(session, vm.Name, backup);
            CSourceNet source = new CSourceNet();
            source.Init(job, host, vm, new CVssOptions(), taskSess);
            CMethodBase method = job.IsReplica() ? (CMethodBase)new CMethodNetReplica() : new CMethodNetBackup();
            using (IFileCommander fcSource = FileCommanderFactory.GetCommander(source.VmHost, true))
            using (IFileCommander fcTarget = FileCommanderFactory.GetCommander(job.GetTargetHost(), !job.IsReplica()))
            {
                method.Init(job, host, vm, fcSource, fcTarget);
                string file = method.GetBackupFile();
                fcTarget.CreateDir(fcTarget.GetDir(file));
                MainDs.BObjectsRow bObj = man.GetBObject(1, host.Id, vm.Name, vm.Ref, vm.Type.ToString());
                CDBObjectInBackup oib = CDBObjectInBackup.Create(man, bObj.id, backup, file, null, CMethodNetBackup.GetInsideDirectoryName(vm, host), DateTime.Now);
                CDBObjectInBackup rollback = null;
                if (lastOib != null)
                {
                    lastOib.filename = method.ConstuctRollbackForDate(lastOib.BackupsRow.creation_time);
                    lastOib.next_id = oib.Id;
                    rollback = new CDBObjectInBackup(man, lastOib);
                }
                method.StartObjectBackup(source.VmHost, session, backup, previous, oib, rollback, taskSess);

                CBackupJob backupJob = (CBackupJob)FormatterServices.GetUninitializedObject(typeof(CBackupJob));
                Set(backupJob, "_job", job);
                Set(backupJob, "_jobSess", session);
                Set(backupJob, "_source", source);
                Set(backupJob, "_method", method);
                typeof(CBackupJob).GetMethod("BackupFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(backupJob, new object[] { taskSess, vm, oib });
                Assert.False(oib.IsCorrupted);
                man.MainDS.UpdateData();
                return oib;
            }
        }

        public static ManagerLib.BackupSummary ReadSummary(CDBManager man, string archive, string insideDir)
        {
            using (AgentProvider.BackupClient client = ClientFactoryEx.StartClient(CDBHost.GetLocal(man), "CylenoAgent"))
            {
                return ManagerLib.BackupSummary.LoadFromText(client.Tar2Text(archive, insideDir, "summary.xml"));
            }
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}

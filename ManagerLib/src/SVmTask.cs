/*
 * CVmLocker takes a named machine mutex keyed by host name and VM reference. If another job holds
 * the same VM, creating it fails with a readable CommonException, and disposing it releases the
 * mutex. CVmNotesUpdater writes a line describing the backup into the VM's annotation over a SOAP
 * connection to the given host; only backup jobs are supported.
 */
using System;
using System.IO;
using IxreRex;
using CommonTools;
using DBManager;

namespace SyraVo
{
	public class CVmLocker : IDisposable
	{
		MachineMutex _mmutex;

		public CVmLocker(CVmTask vmTask)
		{
			try
			{
				// Example: host name h1 and VM reference vm-12 give the key "h1:vm-12".
				_mmutex = new MachineMutex("vmbackup", string.Format("{0}:{1}", vmTask.Vm.Host.Name, ((CEntity)vmTask.Vm).Ref));
			}
			catch (MachineMutexExistException)
			{
				throw new CommonException("Failed to process VM \"{0}\" (Host \"{1}\") because it is already being processed by another job", vmTask.VmName, vmTask.Host.Name);
			}
		}

		public void Dispose()
		{
			if (_mmutex != null)
			{
				_mmutex.Dispose();
				// Setting the field to null makes a second Dispose do nothing.
				_mmutex = null;
			}
		}
	}

	class CVmNotesUpdater
	{
		CDBHost _connHost;
		CDBJob _job;
		CVm _vm;
		CDBSessionInfo _taskSess;
		CDBHost _backupHost;
		string _backupFileName;

		public CVmNotesUpdater(CDBHost connHost, CDBJob job, CVm vm, CDBSessionInfo taskSess, CDBHost backupHost, string backupFileName)
		{
			_connHost = connHost;
			_job = job;
			_vm = vm;
			_taskSess = taskSess;
			_backupHost = backupHost;
			_backupFileName = backupFileName;
		}

		public static void Do(CDBHost connHost, CDBJob job, CVm vm, CDBSessionInfo taskSess, CDBHost backupHost, string backupFileName)
		{
			new CVmNotesUpdater(connHost, job, vm, taskSess, backupHost, backupFileName).Do();
		}

		public void Do()
		{
			using (CSoapConnection conn = SSoapConnection.Create(_connHost))
			{
				conn.UpdateAnnotation(((CEntity)_vm).Ref, FormatNotes());
			}
		}

		string FormatNotes()
		{
			if (_job.IsBackup())
				return string.Format("Cyleno Backup: Time [{0}], Backup host [{1}], Backup file [{2}]", _taskSess.CreationTime, System.Environment.MachineName, FormatBackupFileName());
			
			throw new CommonException("Job type \"{0}\" is not supported", _job.Type.ToString());
		}

		string FormatBackupFileName()
		{
			// A backup on the local host records the bare file name; otherwise the file name is
			// prefixed with the host name.
			if (_backupHost.IsLocal())
				return _backupFileName;

			return string.Format("{0}: {1}", _backupHost.Name, _backupFileName);
		}
	}
}

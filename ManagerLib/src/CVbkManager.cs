/*
 * Pairs a file commander and a backup agent client for one host to list backup files, read
 * summaries, versions and stats, and delete backup files. Both are created in the constructor; if
 * either fails, Dispose releases what exists and the exception is rethrown. A failed summary read
 * restarts the client before throwing, so later calls use a new connection. Dispose nulls both
 * fields, so a second call does nothing.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using AgentProvider;
using static AgentProvider.AgentClientProtocol;
using DBManager;
using ManagerLib;


namespace SyraVo
{
   public class CVbkManager : IDisposable
   {
      private IFileCommander _fileCommander;
      public IFileCommander FileCommander
      {
         get { return _fileCommander; }
      }
          
      private BackupClient _backupClient;
      
      CDBHost _host;

      public CVbkManager(CDBHost dbHost)
      {
         try
         {
            _host = dbHost;
            _fileCommander = FileCommanderFactory.GetCommander(dbHost, false);
            StartClient();
         }
         catch (Exception)
         {
            Dispose();
            throw;
         }
      }

      public List<BackupFileInfo> GetFileDirectory(string backupFileName)
      {
         return _backupClient.GetFileDirectory(backupFileName);
      }

      public BackupSummary GetSummaryXml(string filePath, string insideDir)
      {
         try
         {
            string summary = _backupClient.Tar2Text(filePath, insideDir, "summary.xml");
            return BackupSummary.LoadFromText(summary);
         }
         catch (Exception ex)
         {
            // The client's state after a failed read is unknown, so it is replaced before the
            // original error is wrapped and thrown.
            StartClient();
            throw new CommonException(ex, "Read summary xml error");
         }
      }

      public void Dispose()
      {
         if (_backupClient != null)
         {
            _backupClient.Dispose();
            _backupClient = null;
         }

         if (_fileCommander != null)
         {
            _fileCommander.Dispose();
            _fileCommander = null;
         }
      }

      public CVbk GetVbk(string fileName)
      {
         return new CVbk( this, fileName );
      }

      public void DeleteBackup(string fileName)
      {
         _fileCommander.DeleteFile(fileName);
      }

      public int GetVersion(string fileName)
      {
         return _backupClient.Version(fileName);
      }

      public AgentProvider.AgentClientProtocol.StatInfo GetStats(string fileName)
      {
         return _backupClient.Stat(fileName);
      }
       
       /// <summary>
       /// Disposes any current client first; _host must already be set, as the constructor does
       /// before calling this.
       /// </summary>
       private void StartClient()
       {
         if (_backupClient != null)
            _backupClient.Dispose();
         _backupClient = ClientFactoryEx.StartClient(_host, false, "CylenoAgent");
       }
   }
}

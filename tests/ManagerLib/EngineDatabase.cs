using System;
using System.IO;
using DBManager;

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// The catalogue in its default XML storage, where MainDs keeps it (under Mono in /usr/share).
    /// A file already there is moved aside and put back at the end, so the engine's tests start
    /// from a new database.
    /// </summary>
    public class EngineDatabase : IDisposable
    {
        // Asked of MainDs itself (MainDs.cs:142), so the path is the code's own.
        public static readonly string DbFile = (string)typeof(MainDs).GetMethod("GetLocalFilename",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new MainDs(), null);

        readonly string _saved = DbFile + ".before-engine-tests";

        public EngineDatabase()
        {
            if (File.Exists(DbFile))
            {
                File.Delete(_saved);
                File.Move(DbFile, _saved);
            }
        }

        public CDBManager New()
        {
            File.Delete(DbFile);
            return new CDBManager();
        }

        public static CDBJob NewJob(CDBManager man, string name, CDBJob.EType type, CDBHost target, string targetDir)
        {
            CDBJob job = CDBJob.Create(man, name, type, target);
            job.TargetDir = targetDir;
            job.TargetFile = "%JOBNAME%";
            job.SetOptions(new BackupJobOptions());
            job.SetScheduleOptions(new ScheduleOptions());
            job.Save();
            return job;
        }

        public void Dispose()
        {
            File.Delete(DbFile);
            if (File.Exists(_saved))
            {
                File.Move(_saved, DbFile);
            }
        }
    }
}

namespace Cyleno.Tests.Engine
{
    /// <summary>
    /// The engine's tests share the database file, so they run one after another; they reach the
    /// loopback SSH host and the stand-in VI host.
    /// </summary>
    [Xunit.CollectionDefinition("engine")]
    public class EngineCollection : Xunit.ICollectionFixture<SshHost>
    {
    }
}

using System;
using System.Resources;
using DBManager;
using SyraVo;
using Xunit;

namespace Cyleno.Tests.Engine
{
    [Collection("engine")]
    public class LicenceTests : IDisposable
    {
        readonly EngineDatabase _db = new EngineDatabase();

        [Fact]
        public void VmBackupJobStopsAtLicenceWithItsMessageAndFailedSession()
        {
            CDBManager man = _db.New();
            CDBJob job = EngineDatabase.NewJob(man, "licensed job", CDBJob.EType.Backup, CDBHost.GetLocal(man), "/tmp");

            new CJobStarter(new CDBManager(), job.Id, false);

            CDBSession session = CDBSessions.FindLastJobSession(new CDBManager(), job.Id);
            Assert.Equal(CDBSession.EStatus.Failed, session.Status);
            string message = new ResourceManager("ManagerLib.Properties.Resources", typeof(CJobStarter).Assembly).GetString("LicenseEmpty");
            Assert.Contains(string.Format(message, Environment.NewLine).Trim(), session.Description);
        }

        public void Dispose()
        {
            _db.Dispose();
        }
    }
}

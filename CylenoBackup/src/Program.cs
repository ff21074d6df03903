/*
 * Entry point of the service process. It opens a synchronized file log at the local
 * application-data path and applies the configured logging level. It then hands a BackupService
 * named by Const.ServiceName to ServiceBase.Run, which blocks while the service runs. Startup
 * failures are logged.
 */
using System;
using System.IO;
using System.Reflection;

namespace Cyleno.Backup
{
    static class Program
    {
        /// <summary>
        /// These static fields are set before Main runs. CurrentDirectory is this assembly's
        /// folder, where JobWorker looks for the executable it launches.
        /// </summary>
        public static string LogFilePath = Helper.GetLogsDirectory();
        public static string CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        static void Main()
        {
            try
            {
                Cyleno.Common.Log.NewLog(new Cyleno.Common.FileStorage(LogFilePath));
                Cyleno.Common.Log.MakeSynchronized();
                Cyleno.Common.Log.Options.TryToSetLogLevel(CommonTools.SOptions.Instance.Logginglevel);

                Cyleno.Common.Log.AddDeclaration();
                Cyleno.Common.Log.Message("------- Started new session of Cyleno Scheduling Service -------");
                BackupService srvc = new BackupService();
                srvc.ServiceName = Const.ServiceName;
                System.ServiceProcess.ServiceBase[] ServicesToRun = new System.ServiceProcess.ServiceBase[] { srvc };
                System.ServiceProcess.ServiceBase.Run(ServicesToRun);
            }
            catch (Exception exc)
            {
                Cyleno.Common.Log.Exception(exc);
            }
        }
    }
}

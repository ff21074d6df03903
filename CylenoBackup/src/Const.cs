/*
 * Constants for the service name, the executable it launches, the log file name and the
 * application-data folder names.
 */
using System;

namespace Cyleno.Backup
{
    class Const
    {
        public const string ServiceName = "ValdeVio";
        public const string FileName_BackupManager = "SyraVo.exe";
        public const string LogFileName = "ValdeVio.log";
        public const Int32 Logs_MaxNumber = 2;

        public const string AppDataFolderName_Company = "Cyleno";
        public const string AppDataFolderName_Product = "Backup";
    }
}

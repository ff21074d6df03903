/*
 * Builds the log file path inside a Cyleno\Backup folder under the user's local application-data
 * folder.
 */
using System;

namespace Cyleno.Backup
{
    abstract class Helper
    {
        public static string GetLogsDirectory()
        {
            string dir= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            dir = System.IO.Path.Combine(dir, System.IO.Path.Combine("Cyleno","Backup"));
            return System.IO.Path.Combine(dir, Const.LogFileName);
        }
    }
}

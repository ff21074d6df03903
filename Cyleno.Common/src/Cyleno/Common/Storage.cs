/*
 * Storage is the abstract sink a log writes to: it exposes a length, a full name, append methods
 * and a Shift that rotates old copies. FileStorage backs it with one text file: on construction it
 * creates the missing directory and an empty file, and it opens the file again on every append.
 * Shift orders the current file and its "_N" siblings by last write time, deletes the oldest
 * beyond the limit, renames the rest so the newest becomes "_1", and re-creates an empty base
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Cyleno.Common
{
    public abstract class Storage
    {
        public enum KnownTypes
        {
            TextFile,
        }

        public abstract long Length { get; }

        public abstract void Shift(int maxLogsCount);

        public abstract string FullName { get; }

        public abstract void Append(string str);

        public abstract void AppendLine(string str);

        public abstract void AppendFormat(string formatString, params object[] args);
    }

    public class FileStorage : Storage
    {

        private FileInfo m_fileInfo;

        public FileStorage(string path)
        {
            Create(path);
        }

        public override long Length
        {
            get
            {
                // FileInfo caches its data, so without Refresh the length would stay at the value
                // read when the object was first queried.
                m_fileInfo.Refresh();
                return m_fileInfo.Length;
            }
        }

        public override string FullName
        {
            get
            {
                return m_fileInfo.FullName;
            }
        }

        public override void Append(string str)
        {
            // The file is opened and closed on every call, so no handle stays open between writes.
            // Access is shared, and writes take LogFile's lock, since CommonTools.LogFile writes the
            // same file.
            lock (CommonTools.LogFile.s_lock)
            using (StreamWriter fileWriter = new StreamWriter(new FileStream(m_fileInfo.FullName, FileMode.Append,
                       FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)))
            {
                fileWriter.Write(str);
            }
        }

        public override void AppendLine(string str)
        {
            Append(str + Environment.NewLine);
        }

        public override void AppendFormat(string formatString, params object[] args)
        {
            Append(string.Format(formatString, args));
        }

        private void Create(string path)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            
            if (!File.Exists(path))
            {
                // File.Create returns an open stream; disposing it at once leaves an empty file
                // with no handle kept.
                using (File.Create(path))
                { }
            }

            m_fileInfo = new FileInfo(path);
        }

        public override void Shift(int maxLogsCount)
        {
            string fileNamePart = Path.GetFileNameWithoutExtension(m_fileInfo.Name);
            string fileExtensionPart = m_fileInfo.Extension;

            string[] matchedLogFilenames = Directory.GetFiles(m_fileInfo.DirectoryName, 
                                                              fileNamePart + "*" + fileExtensionPart, 
                                                              SearchOption.TopDirectoryOnly);

            SortedList<DateTime, string> matchedLogFiles = new SortedList<DateTime, string>(
                new DateTimeComparer(false));

            foreach (string logName in matchedLogFilenames)
            {
                // Keeps only the base name, or the base name plus "_digits", with the same
                // extension at the end of the path. For example, "logs\app.log" and
                // "logs\app_3.log" pass, but "logs\application.log" does not.
                if (Regex.IsMatch(logName, "[\\\\/]" + fileNamePart + "(_\\d+)?\\" + fileExtensionPart + "$"))
                {
                    DateTime fileTime = File.GetLastWriteTime(logName);

                    // Files with identical last write times share one key, so only the last one
                    // seen is kept in the list and rotated.
                    matchedLogFiles[fileTime] = logName;
                }
            }

            // in a case of reducing count of stored logs we should remove unnecessary logs first
            int toBeDeleted = Math.Max(0, matchedLogFiles.Count - maxLogsCount + 1);

            for (int i = 0; i < toBeDeleted; i++)
            {
                // The comparer sorts in ascending order, so index 0 is always the oldest remaining
                // file.
                File.Delete(matchedLogFiles.Values[0]);

                matchedLogFiles.RemoveAt(0);
            }

            for (int i = 0; i < matchedLogFiles.Count; i++)
            {
                // The oldest file gets the highest number and the newest, normally the base file,
                // gets "_1". With 3 files they become _3, _2 and _1.
                int generation = matchedLogFiles.Count - i;

                File.Move(matchedLogFiles.Values[i], Path.Combine(m_fileInfo.DirectoryName,
                                                                  fileNamePart + "_" + generation.ToString() + fileExtensionPart));
            }

            // re-create main log file
            Create(m_fileInfo.FullName);
        }

        /// <summary>
        /// Orders DateTime keys ascending, or descending when the flag is set. Shift uses the
        /// ascending order.
        /// </summary>
        private class DateTimeComparer : IComparer<DateTime>
        {
            private bool m_sortDescending;
            public DateTimeComparer(bool descending)
            {
                m_sortDescending = descending;
            }

            public int Compare(DateTime x, DateTime y)
            {
                if (m_sortDescending)
                {
                    return y.CompareTo(x);
                }

                return x.CompareTo(y);
            }
        }
    }
}

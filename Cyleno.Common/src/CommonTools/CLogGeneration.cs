/*
 * Rotates a family of log files that share one base name. The base log is generation 0, and older
 * copies carry an "_N" suffix before the extension. EnumGenerations builds a CBaseLogInfo from the
 * base path, lists the files in its directory that fit the name-star-extension mask, and keeps
 * those whose suffix parses as a number, sorted by that number. ShiftGenerationSafe walks them
 * from the highest number down, deleting those at or past the configured limit and renaming the
 * rest one number higher. Any SystemException is written to the Windows event log instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace CommonTools
{
    internal class CLogGeneration
    {
        /// <summary>
        /// Every CLogGeneration built by one EnumGenerations call shares this same CBaseLogInfo, so
        /// all their paths use the same directory, name and extension.
        /// </summary>
        private CBaseLogInfo _BaseLog;
        private int _Index;

        private int Index
        {
            get
            {
                return _Index;
            }
        }

        private string Path
        {
            get
            {
                return _BaseLog.GenerationPath(_Index);
            }
        }

        private string NextOlderGenerationPath
        {
            get
            {
                // For index 2 of base "C:/logs/app.log", this gives "C:/logs/app_3.log", which is
                // the rename target used by ShiftGenerationSafe.
                return _BaseLog.GenerationPath(_Index + 1);
            }
        }

        public CLogGeneration(int index, CBaseLogInfo baseLog)
        {
            _Index = index;
            _BaseLog = baseLog;
        }

        public bool IsBaseGeneration()
        {
            return _Index == 0;
        }

        public class CBaseLogInfo
        {
            public string Dir
            {
                get
                {
                    return _Dir;
                }
            }

            public string FullPath
            {
                get
                {
                    // Joins the parts with a forward slash and gives the same string as
                    // GenerationPath(0).
                    return string.Format("{0}/{1}{2}", _Dir, _Name, _Ext);
                }
            }

            public string AllGenerationsFNameMask
            {
                get
                {
                    // For "app.log" the mask is "app*.log". It also lists names such as
                    // "application.log", which MatchLogGeneration then rejects because "lication"
                    // does not start with "_".
                    return string.Format("{0}*{1}", _Name, _Ext);
                }
            }

            public CBaseLogInfo(string path)
            {
                _Dir = System.IO.Path.GetDirectoryName(path);
                // A bare file name has an empty directory part, so the process's current directory
                // is used instead.
                if (_Dir == null || _Dir.Length == 0)
                {
                    _Dir = Directory.GetCurrentDirectory();
                }
                _Name = GetNotNullPathElem(System.IO.Path.GetFileNameWithoutExtension(path));
                _Ext = GetNotNullPathElem(System.IO.Path.GetExtension(path));
            }

            public bool MatchLogGeneration(string checkedLogPath, out int generationId)
            {
                generationId = 0;

                if (!IsTheSameExtension(checkedLogPath))
                {
                    return false;
                }

                string FNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(checkedLogPath);

                // The name prefix is matched ignoring case, while IsTheSameExtension compares the
                // extension case-sensitively.
                if (!FNameWithoutExt.StartsWith(_Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }

                if (FNameWithoutExt.Length == _Name.Length)
                {
                    generationId = 0;
                    return true;
                }

                // For "app_12" with base name "app", the suffix is "_12", and
                // MatchGenerationSuffix turns it into generation 12.
                string IDSuffix = FNameWithoutExt.Substring(_Name.Length);

                return MatchGenerationSuffix(IDSuffix, out generationId);
            }

            public string GenerationPath(int generationId)
            {
                if (generationId == 0)
                {
                    return string.Format("{0}/{1}{2}", _Dir, _Name, _Ext);
                }
                else
                {
                    return string.Format("{0}/{1}_{2}{3}", _Dir, _Name, generationId.ToString(), _Ext);
                }
            }

            private bool MatchGenerationSuffix(string idSuffix, out int generationId)
            {
                generationId = 0;

                if (idSuffix == null || idSuffix.Length == 0)
                {
                    generationId = 0;
                    return true;
                }
                else if (!idSuffix.StartsWith("_", StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }

                string idStr = idSuffix.Substring(1);
                // int.TryParse with default styles also accepts a sign and surrounding whitespace,
                // so "app_-1.log" matches as generation -1.
                if (!int.TryParse(idStr, out generationId))
                {
                    return false;
                }

                return true;
            }

            private bool IsTheSameExtension(string logPath)
            {
                string checkedExt = GetNotNullPathElem(System.IO.Path.GetExtension(logPath));

                // string.Compare with no options is case-sensitive, so "app.LOG" does not match a
                // base extension of ".log".
                if (string.Compare(_Ext, checkedExt) != 0)
                {
                    return false;
                }

                return true;
            }

            private string GetNotNullPathElem(string pathElem)
            {
                if (pathElem == null)
                {
                    return "";
                }
                return pathElem;
            }

            private string _Dir;
            private string _Name;
            private string _Ext;
        }

        public static SortedDictionary<int, CLogGeneration> EnumGenerations(string baseLogPath)
        {
            CBaseLogInfo baseLog = new CBaseLogInfo(baseLogPath);
            string[] generationPaths = Directory.GetFiles(baseLog.Dir, baseLog.AllGenerationsFNameMask);

            SortedDictionary<int, CLogGeneration> sortedGenerations = new SortedDictionary<int, CLogGeneration>();

            foreach (string generationPath in generationPaths)
            {
                int generationId = 0;

                if (baseLog.MatchLogGeneration(generationPath, out generationId))
                {
                    // If two names parse to the same number, such as "app_1.log" and "app_01.log",
                    // the later one overwrites the earlier entry and only one is kept.
                    sortedGenerations[generationId] = new CLogGeneration(generationId, baseLog);
                }
            }

            return sortedGenerations;
        }

        public static void ShiftGenerationSafe(string baseLogPath)
        {

            try
            {
                SortedDictionary<int, CLogGeneration> sortedGenerations = EnumGenerations(baseLogPath);
                if (sortedGenerations.Count == 0)
                {
                    return;
                }

                List<CLogGeneration> generations = new List<CLogGeneration>(sortedGenerations.Values);
                // The highest generation is handled first, so generation N has already moved to
                // N+1 before N-1 is renamed to N. In any other order the target file would still
                // exist and File.Move would throw.
                generations.Reverse();

                // With MaxLogCount 13 the limit is 12: indexes 12 and above are deleted, and 0..11
                // become 1..12. If MaxLogCount is 0 or less, the limit is 0 and every generation,
                // including the base, is deleted.
                int maxLogCount = SOptions.Instance.MaxLogCount > 0 ? SOptions.Instance.MaxLogCount - 1 : 0;

                foreach (CLogGeneration generation in generations)
                {
                    if (generation.Index >= maxLogCount)
                    {
                        File.Delete(generation.Path);
                        continue;
                    }

                    // Generation 0, the base log, is renamed to "_1" here, because it is the last
                    // item in the reversed list.
                    File.Move(generation.Path, generation.NextOlderGenerationPath);
                }

                {
                    CBaseLogInfo baseLogInfo = new CBaseLogInfo(baseLogPath);
                    // If a base file exists after the renames, it is removed, so the next write
                    // starts a fresh generation 0.
                    if (File.Exists(baseLogInfo.FullPath))
                        File.Delete(baseLogInfo.FullPath);
                }
            }
            catch (SystemException X)
            {
                // Rotation stops at the first failing file. Renames and deletions already done
                // stay in place, and only the message is recorded under the "CylenoLog" source.
                EventLog.WriteEvent("CylenoLog", new EventInstance(1, 0, EventLogEntryType.Error), string.Format("Log rotations failure: {0}", CCatcher.FormatMessage(X)));
            }
        }
    }
}

/*
 * Log is a static facade over one VLog held in a static field, and every logging call forwards to
 * it. NewLog must run first: it creates the VLog for the given storage and also points
 * CommonTools.LogFile at the same file, which is why FileStorage.Append takes LogFile's lock.
 * MakeSynchronized can then wrap the instance. The Format overloads run string.Format before
 * forwarding.
 */
using System;
using CommonTools;

namespace Cyleno.Common
{
    public class Log
    {
        /// <summary>
        /// Replaced by NewLog and MakeSynchronized. Until NewLog runs it is null, so every
        /// forwarding call needs NewLog first.
        /// </summary>
        private static VLog s_logImpl;

        [Obsolete("See 'usage sample'")]
        public static void NewLog(Storage storage, bool isSynchronized, bool addDeclaration)
        {
            // The order matters here: the instance is wrapped before the declaration is added, so
            // the declaration goes through the wrapped instance.
            NewLog(storage);

            if(isSynchronized)
            {
                MakeSynchronized();
            }

            if(addDeclaration)
            {
                AddDeclaration();
            }
        }

        public static void NewLog(Storage storage)
        {
            // Each call replaces the previous instance, dropping any earlier synchronized wrapper,
            // so MakeSynchronized has to be called again after each NewLog.
            s_logImpl = new VLog(storage);

            CommonTools.LogFile.NewLog(storage.FullName, false);
        }

        public static void MakeSynchronized()
        {
            // Wraps whatever instance is current, so call it after NewLog.
            s_logImpl = VLog.Synchronized(s_logImpl);
        }

        private static VLog CurrentLog
        {
            get
            {
                return s_logImpl;
            }
        }

        public static LogOptions Options
        {
            get
            {
                return s_logImpl.Options;
            }
        }

        public static Storage Storage
        {
            get
            {
                return s_logImpl.Storage;
            }
        }

        public static void AddDeclaration()
        {
            s_logImpl.AddDeclaration();
        }

        public static void Message(string text)
        {
            CurrentLog.Message(text);
        }

        public static void Message(string text, string desc)
        {
            CurrentLog.Message(text, desc);
        }

        public static void Message(LogLevels level, string text)
        {
            CurrentLog.Message(level, text);
        }

        public static void Message(LogLevels level, string text, string desc)
        {
            CurrentLog.Message(level, text, desc);
        }

        public static void Warning(string text)
        {
            CurrentLog.Warning(text);
        }

        public static void Warning(string text, string desc)
        {
            CurrentLog.Warning(text, desc);
        }

        public static void Warning(LogLevels level, string text)
        {
            CurrentLog.Warning(level, text);
        }

        public static void Warning(LogLevels level, string text, string desc)
        {
            CurrentLog.Warning(level, text, desc);
        }

        public static void Error(string text)
		{
			CurrentLog.Error(text);
		}

        public static void Error(string text, string desc)
		{
			CurrentLog.Error(text, desc);
		}

        public static void Error(LogLevels level, string text)
		{
			CurrentLog.Error(level, text);
		}

        public static void Error(LogLevels level, string text, string desc)
		{
			CurrentLog.Error(level, text, desc);
		}

        public static void Exception(Exception exc)
        {
            CurrentLog.Exception(exc);
        }

        public static void Exception(Exception exc, string text)
        {
            CurrentLog.Exception(exc, text);
        }

        public static void Exception(LogLevels level, Exception exc, string text)
        {
            CurrentLog.Exception(level, exc, text);
        }

        // formatted output
        public static void FormatMessage(string text, params object[] args)
        {
            // The text always goes through string.Format, even with no args, so literal braces
            // must be doubled. A placeholder index beyond the args throws FormatException before
            // anything is logged.
            Message(string.Format(text, args));
        }

        public static void FormatMessage(LogLevels level, string text, params object[] args)
        {
            Message(level, string.Format(text, args));
        }

        public static void FormatWarning(string text, params object[] args)
        {
            Warning(string.Format(text, args));
        }

        public static void FormatWarning(LogLevels level, string text, params object[] args)
        {
            Warning(level, string.Format(text, args));
        }

        public static void FormatError(string text, params object[] args)
        {
            Error(string.Format(text, args));
        }

        public static void FormatError(LogLevels level, string text, params object[] args)
        {
            Error(level, string.Format(text, args));
        }

        public static void FormatException(Exception exc, string text, params object[] args)
        {
            Exception(exc, string.Format(text, args));
        }

        public static void FormatException(LogLevels level, Exception exc, string text, params object[] args)
        {
            Exception(level, exc, string.Format(text, args));
        }
    }
}

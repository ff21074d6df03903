using System;

namespace Cyleno.Common
{
    /// <summary>
    /// Handlers catching CylenoException also catch this, since it derives from it.
    /// </summary>
    [Serializable]
    public class LogException : CylenoException
    {
        public LogException(string msg) : base(msg) {}

        public LogException(string msg, Exception internalExc)
            : base(msg, internalExc) {}
    }
}

/*
 * A serializable exception that passes its message, and optionally an inner exception, to
 * Exception.
 */
using System;

namespace Cyleno.Common
{
    [Serializable]
    public class CylenoException : Exception
    {
        public CylenoException(string msg)
            : base(msg) {}

        public CylenoException(string msg, Exception internalExc)
            : base(msg, internalExc) {}
    }
}

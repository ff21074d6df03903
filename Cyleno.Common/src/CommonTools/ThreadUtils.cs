/*
 * Exceptions that signal an operation stopped before it finished. TerminatedByUserException fixes
 * the message for a stop requested by the user, so callers can catch either the specific type or
 * the general one.
 */
using Cyleno.Common;

namespace CommonTools
{
    public class TerminatedException : CommonException
    {
        public TerminatedException(string message)
            : base(message)
        { }
    }

    public class TerminatedByUserException : TerminatedException
    {
        public TerminatedByUserException()
            : base("Operation has been terminated by user")
        { }
    }
}

/*
 * Exception the scheduler throws when starting or stopping fails, carrying a message and
 * optionally an inner exception.
 */
using System;
using CommonTools;

namespace Cyleno.Backup
{
    class SchedulerException : CommonException
    {
        public SchedulerException(string msg)
            : base(msg)
        {
        }

        public SchedulerException(string msg, Exception exc)
            : base(exc, msg)
        {
        }
    }
}

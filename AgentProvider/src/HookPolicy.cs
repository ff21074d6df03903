/*
 * Describes one immutable file rule of a hook policy: its action, source name, target name and
 * size. AgentClientProtocol.Policy turns each rule into one command line.
 */
using System;

namespace AgentProvider
{
    public class HookPolicy
    {
        /// <summary>
        /// Policy writes Add as 'add size|source|target', Pass as 'pass size|source', and any other
        /// action as 'skip source'.
        /// </summary>
        public enum EAction { Add, Skip, Pass };

        public HookPolicy(EAction action, string sourceFilename, string targetFilename, long size)
        {
            _action = action;
            _sourceFilename = sourceFilename;
            _targetFilename = targetFilename;
            _size = size;
        }

        public EAction Action
        {
            get
            {
                return _action;
            }
        }

        public string SourceFilename
        {
            get
            {
                return _sourceFilename;
            }
        }

        public string TargetFilename
        {
            get
            {
                return _targetFilename;
            }
        }

        public long Size
        {
            get
            {
                return _size;
            }
        }

        private EAction _action;
        private string _sourceFilename;
        private string _targetFilename;
        private long _size;
    }
}

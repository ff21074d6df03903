using System;

namespace AgentProvider
{
    /// <summary>
    /// Progress report that subscribers can cancel; Cancel starts false.
    /// </summary>
    public class CopyEventArgs : System.ComponentModel.CancelEventArgs
    {
        public readonly int		Progress;
        public readonly bool	IsCancelable;
        public readonly long	Size;

        public CopyEventArgs(int progress, long size, bool isCancelable)
            : base(false)
        {
            Progress = progress;
            IsCancelable = isCancelable;
            Size = size;
        } 
    }
}

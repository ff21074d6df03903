/*
 * Contract for a progress display: percent, status, error, caption and timing texts are pushed in,
 * and a user's cancel comes back through OnCancel.
 */
using System;

namespace SyraVo
{
    public enum ProgressControlMode
    {
        Cancel,
        Close
    };

    public interface IOperationProgressView
    {
        void SetProgress(Int32 percent);
        void Complete();
        void SetStatus(String statusText);
        void SetError(String errorText);
        void SetCaption(String captionText);
        void SetButtonControlMode(ProgressControlMode mode);
        void EnableControlButton(Boolean isEnable);
        /// <summary>
        /// Elapsed time, speed, remaining time and counts arrive as ready-made strings, so
        /// formatting stays with the caller.
        /// </summary>
        void SetElapsedTime(String elapsedTime);
        void SetTransferSpeed(String transferSpeed);
        void SetRemainingTime(String remainingTime);
        void SetRestoreSizeRatio(String restoreSizeRatio);
        void SetFilesRemaining(String filesRemaining);

        event CancelHandler OnCancel;
    }
}

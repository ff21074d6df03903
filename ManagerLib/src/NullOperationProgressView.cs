namespace SyraVo
{
    public delegate void CancelHandler();

    /// <summary>
    /// A progress view that ignores all updates and never asks to cancel, for callers that show
    /// no progress; use the shared Instance.
    /// </summary>
    public class NullOperationProgressView : IOperationProgressView
    {
        private NullOperationProgressView()
        {
        }
        public void SetProgress(int percent) { }
        public void Complete() { }
        public void SetStatus(string statusText) { }
        public void SetError(string errorText) { }
        public void SetCaption(string captionText) { }
        public void SetButtonControlMode(ProgressControlMode mode) { }
        public void EnableControlButton(bool isEnable) { }
        public void SetElapsedTime(string elapsedTime) { }
        public void SetTransferSpeed(string transferSpeed) { }
        public void SetRemainingTime(string remainingTime) { }
        public void SetRestoreSizeRatio(string restoreSizeRatio) { }
        public void SetFilesRemaining(string filesRemaining) { }
        public event CancelHandler OnCancel;
        public static NullOperationProgressView Instance = new NullOperationProgressView();
    }
}

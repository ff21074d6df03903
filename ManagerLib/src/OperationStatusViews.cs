/*
 * Provides two status views: a single shared view that ignores every call, and a wrapper that
 * passes each call to the view it was given.
 */
using System.Windows.Forms;

// This mini-framework provides a simple way to get status updates from a running operation.
namespace SyraVo
{
    public class NullOperationStatusView : IOperationStatusView
    {
        /// <summary>
        /// The private constructor leaves Instance as the only object of this type that the shown
        /// code creates.
        /// </summary>
        private NullOperationStatusView()
        {
        }
        public void SetCaption( string caption) { }
        public void SetStatus( string status) { }
        public void EnableCloseButton( bool enable) { }
        public static NullOperationStatusView Instance = new NullOperationStatusView();
    }

    public class OperationStatusViewWrapper : IOperationStatusView
    {
        private IOperationStatusView operationStatusView;

        /// <summary>
        /// osw is stored without a null check, so a null view fails only when one of the methods is
        /// first called.
        /// </summary>
        public OperationStatusViewWrapper(IOperationStatusView osw)
        {
            this.operationStatusView = osw;
        }

        public void SetCaption(string caption)
        {
            operationStatusView.SetCaption(caption);
        }

        public void SetStatus(string status)
        {
            operationStatusView.SetStatus(status);
        }

        public void EnableCloseButton(bool enable)
        {
            operationStatusView.EnableCloseButton(enable);
        }
    }
}

/*
 * Declares the contract for an operation that runs through Do, stops through Cancel, reports its
 * source items and target folder, and raises events typed by the delegates declared below.
 */
using System.Collections.Generic;

namespace SyraVo
{
    /// <summary>
    /// Long-running copy-style operation the view can start, cancel and observe.
    /// </summary>
    public interface IOperation
    {
        // Methods
        void Do();
        void Cancel();

        // Informational methods
        COperationInfo GetInfo();
        List<IFileSystemItem> GetSource();
        IFolderItem GetTarget();

        // Events
        event CompleteHandler     CompleteEvent;
        event ProgressHandler     ProgressEvent;
        event ConfirmationHandler ConfirmationEvent;
        event CheckParentHandler  CheckParentEvent;
    }

    public delegate void ProgressHandler(CProgressInfo info);
    public delegate void CompleteHandler(CCompleteInfo info);
    /// <summary>
    /// Unlike the progress and completion handlers, this handler returns a value, so the
    /// subscriber's replace choice goes back to whatever raises the event.
    /// </summary>
    public delegate EConfirmFileReplace ConfirmationHandler(CConfirmationInfo info);
    public delegate string CheckParentHandler(CCheckParentInfo info);
}

/*
 * Runs restore, replica-start and replica-stop operations on thread-pool threads and reports when
 * each finishes. Each request takes the next ID under the instance lock, stores a RestoreItem in
 * _items, queues a worker and signals _changedEvent. One controlling thread waits on every item's
 * ChangedStateEvent plus _changedEvent. When a worker calls CompleteAction or SetError, that
 * thread fires the item's completion event and updates its views, then disposes and removes the
 * item. If the controlling thread dies, later requests throw; Dispose ends its loop.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using IxreRex;
using AgentProvider;
using CommonTools;
using DBManager;
using ManagerLib;

namespace SyraVo
{
    public class RestoreFactory : IDisposable
    {
        public delegate void OnCompleteDelegate(object sender, ActionCompleteEventArgs ev);

        /// <summary>
        /// Stored in RestoreItem.Action and turned into text in error messages, e.g. "Restore VM
        /// failed: ...".
        /// </summary>
        public enum RestoreAction
        {
            Restore,
            Run,
            Stop,
            Mount
        };

        public class ActionCompleteEventArgs : EventArgs
        {
            public readonly RestoreItem Item;

            public ActionCompleteEventArgs(RestoreItem item)
            {
                Item = item;
            }
        }

        public class CancelException : Exception
        {
            public CancelException()
            {

            }
        }

        /// <summary>
        /// State of one operation, shared by the worker thread that runs it, the controlling thread
        /// that reports it and the views that cancel it.
        /// </summary>
        public class RestoreItem : IDisposable
        {
            public readonly int ID;
            public readonly RestoreAction Action;
            public readonly Guid ObjectID;
            public readonly Guid BackupID;

            /// <summary>
            /// Private copy of the extra arguments. For Restore they are, in order: VM name, target
            /// host, storage ref, resource pool ref, power-up flag, files and path, so Options[0]
            /// is the VM name. Run and Stop pass an empty array.
            /// </summary>
            public readonly object[] Options;

            /// <summary>
            /// An empty string means no error, which HasError relies on.
            /// </summary>
            string _error = string.Empty;

            /// <summary>
            /// Manual-reset, so once cancel is requested it stays signalled.
            /// </summary>
            ManualResetEvent _cancelEvent;

            /// <summary>
            /// Set by the worker when it finishes; the controlling thread waits on it.
            /// </summary>
            internal ManualResetEvent ChangedStateEvent;
            /// <summary>
            /// These defaults are replaced in the constructor, so the views passed in must not be
            /// null: a null progress view fails when the constructor subscribes to its OnCancel,
            /// and a null status view fails in FireEvent.
            /// </summary>
            private IOperationProgressView _operationProgress = NullOperationProgressView.Instance;
            private IOperationStatusView _operationStatusView = NullOperationStatusView.Instance;

            public bool IsCanceled
            {
                // Tests the cancel flag without blocking. It only works before Dispose, which
                // closes the event and sets it to null.
                get { return _cancelEvent.WaitOne(0, false); }
            }

            /// <summary>
            /// Read only by FireEvent, and only when there is no error, to choose between the
            /// canceled and the completed message.
            /// </summary>
            public bool WasCanceled
            { 
                get { return _wasCanceled; }
                set { _wasCanceled = value; }
            }
            private bool _wasCanceled = false;

            public string ErrorMessage { get { return _error; } }
            public bool HasError { get { return !string.IsNullOrEmpty(_error); } }

            private OnCompleteDelegate OnCompleteEvent_;
            /// <summary>
            /// Synchronized accessors lock the item itself, so concurrent subscribers do not lose
            /// each other's updates.
            /// </summary>
            public event OnCompleteDelegate OnCompleteEvent
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    OnCompleteEvent_ += value;
                }

                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    OnCompleteEvent_ -= value;
                }
            }

            public IOperationProgressView OperationProgress
            {
                get { return _operationProgress; }
            }

            public IOperationStatusView OperationStatusView
            {
                get { return _operationStatusView; }
            }

            /// <summary>
            /// Subscribes to the progress view's cancel request; Dispose removes that subscription
            /// again.
            /// </summary>
            public RestoreItem(int id, 
                RestoreAction act, 
                Guid objID,
                Guid backupID,
                IOperationProgressView operationProgress,
                IOperationStatusView operationStatusView,
                params object[] options)
            {
                ID = id;
                Action = act;
                ObjectID = objID;
                BackupID = backupID;

                // A null array passed explicitly leaves Options null instead of empty.
                if (options == null)
                {
                    Options = null;
                }
                else
                {
                    Options = new object[options.Length];
                    options.CopyTo(Options, 0);
                }

                _error = string.Empty;
                ChangedStateEvent = new ManualResetEvent(false);
                _cancelEvent = new ManualResetEvent(false);

                _operationProgress = operationProgress;
                _operationProgress.OnCancel += OperationProgress_OnCancel;

                _operationStatusView = operationStatusView;
            }

            /// <summary>
            /// Runs on the controlling thread. It notifies subscribers first, then updates the
            /// views. With an error, both views show the message; with no error, the status is
            /// "Restore operation was canceled" or "Restore completed", and progress goes to 100.
            /// In every case the control button is enabled and becomes Close.
            /// </summary>
            internal void FireEvent()
            {
                if (OnCompleteEvent_ != null)
                {
                    OnCompleteEvent_(this, new ActionCompleteEventArgs(this));
                }

                _operationStatusView.EnableCloseButton(true);
                _operationStatusView.SetStatus(HasError ? ErrorMessage : "Completed");

                if (!HasError)
                {
                    _operationProgress.SetStatus(WasCanceled
                        ? "Restore operation was canceled"
                        : "Restore completed");

                    _operationProgress.SetProgress(100);
                }
                else
                {
                    _operationProgress.SetError(string.Format("Restore error: {0}", ErrorMessage));
                }

                _operationProgress.EnableControlButton(true);
                _operationProgress.SetButtonControlMode(ProgressControlMode.Close);
            }

            /// <summary>
            /// Only signals the cancel flag and shows "Canceling..." with the button disabled, so
            /// cancel cannot be pressed twice. The item stays in the list until its worker calls
            /// CompleteAction or SetError.
            /// </summary>
            public void OperationProgress_OnCancel()
            {
                _cancelEvent.Set();
                _operationProgress.SetStatus("Canceling...");
                _operationProgress.EnableControlButton(false);
            }

            /// <summary>
            /// The message is stored before the event is set, so the controlling thread sees it
            /// when it calls FireEvent.
            /// </summary>
            internal void SetError(string msg)
            {
                _error = msg;
                ChangedStateEvent.Set();
            }

            /// <summary>
            /// Signals success; the controlling thread then reports the item and removes it.
            /// </summary>
            internal void CompleteAction()
            {
                ChangedStateEvent.Set();
            }

            /// <summary>
            /// Called by the controlling thread after FireEvent. After this, IsCanceled and
            /// OperationProgress_OnCancel would dereference closed, nulled events.
            /// </summary>
            public void Dispose()
            {
                ChangedStateEvent.Close();
                ChangedStateEvent = null;

                _cancelEvent.Close();
                _cancelEvent = null;

                _operationProgress.OnCancel -= OperationProgress_OnCancel;
            }
        };

        /// <summary>
        /// Incremented under the lock before each insertion, so the first item gets ID 1 and IDs
        /// are never reused.
        /// </summary>
        private int _currentID;
        /// <summary>
        /// Pending operations by ID. Writers and the controlling thread lock on this factory.
        /// </summary>
        private Dictionary<int, RestoreItem> _items;

        /// <summary>
        /// Auto-reset signal that wakes the controlling thread so it rebuilds its wait list after
        /// an item is added or Dispose is called.
        /// </summary>
        private AutoResetEvent _changedEvent;
        /// <summary>
        /// Set by Dispose; the controlling loop checks it on each pass.
        /// </summary>
        private ManualResetEvent _closingEvent;
        /// <summary>
        /// Set once if the controlling thread crashes, and never reset.
        /// </summary>
        private ManualResetEvent _controllerFailedEvent;
        
        private CDBManager _dbManager;

        public RestoreFactory(CDBManager dbManager)
        {
            _dbManager = dbManager;
            _currentID = 0;
            _items = new Dictionary<int, RestoreItem>();
            _changedEvent = new AutoResetEvent(false);
            _closingEvent = new ManualResetEvent(false);
            _controllerFailedEvent = new ManualResetEvent(false);

            // start controlling thread
            ThreadPool.QueueUserWorkItem(ControllingThread, this);
        }

        /// <summary>
        /// Receives this factory as state. On each pass it snapshots the items under the lock and
        /// waits outside the lock.
        /// </summary>
        private void ControllingThread(object state)
        {
            RestoreFactory cur = null;
            try
            {
                cur = state as RestoreFactory;

                // Polled without blocking; the loop exits once Dispose has set it and woken the
                // wait.
                while (!cur._closingEvent.WaitOne(0, false))
                {
                    List<WaitHandle> handles = new List<WaitHandle>();
                    Dictionary<int, int> map = new Dictionary<int, int>();

                    // WaitAny returns an index into the array, so map records which item ID each
                    // index belongs to. For example, items 3 and 5 give handles [3, 5, changed];
                    // index 1 means item 5, and index 2 only means the list changed.
                    lock (cur)
                    {
                        // prepering array of waiting
                        int index = 0;
                        foreach (RestoreItem item in cur._items.Values)
                        {
                            map.Add(index, item.ID);
                            handles.Add(item.ChangedStateEvent);
                            ++index;
                        }
                    }

                    // add the list-changed event last
                    handles.Add(cur._changedEvent);

                    // wait nearest event
                    int completedEventID = WaitHandle.WaitAny(handles.ToArray());

                    //
                    // one of restoration completed
                    if (completedEventID != handles.Count - 1)
                    {
                        // The item is looked up under the lock and fired outside it. This is only
                        // valid because this thread is the only one that removes items.
                        int completedItemId = map[completedEventID];

                        RestoreItem completedItem;
                        lock (cur)
                        {
                            // Fetched under the lock because request threads add to the dictionary
                            // concurrently.
                            completedItem = cur._items[completedItemId];
                        }
                        // Fired outside the lock, so subscriber callbacks and view updates do not
                        // block new requests that need the lock.
                        completedItem.FireEvent();

                        lock (cur)
                        {
                            // remove this item from list
                            cur._items[completedItemId].Dispose();
                            // Removal is required because ChangedStateEvent is manual-reset and
                            // stays set; a kept item would end the next wait immediately and be
                            // fired again.
                            cur._items.Remove(completedItemId);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the loop. The failure is logged and the failed flag is set,
                // so CheckIsUnderControll rejects further requests.
                CCatcher.Write(new CommonException(ex, "Controlling thread failed"));
                if (cur != null)
                {
                    cur._controllerFailedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Iterates under the lock that guards _items, so the controlling thread cannot remove
        /// entries meanwhile.
        /// </summary>
        public void CancelAll()
        {
            // Only requests cancellation; items leave the list later, when their workers signal
            // completion.
            lock (this)
            {
                foreach (RestoreItem it in _items.Values)
                {
                    it.OperationProgress_OnCancel();
                }
            }
        }

        /// <summary>
        /// Reads without the lock. It throws KeyNotFoundException once the item has completed and
        /// been removed.
        /// </summary>
        public RestoreItem RestoringItem(int id)
        {
            return _items[id];
        }

        /// <summary>
        /// Counts pending items under the lock; completed items are removed by the controlling
        /// thread, so the count falls as operations finish.
        /// </summary>
        public int RestoringCount
        {
            get  
            {
                int value;
                lock (this)
                {
                    value = _items.Count;
                }
                return value;
            }
        }

        /// <summary>
        /// Non-blocking check. After the controlling thread has failed, every later request throws
        /// here before anything is added.
        /// </summary>
        private void CheckIsUnderControll()
        {
            if (_controllerFailedEvent.WaitOne(0, false))
            {
                throw new CommonException("Restore cannot be performed! Please restart the application");
            }
        }

        /// <summary>
        /// Picks the worker by filesToRestore: a null or empty array restores the whole VM,
        /// otherwise only the given files are restored. The returned item is live until the
        /// controlling thread removes it.
        /// </summary>
        public RestoreItem RestoreVm(Guid backupID, 
            Guid objectID,
            string VMName,
            Guid targetHost,
            string storageRef,
            string resourcePoolRef,
            bool powerUp, 
            IOperationProgressView operationProgressView,
            BackupSummary.FilesRow[] filesToRestore,
            string restorePath)
        {
            CheckIsUnderControll();

            RestoreItem item = null;

            lock (this)
            {
                _currentID++;
                _items.Add(_currentID, 
                    new RestoreItem(
                        _currentID, 
                        RestoreAction.Restore, 
                        objectID, 
                        backupID,
                        operationProgressView,
                        NullOperationStatusView.Instance,
                        VMName,
                        targetHost,
                        storageRef,
                        resourcePoolRef,
                        powerUp,
                        filesToRestore,
                        restorePath));

                // The worker is queued while the item is already in the dictionary. A worker that
                // finishes very quickly leaves the manual-reset event set, and the next rebuild
                // picks it up.
                item = _items[_currentID];
                if (filesToRestore == null || filesToRestore.Length == 0)
                    ThreadPool.QueueUserWorkItem(RestoreVmThread, item);
                else
                    ThreadPool.QueueUserWorkItem(RestoreVmFilesThread, item);
            }

            // Signalled after the lock is released, so the controlling thread can take the lock
            // and include the new item.
            _changedEvent.Set();

            return item;
        }

        /// <summary>
        /// Starts a replica with a no-op progress view and the caller's status view; Options is the
        /// empty array passed here.
        /// </summary>
        public RestoreItem RunMirrorVM(Guid backupID, Guid objID, IOperationStatusView operationStatuseView)
        {
            CheckIsUnderControll();

            RestoreItem item;

            lock (this)
            {
                _currentID++;
                _items.Add(_currentID, 
                    new RestoreItem(
                        _currentID, 
                        RestoreAction.Run, 
                        objID, 
                        backupID,
                        NullOperationProgressView.Instance,
                        operationStatuseView,
                        new object[0]));

                item = _items[_currentID];
                ThreadPool.QueueUserWorkItem(ReplicaRunThread, item);
            }

            _changedEvent.Set();

            return item;
        }

        /// <summary>
        /// Stops a replica the same way RunMirrorVM starts one, using the Stop action and the stop
        /// worker.
        /// </summary>
        public RestoreItem StopMirrorVM(Guid backupID, Guid objID, IOperationStatusView operationStatuseView)
        {
            CheckIsUnderControll();

            RestoreItem item = null;

            lock (this)
            {
                _currentID++;
                _items.Add(_currentID, 
                    new RestoreItem(
                        _currentID, 
                        RestoreAction.Stop, 
                        objID, 
                        backupID,
                        NullOperationProgressView.Instance,
                        operationStatuseView,
                        new object[0]));

                item = _items[_currentID];
                ThreadPool.QueueUserWorkItem(ReplicaStopThread, item);
            }

            _changedEvent.Set();

            return item;
        }

        // restore thread
        private void RestoreVmThread(object o)
        {
            RestoreItem restoreInfo = (RestoreItem)o;

            try
            {
                RestoreFullVM restoreFullVm = new RestoreFullVM();
                restoreFullVm.Do(_dbManager, restoreInfo);
                restoreInfo.CompleteAction();
            }
            catch (OperationCanceledException)
            {
                // WasCanceled is not set here, so FireEvent reports this text as an error and not
                // as the canceled status.
                restoreInfo.SetError("Operation was canceled by user");
            }
            catch (Exception ex)
            {
                // For example, this gives "Restore VM failed: <message>". The error is recorded
                // before the exception is shown.
                restoreInfo.SetError(string.Format("{0} VM failed: {1}", restoreInfo.Action.ToString(), ex.Message));
                // Options[0] is the VM name supplied by RestoreVm.
                CCatcher.Show(new CommonException(ex, "Failed to restore item \"{0}\"", (string)restoreInfo.Options[0]));
            }
        }

        /// <summary>
        /// Same signalling pattern as RestoreVmThread, but restores only the selected files.
        /// </summary>
        private void RestoreVmFilesThread(object o)
        {
            RestoreItem restoreInfo = (RestoreItem)o;

            try
            {
                RestoreVMFilesOnly restoreVMFilesOnly = new RestoreVMFilesOnly();
                restoreVMFilesOnly.Do(_dbManager, restoreInfo);
                restoreInfo.CompleteAction();
            }
            catch (OperationCanceledException)
            {
                restoreInfo.SetError("Operation was canceled by user");
            }
            catch (Exception ex)
            {
                restoreInfo.SetError(string.Format("{0} VM failed: {1}", restoreInfo.Action.ToString(), ex.Message));
                CCatcher.Show(new CommonException(ex, "Failed to restore item \"{0}\"", (string)restoreInfo.Options[0]));
            }
        }

        /// <summary>
        /// Has no separate cancel branch, so any failure produces "Run VM failed: &lt;message&gt;".
        /// </summary>
        private void ReplicaRunThread(object o)
        {
            RestoreItem restoreInfo = (RestoreItem)o;

            try
            {
                new CReplicaStart(_dbManager).Run(restoreInfo.BackupID, restoreInfo.ObjectID, restoreInfo.OperationStatusView);

                restoreInfo.CompleteAction();
            }
            catch (Exception ex)
            {
                restoreInfo.SetError(string.Format("{0} VM failed: {1}", restoreInfo.Action.ToString(), ex.Message));
                CCatcher.Show(new CommonException(ex, "Failed to run replica item \"{0}\"", restoreInfo.BackupID));
            }
        }

        /// <summary>
        /// On failure this records "Stop VM failed: &lt;message&gt;" and shows the exception
        /// without wrapping it.
        /// </summary>
        private void ReplicaStopThread(object o)
        {
            RestoreItem restoreInfo = (RestoreItem)o;

            try
            {
                new CReplicaStop(_dbManager).Run(restoreInfo.BackupID, restoreInfo.ObjectID, restoreInfo.OperationStatusView);

                restoreInfo.CompleteAction();
            }
            catch (Exception ex)
            {
                restoreInfo.SetError(string.Format("{0} VM failed: {1}", restoreInfo.Action.ToString(), ex.Message));
                CCatcher.Show(ex);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Sets the closing flag before waking the controller. In the reverse order, the controller
        /// could wake, find the flag still clear and wait again with nothing left to wake it.
        /// </summary>
        public void Dispose()
        {
            _closingEvent.Set();
            _changedEvent.Set();
        }
        #endregion
    }
}

/*
 * Wraps a server-side task reference and blocks until the task ends, polling its progress, state
 * and cancelable flag through the owning service at a fixed interval. While the task is queued or
 * running, each poll raises ProgressChanged, and a handler that returns true cancels the task if
 * the server marks it cancelable. After the loop, the same filter is widened to fetch the whole
 * info object, which is returned.
 */
using System;

namespace IxreRex
{
    public class CSoapTask
    {
        /// <summary>
        /// Handlers return true to request cancellation; with several subscribers, only the last
        /// handler's return value counts.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        private VimApi.ManagedObjectReference _task;
        private CSoapService _service;

        /// <summary>
        /// Last state read by polling; it stays on the object after the wait returns.
        /// </summary>
        VimApi.TaskInfoState _state;

        internal CSoapTask(VimApi.ManagedObjectReference task, CSoapService service)
        {
            this._service = service;
            this._task = task;
        }

        public VimApi.TaskInfo WaitForTaskComplete()
        {
            // Polls once per second.
            return WaitForTaskComplete(1000);
        }
        public VimApi.TaskInfo WaitForTaskComplete(int millisecondsInterval)
        {
            VimApi.PropertySpec pSpec = new VimApi.PropertySpec();
            pSpec.all = false;
            pSpec.type = "Task";
            // Each poll asks for only these three properties.
            pSpec.pathSet = new string[] { "info.progress", "info.state", "info.cancelable" };

            VimApi.ObjectSpec oSpec = new VimApi.ObjectSpec();
            oSpec.obj = _task;

            VimApi.PropertyFilterSpec[] fSpecs = new VimApi.PropertyFilterSpec[1];
            fSpecs[0] = new VimApi.PropertyFilterSpec();
            fSpecs[0].objectSet = new VimApi.ObjectSpec[] { oSpec };
            fSpecs[0].propSet = new VimApi.PropertySpec[] { pSpec };


            while (true)
            {
                VimApi.ObjectContent ocun = _service.RetrieveProperties(fSpecs)[0];

                // Reset on each poll, so a property missing from the response reads as progress 0
                // and not cancelable.
                int taskProgress = 0;
                bool cancelable = false;

                foreach (VimApi.DynamicProperty dp in ocun.propSet)
                {
                    if (dp.name == "info.progress") taskProgress = (int)(dp.val);
                    if (dp.name == "info.state") _state = (VimApi.TaskInfoState)(dp.val);
                    if (dp.name == "info.cancelable") cancelable = (bool)dp.val;
                }

                // Terminal states end polling without calling the handler.
                if (_state == VimApi.TaskInfoState.success || _state == VimApi.TaskInfoState.error)
                    break;

                if ((_state == VimApi.TaskInfoState.queued || _state == VimApi.TaskInfoState.running))
                {
                    if (ProgressChanged != null)
                    {
                        bool cancel = ProgressChanged(this, new ProgressChangedEventArgs(taskProgress, _state));
                        // A cancel request on a task that isn't cancelable is ignored, and polling
                        // continues.
                        if (cancel && cancelable)
                        {
                            _service.CancelTask(_task);
                            break;
                        }
                    }
                }

                System.Threading.Thread.Sleep(millisecondsInterval);
            }

            // pSpec is the object held inside fSpecs, so changing it here alters the filter reused
            // below.
            pSpec.all = true;
            pSpec.pathSet = new string[] { "info" };

            VimApi.ObjectContent ocun2 = _service.RetrieveProperties(fSpecs)[0];
            // Only one path is requested, so the first property holds the whole TaskInfo.
            return (VimApi.TaskInfo)(ocun2.propSet[0].val);
        }



        public delegate bool ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);

        /// <summary>
        /// Snapshot of one poll, passed to ProgressChanged handlers.
        /// </summary>
        public class ProgressChangedEventArgs : EventArgs
        {
            public readonly VimApi.TaskInfoState taskState;
            public readonly int taskProgress;

            public ProgressChangedEventArgs(int tp, VimApi.TaskInfoState ts)
            {
                this.taskState = ts;
                this.taskProgress = tp;
            }
        }
    }
}

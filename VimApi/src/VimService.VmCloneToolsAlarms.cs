/*
 * Wraps remote operations that move, copy, convert and unregister virtual machines, manage their
 * guest tools and display, and change alarms as SOAP calls on the shared client class. Most
 * operations have up to four entry points that all feed into the base protocol: a blocking call
 * through Invoke, a Begin/End pair through BeginInvoke and EndInvoke, and an event-style call
 * through InvokeAsync. In every form, the arguments are packed into an object array in declaration
 * order and sent under the operation's name string. Any reply value comes back as element 0 of the
 * result array and is cast to the declared type. The event-style form creates one completion
 * callback per operation on first use and stores it in a field. When the call finishes, that
 * callback passes the outcome to a per-operation member, but only if that member is set.
 */
namespace VimApi {
    public partial class VimService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts the migration request without blocking and returns the IAsyncResult that
        /// EndMigrateVM_Task needs to collect the outcome. If callback is given, it runs when the
        /// reply arrives, and asyncState comes back as the result's AsyncState. The base protocol
        /// looks up the SOAP method by the name string and maps the array by position, so the order
        /// here must match that method's parameter order.
        /// </summary>
        public System.IAsyncResult BeginMigrateVM_Task(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host, VirtualMachineMovePriority priority, VirtualMachinePowerState state, bool stateSpecified, System.AsyncCallback callback, object asyncState) {
            // stateSpecified sits directly after state, so the two travel as a neighbouring pair.
            // Inserting an argument between them would shift every later position and mismatch the
            // SOAP method's parameter list.
            return this.BeginInvoke("MigrateVM_Task", new object[] {
                        _this,
                        pool,
                        host,
                        priority,
                        state,
                        stateSpecified}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the call begun by BeginMigrateVM_Task completes. EndInvoke rethrows any
        /// failure from that call, so the cast is reached only when a reply was received.
        /// </summary>
        public ManagedObjectReference EndMigrateVM_Task(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The reply value is the single returnval element, so it is always at index 0 of the
            // results array.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so the completion args report null as UserState and the
        /// caller cannot tell this call apart from other calls made the same way.
        /// </summary>
        public void MigrateVM_TaskAsync(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host, VirtualMachineMovePriority priority, VirtualMachinePowerState state, bool stateSpecified) {
            this.MigrateVM_TaskAsync(_this, pool, host, priority, state, stateSpecified, null);
        }
        
        /// <summary>
        /// Returns at once; the outcome arrives later through OnMigrateVM_TaskOperationCompleted.
        /// The userState is handed back unchanged as the completion args' UserState. It is also the
        /// token the base class's CancelAsync takes to cancel this particular call.
        /// </summary>
        public void MigrateVM_TaskAsync(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host, VirtualMachineMovePriority priority, VirtualMachinePowerState state, bool stateSpecified, object userState) {
            // The SendOrPostCallback is built only on the first event-style migration call and
            // then reused from the field. Every later call shares one delegate instead of
            // allocating a new one.
            if ((this.MigrateVM_TaskOperationCompleted == null)) {
                this.MigrateVM_TaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMigrateVM_TaskOperationCompleted);
            }
            // InvokeAsync captures the caller's synchronization context through the async
            // operation manager. The completion callback is posted back to that context, for
            // example the UI thread of a forms application.
            this.InvokeAsync("MigrateVM_Task", new object[] {
                        _this,
                        pool,
                        host,
                        priority,
                        state,
                        stateSpecified}, this.MigrateVM_TaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the InvokeCompletedEventArgs that the base protocol posts when the event-style
        /// migration call ends, whether it succeeded, failed or was cancelled.
        /// </summary>
        private void OnMigrateVM_TaskOperationCompleted(object arg) {
            // When ec is null, nothing else handles the outcome. Any error from the call is then
            // never seen by the caller.
            if ((this.ec != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Re-wraps the raw Results array together with the error, the cancel flag and the
                // userState in the operation's own completed-args type. Results is passed even
                // when Error is set, so the receiver must check Error before reading a result.
                this.ec(this, new MigrateVM_TaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal wrapped binding. The empty action string sends an empty SOAPAction
        /// header, and parameters travel inside one element named after the method in the urn:vim2
        /// namespace. The return attribute names the reply element returnval; deserialization looks
        /// for exactly that element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference RelocateVM_Task(ManagedObjectReference _this, VirtualMachineRelocateSpec spec) {
            // Blocks until the server answers. A SOAP fault surfaces as a SoapException thrown out
            // of Invoke, so the cast below runs only on a normal reply.
            object[] results = this.Invoke("RelocateVM_Task", new object[] {
                        _this,
                        spec});
            // results[0] is the deserialized returnval element. If the reply carried no such
            // element, this cast yields null rather than throwing.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Sends the same two-element array as RelocateVM_Task, _this then spec, without blocking.
        /// The returned IAsyncResult must be handed to EndRelocateVM_Task.
        /// </summary>
        public System.IAsyncResult BeginRelocateVM_Task(ManagedObjectReference _this, VirtualMachineRelocateSpec spec, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RelocateVM_Task", new object[] {
                        _this,
                        spec}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits if the call has not finished yet, and surfaces any failure from the call before
        /// the reply is cast.
        /// </summary>
        public ManagedObjectReference EndRelocateVM_Task(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so the completion cannot be singled out by a token.
        /// </summary>
        public void RelocateVM_TaskAsync(ManagedObjectReference _this, VirtualMachineRelocateSpec spec) {
            this.RelocateVM_TaskAsync(_this, spec, null);
        }
        
        /// <summary>
        /// The relocate request is delivered through OnRelocateVM_TaskOperationCompleted on the
        /// captured context rather than being returned here.
        /// </summary>
        public void RelocateVM_TaskAsync(ManagedObjectReference _this, VirtualMachineRelocateSpec spec, object userState) {
            // Creates and caches the relocate completion delegate on the first event-style call
            // only.
            if ((this.RelocateVM_TaskOperationCompleted == null)) {
                this.RelocateVM_TaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRelocateVM_TaskOperationCompleted);
            }
            this.InvokeAsync("RelocateVM_Task", new object[] {
                        _this,
                        spec}, this.RelocateVM_TaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion path for the event-style relocate call. It mirrors the migration handler but
        /// reports through ed.
        /// </summary>
        private void OnRelocateVM_TaskOperationCompleted(object arg) {
            // A null ed means the relocate outcome, including an error, is not reported anywhere.
            if ((this.ed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is copied along even for a failed call, so a receiver has to test Error
                // first.
                this.ed(this, new RelocateVM_TaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same document/literal wrapped mapping as the other operations, with returnval naming the
        /// reply element that holds the returned reference.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference CloneVM_Task(ManagedObjectReference _this, ManagedObjectReference folder, string name, VirtualMachineCloneSpec spec) {
            // Packs the arguments in declared order. For example, CloneVM_Task(src, f, "copy", s)
            // sends {src, f, "copy", s}, so name must stay third and spec fourth in every form of
            // this call.
            object[] results = this.Invoke("CloneVM_Task", new object[] {
                        _this,
                        folder,
                        name,
                        spec});
            // A fault has already thrown from Invoke by this point; otherwise index 0 holds the
            // reply reference.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form of CloneVM_Task. It builds the same four-element array, so reordering
        /// parameters here but not in the blocking form would send mismatched values.
        /// </summary>
        public System.IAsyncResult BeginCloneVM_Task(ManagedObjectReference _this, ManagedObjectReference folder, string name, VirtualMachineCloneSpec spec, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloneVM_Task", new object[] {
                        _this,
                        folder,
                        name,
                        spec}, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the clone reply started by BeginCloneVM_Task; a failed call throws here instead
        /// of returning.
        /// </summary>
        public ManagedObjectReference EndCloneVM_Task(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState to the overload that registers the completion callback.
        /// </summary>
        public void CloneVM_TaskAsync(ManagedObjectReference _this, ManagedObjectReference folder, string name, VirtualMachineCloneSpec spec) {
            this.CloneVM_TaskAsync(_this, folder, name, spec, null);
        }
        
        /// <summary>
        /// Starts the clone without blocking; the outcome comes back through
        /// OnCloneVM_TaskOperationCompleted on the captured context.
        /// </summary>
        public void CloneVM_TaskAsync(ManagedObjectReference _this, ManagedObjectReference folder, string name, VirtualMachineCloneSpec spec, object userState) {
            // The clone completion delegate is built once and then reused from the field.
            if ((this.CloneVM_TaskOperationCompleted == null)) {
                this.CloneVM_TaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloneVM_TaskOperationCompleted);
            }
            this.InvokeAsync("CloneVM_Task", new object[] {
                        _this,
                        folder,
                        name,
                        spec}, this.CloneVM_TaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the finished clone call's InvokeCompletedEventArgs from the base protocol.
        /// </summary>
        private void OnCloneVM_TaskOperationCompleted(object arg) {
            // If ee is null, the clone outcome is discarded.
            if ((this.ee != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Carries Results into the clone-specific args alongside Error, Cancelled and
                // UserState.
                this.ee(this, new CloneVM_TaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// No return attribute is present because this operation has no reply value to map.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MarkAsTemplate(ManagedObjectReference _this) {
            // The result array from Invoke is ignored. A fault still throws, so returning normally
            // means the server accepted the request.
            this.Invoke("MarkAsTemplate", new object[] {
                        _this});
        }
        
        /// <summary>
        /// Begin form for the template conversion; it carries only the target reference.
        /// </summary>
        public System.IAsyncResult BeginMarkAsTemplate(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MarkAsTemplate", new object[] {
                        _this}, callback, asyncState);
        }
        
        /// <summary>
        /// Used only to wait for completion and surface any failure, since the operation yields no
        /// value.
        /// </summary>
        public void EndMarkAsTemplate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Forwards with null userState to the overload below.
        /// </summary>
        public void MarkAsTemplateAsync(ManagedObjectReference _this) {
            this.MarkAsTemplateAsync(_this, null);
        }
        
        /// <summary>
        /// The template conversion completes later through OnMarkAsTemplateOperationCompleted.
        /// </summary>
        public void MarkAsTemplateAsync(ManagedObjectReference _this, object userState) {
            if ((this.MarkAsTemplateOperationCompleted == null)) {
                this.MarkAsTemplateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMarkAsTemplateOperationCompleted);
            }
            this.InvokeAsync("MarkAsTemplate", new object[] {
                        _this}, this.MarkAsTemplateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style template conversion.
        /// </summary>
        private void OnMarkAsTemplateOperationCompleted(object arg) {
            // With ef unset, the completion is silently dropped.
            if ((this.ef != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Because the operation returns nothing, plain AsyncCompletedEventArgs is used. It
                // carries only the error, the cancel flag and the userState; invokeArgs.Results is
                // not passed on.
                this.ef(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation taking three references. pool and host share the ManagedObjectReference
        /// type, so the compiler cannot catch them being passed in swapped order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MarkAsVirtualMachine(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host) {
            // Sends {_this, pool, host} in that order; the reply carries no value, so the result
            // array is not kept.
            this.Invoke("MarkAsVirtualMachine", new object[] {
                        _this,
                        pool,
                        host});
        }
        
        /// <summary>
        /// Same three-element array as the blocking form, followed by the APM callback and state.
        /// </summary>
        public System.IAsyncResult BeginMarkAsVirtualMachine(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MarkAsVirtualMachine", new object[] {
                        _this,
                        pool,
                        host}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the call and rethrows its failure; there is no value to return.
        /// </summary>
        public void EndMarkAsVirtualMachine(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void MarkAsVirtualMachineAsync(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host) {
            this.MarkAsVirtualMachineAsync(_this, pool, host, null);
        }
        
        /// <summary>
        /// Starts the conversion without blocking and reports through
        /// OnMarkAsVirtualMachineOperationCompleted.
        /// </summary>
        public void MarkAsVirtualMachineAsync(ManagedObjectReference _this, ManagedObjectReference pool, ManagedObjectReference host, object userState) {
            // The delegate is created once per client instance and then reused.
            if ((this.MarkAsVirtualMachineOperationCompleted == null)) {
                this.MarkAsVirtualMachineOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMarkAsVirtualMachineOperationCompleted);
            }
            this.InvokeAsync("MarkAsVirtualMachine", new object[] {
                        _this,
                        pool,
                        host}, this.MarkAsVirtualMachineOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style MarkAsVirtualMachine call.
        /// </summary>
        private void OnMarkAsVirtualMachineOperationCompleted(object arg) {
            // If eg is null, the outcome, an error included, goes unreported.
            if ((this.eg != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Only error, cancel flag and userState are passed on, since this operation has no
                // result.
                this.eg(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-argument void operation; only the target reference is sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnregisterVM(ManagedObjectReference _this) {
            // Invoke's return array is ignored; success is signalled by the absence of an
            // exception.
            this.Invoke("UnregisterVM", new object[] {
                        _this});
        }
        
        public System.IAsyncResult BeginUnregisterVM(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnregisterVM", new object[] {
                        _this}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call begun by BeginUnregisterVM and rethrows any failure from it.
        /// </summary>
        public void EndUnregisterVM(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UnregisterVMAsync(ManagedObjectReference _this) {
            this.UnregisterVMAsync(_this, null);
        }
        
        /// <summary>
        /// Starts the unregister call without blocking; the outcome is posted to
        /// OnUnregisterVMOperationCompleted.
        /// </summary>
        public void UnregisterVMAsync(ManagedObjectReference _this, object userState) {
            if ((this.UnregisterVMOperationCompleted == null)) {
                this.UnregisterVMOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnregisterVMOperationCompleted);
            }
            this.InvokeAsync("UnregisterVM", new object[] {
                        _this}, this.UnregisterVMOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style unregister call.
        /// </summary>
        private void OnUnregisterVMOperationCompleted(object arg) {
            // When eh is null, the result of the unregister call is not reported.
            if ((this.eh != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.eh(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Another single-argument void operation mapped with the same document/literal wrapped
        /// settings.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ResetGuestInformation(ManagedObjectReference _this) {
            // Only the target reference travels; the empty reply array is discarded.
            this.Invoke("ResetGuestInformation", new object[] {
                        _this});
        }
        
        public System.IAsyncResult BeginResetGuestInformation(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResetGuestInformation", new object[] {
                        _this}, callback, asyncState);
        }
        
        public void EndResetGuestInformation(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ResetGuestInformationAsync(ManagedObjectReference _this) {
            this.ResetGuestInformationAsync(_this, null);
        }
        
        /// <summary>
        /// The reset request completes through OnResetGuestInformationOperationCompleted on the
        /// captured context.
        /// </summary>
        public void ResetGuestInformationAsync(ManagedObjectReference _this, object userState) {
            if ((this.ResetGuestInformationOperationCompleted == null)) {
                this.ResetGuestInformationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResetGuestInformationOperationCompleted);
            }
            this.InvokeAsync("ResetGuestInformation", new object[] {
                        _this}, this.ResetGuestInformationOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style ResetGuestInformation call.
        /// </summary>
        private void OnResetGuestInformationOperationCompleted(object arg) {
            // If ei is null, the outcome of the reset, including an error, is not delivered.
            if ((this.ei != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ei(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation sending only the target reference.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MountToolsInstaller(ManagedObjectReference _this) {
            // A fault throws from Invoke; otherwise there is nothing to return.
            this.Invoke("MountToolsInstaller", new object[] {
                        _this});
        }
        
        public System.IAsyncResult BeginMountToolsInstaller(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MountToolsInstaller", new object[] {
                        _this}, callback, asyncState);
        }
        
        public void EndMountToolsInstaller(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void MountToolsInstallerAsync(ManagedObjectReference _this) {
            this.MountToolsInstallerAsync(_this, null);
        }
        
        /// <summary>
        /// Starts the mount request; the outcome is reported later through
        /// OnMountToolsInstallerOperationCompleted.
        /// </summary>
        public void MountToolsInstallerAsync(ManagedObjectReference _this, object userState) {
            if ((this.MountToolsInstallerOperationCompleted == null)) {
                this.MountToolsInstallerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMountToolsInstallerOperationCompleted);
            }
            this.InvokeAsync("MountToolsInstaller", new object[] {
                        _this}, this.MountToolsInstallerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style mount call.
        /// </summary>
        private void OnMountToolsInstallerOperationCompleted(object arg) {
            // If ej is null, the mount outcome is dropped.
            if ((this.ej != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ej(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Counterpart to MountToolsInstaller, with the same single-argument, no-result shape.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UnmountToolsInstaller(ManagedObjectReference _this) {
            this.Invoke("UnmountToolsInstaller", new object[] {
                        _this});
        }
        
        public System.IAsyncResult BeginUnmountToolsInstaller(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnmountToolsInstaller", new object[] {
                        _this}, callback, asyncState);
        }
        
        public void EndUnmountToolsInstaller(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void UnmountToolsInstallerAsync(ManagedObjectReference _this) {
            this.UnmountToolsInstallerAsync(_this, null);
        }
        
        /// <summary>
        /// Starts the unmount request without blocking; completion is posted to
        /// OnUnmountToolsInstallerOperationCompleted.
        /// </summary>
        public void UnmountToolsInstallerAsync(ManagedObjectReference _this, object userState) {
            if ((this.UnmountToolsInstallerOperationCompleted == null)) {
                this.UnmountToolsInstallerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnmountToolsInstallerOperationCompleted);
            }
            this.InvokeAsync("UnmountToolsInstaller", new object[] {
                        _this}, this.UnmountToolsInstallerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style unmount call.
        /// </summary>
        private void OnUnmountToolsInstallerOperationCompleted(object arg) {
            // Without ek set, the unmount outcome goes nowhere.
            if ((this.ek != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ek(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the target and installerOptions; returnval names the reply element holding the
        /// returned reference.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference UpgradeTools_Task(ManagedObjectReference _this, string installerOptions) {
            // installerOptions is passed through unchanged as the second wrapped parameter. This
            // client does no checking on it.
            object[] results = this.Invoke("UpgradeTools_Task", new object[] {
                        _this,
                        installerOptions});
            // Index 0 is the returned reference; a fault has already thrown from Invoke.
            return ((ManagedObjectReference)(results[0]));
        }
        
        public System.IAsyncResult BeginUpgradeTools_Task(ManagedObjectReference _this, string installerOptions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpgradeTools_Task", new object[] {
                        _this,
                        installerOptions}, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the upgrade reply; a failure from the call is rethrown before the cast.
        /// </summary>
        public ManagedObjectReference EndUpgradeTools_Task(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        public void UpgradeTools_TaskAsync(ManagedObjectReference _this, string installerOptions) {
            this.UpgradeTools_TaskAsync(_this, installerOptions, null);
        }
        
        /// <summary>
        /// Starts the upgrade without blocking; OnUpgradeTools_TaskOperationCompleted receives the
        /// outcome.
        /// </summary>
        public void UpgradeTools_TaskAsync(ManagedObjectReference _this, string installerOptions, object userState) {
            if ((this.UpgradeTools_TaskOperationCompleted == null)) {
                this.UpgradeTools_TaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpgradeTools_TaskOperationCompleted);
            }
            this.InvokeAsync("UpgradeTools_Task", new object[] {
                        _this,
                        installerOptions}, this.UpgradeTools_TaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style upgrade call.
        /// </summary>
        private void OnUpgradeTools_TaskOperationCompleted(object arg) {
            // If el is null, the upgrade outcome and any error are not reported.
            if ((this.el != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes Results into the upgrade-specific args so a receiver can read the reply
                // after checking Error.
                this.el(this, new UpgradeTools_TaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The returnval element is mapped to VirtualMachineMksTicket instead of a reference, so
        /// the reply object's type differs from that of the _Task operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public VirtualMachineMksTicket AcquireMksTicket(ManagedObjectReference _this) {
            // Sends only the target reference; the reply's single element lands at index 0.
            object[] results = this.Invoke("AcquireMksTicket", new object[] {
                        _this});
            // The cast expects a VirtualMachineMksTicket at index 0; a reply without returnval
            // yields null here.
            return ((VirtualMachineMksTicket)(results[0]));
        }
        
        public System.IAsyncResult BeginAcquireMksTicket(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcquireMksTicket", new object[] {
                        _this}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the call begun by BeginAcquireMksTicket, rethrows its failure, and casts
        /// element 0 to the reply type.
        /// </summary>
        public VirtualMachineMksTicket EndAcquireMksTicket(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((VirtualMachineMksTicket)(results[0]));
        }
        
        public void AcquireMksTicketAsync(ManagedObjectReference _this) {
            this.AcquireMksTicketAsync(_this, null);
        }
        
        /// <summary>
        /// Starts the request without blocking; the outcome reaches
        /// OnAcquireMksTicketOperationCompleted.
        /// </summary>
        public void AcquireMksTicketAsync(ManagedObjectReference _this, object userState) {
            if ((this.AcquireMksTicketOperationCompleted == null)) {
                this.AcquireMksTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcquireMksTicketOperationCompleted);
            }
            this.InvokeAsync("AcquireMksTicket", new object[] {
                        _this}, this.AcquireMksTicketOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style AcquireMksTicket call.
        /// </summary>
        private void OnAcquireMksTicketOperationCompleted(object arg) {
            // When em is null, the reply and any error are discarded.
            if ((this.em != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is wrapped in the operation's own completed-args type so the reply
                // object stays reachable through the args.
                this.em(this, new AcquireMksTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation whose two integer arguments follow the target reference.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetScreenResolution(ManagedObjectReference _this, int width, int height) {
            // Width and height are boxed into the array as given, with no range check in this
            // client. SetScreenResolution(vm, 1024, 768) sends {vm, 1024, 768}, and zero or
            // negative values are sent unchanged for the server to judge.
            this.Invoke("SetScreenResolution", new object[] {
                        _this,
                        width,
                        height});
        }
        
        /// <summary>
        /// Same three-element array as the blocking form; keep width before height in every form.
        /// </summary>
        public System.IAsyncResult BeginSetScreenResolution(ManagedObjectReference _this, int width, int height, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetScreenResolution", new object[] {
                        _this,
                        width,
                        height}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for completion and surfaces any failure; there is no result.
        /// </summary>
        public void EndSetScreenResolution(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void SetScreenResolutionAsync(ManagedObjectReference _this, int width, int height) {
            this.SetScreenResolutionAsync(_this, width, height, null);
        }
        
        /// <summary>
        /// Starts the resolution change without blocking; the outcome is posted to
        /// OnSetScreenResolutionOperationCompleted.
        /// </summary>
        public void SetScreenResolutionAsync(ManagedObjectReference _this, int width, int height, object userState) {
            if ((this.SetScreenResolutionOperationCompleted == null)) {
                this.SetScreenResolutionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetScreenResolutionOperationCompleted);
            }
            this.InvokeAsync("SetScreenResolution", new object[] {
                        _this,
                        width,
                        height}, this.SetScreenResolutionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style SetScreenResolution call.
        /// </summary>
        private void OnSetScreenResolutionOperationCompleted(object arg) {
            // If en is null, the outcome of the resolution change is not reported.
            if ((this.en != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.en(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Void operation that sends only the reference the call acts on.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RemoveAlarm(ManagedObjectReference _this) {
            // Returns normally only when the server did not answer with a fault.
            this.Invoke("RemoveAlarm", new object[] {
                        _this});
        }
        
        public System.IAsyncResult BeginRemoveAlarm(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveAlarm", new object[] {
                        _this}, callback, asyncState);
        }
        
        public void EndRemoveAlarm(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void RemoveAlarmAsync(ManagedObjectReference _this) {
            this.RemoveAlarmAsync(_this, null);
        }
        
        /// <summary>
        /// Starts the removal without blocking; the outcome arrives through
        /// OnRemoveAlarmOperationCompleted.
        /// </summary>
        public void RemoveAlarmAsync(ManagedObjectReference _this, object userState) {
            if ((this.RemoveAlarmOperationCompleted == null)) {
                this.RemoveAlarmOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveAlarmOperationCompleted);
            }
            this.InvokeAsync("RemoveAlarm", new object[] {
                        _this}, this.RemoveAlarmOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style RemoveAlarm call.
        /// </summary>
        private void OnRemoveAlarmOperationCompleted(object arg) {
            // An unset eo means the removal outcome is dropped.
            if ((this.eo != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.eo(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends the target reference followed by the new AlarmSpec; there is no reply value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReconfigureAlarm(ManagedObjectReference _this, AlarmSpec spec) {
            // spec is serialized as the second wrapped parameter; the result array is ignored.
            this.Invoke("ReconfigureAlarm", new object[] {
                        _this,
                        spec});
        }
        
        public System.IAsyncResult BeginReconfigureAlarm(ManagedObjectReference _this, AlarmSpec spec, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReconfigureAlarm", new object[] {
                        _this,
                        spec}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the reconfigure call and rethrows any failure from it.
        /// </summary>
        public void EndReconfigureAlarm(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        public void ReconfigureAlarmAsync(ManagedObjectReference _this, AlarmSpec spec) {
            this.ReconfigureAlarmAsync(_this, spec, null);
        }
        
        /// <summary>
        /// Starts the reconfigure call without blocking; the outcome is posted to
        /// OnReconfigureAlarmOperationCompleted.
        /// </summary>
        public void ReconfigureAlarmAsync(ManagedObjectReference _this, AlarmSpec spec, object userState) {
            if ((this.ReconfigureAlarmOperationCompleted == null)) {
                this.ReconfigureAlarmOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReconfigureAlarmOperationCompleted);
            }
            this.InvokeAsync("ReconfigureAlarm", new object[] {
                        _this,
                        spec}, this.ReconfigureAlarmOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the event-style ReconfigureAlarm call.
        /// </summary>
        private void OnReconfigureAlarmOperationCompleted(object arg) {
            // If ep is null, the reconfigure outcome, including an error, is not surfaced.
            if ((this.ep != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ep(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a reference mapped from the returnval element, while sending three arguments.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference CreateAlarm(ManagedObjectReference _this, ManagedObjectReference entity, AlarmSpec spec) {
            // _this and entity are both ManagedObjectReference, so nothing at compile time stops
            // them being swapped. The array order {_this, entity, spec} fixes which one the server
            // receives in each position.
            object[] results = this.Invoke("CreateAlarm", new object[] {
                        _this,
                        entity,
                        spec});
            // The new reference comes from index 0 once Invoke has returned without a fault.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking form carrying the same three-element array; collect it with EndCreateAlarm.
        /// </summary>
        public System.IAsyncResult BeginCreateAlarm(ManagedObjectReference _this, ManagedObjectReference entity, AlarmSpec spec, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAlarm", new object[] {
                        _this,
                        entity,
                        spec}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the call begun by BeginCreateAlarm, rethrows any failure, and casts element 0
        /// to the returned reference.
        /// </summary>
        public ManagedObjectReference EndCreateAlarm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null, so the completion args
        /// will report a null UserState.
        /// </summary>
        public void CreateAlarmAsync(ManagedObjectReference _this, ManagedObjectReference entity, AlarmSpec spec) {
            this.CreateAlarmAsync(_this, entity, spec, null);
        }
    }
}

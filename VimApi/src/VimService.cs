/*
 * Exposes remote SOAP operations in the urn:vim2 namespace as client methods, and most operations
 * come in four forms over one wire call. The blocking form calls Invoke and casts results[0]. The
 * Begin/End pair wraps BeginInvoke and EndInvoke. The Async form calls InvokeAsync and reports
 * back through a private On...Completed handler. Every form packs its arguments into an object
 * array in the blocking method's parameter order, with the ManagedObjectReference _this first, and
 * the operation name string selects the SOAP method description used to serialize them. Each Async
 * form lazily creates one SendOrPostCallback field and reuses it on later calls.
 */
namespace VimApi {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class VimService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Starts ValidateMigration without blocking, and the outcome arrives later through
        /// OnValidateMigrationOperationCompleted. stateSpecified travels right after state because,
        /// by the XmlSerializer Specified convention, it decides whether state is written at all.
        /// Passing false leaves the power state out even though an enum value still sits in the
        /// array.
        /// </summary>
        public void ValidateMigrationAsync(ManagedObjectReference _this, ManagedObjectReference[] vm, VirtualMachinePowerState state, bool stateSpecified, string[] testType, ManagedObjectReference pool, ManagedObjectReference host, object userState) {
            // The delegate is built on first use and kept in the field, so later calls reuse it
            // instead of allocating a new one.
            if ((this.ValidateMigrationOperationCompleted == null)) {
                this.ValidateMigrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateMigrationOperationCompleted);
            }
            // InvokeAsync serializes these seven values in this exact order against the
            // ValidateMigration description. userState comes back in the completion args as
            // UserState, so overlapping calls can be told apart.
            this.InvokeAsync("ValidateMigration", new object[] {
                        _this,
                        vm,
                        state,
                        stateSpecified,
                        testType,
                        pool,
                        host}, this.ValidateMigrationOperationCompleted, userState);
        }
        
        /// <summary>
        /// InvokeAsync posts this back through the synchronization context captured when the call
        /// started, for example a UI thread. The handler turns the untyped arg into
        /// ValidateMigrationCompletedEventArgs.
        /// </summary>
        private void OnValidateMigrationOperationCompleted(object arg) {
            // When cz is null the completion is dropped: nothing is passed on, and any fault held
            // in invokeArgs.Error goes unseen.
            if ((this.cz != null)) {
                // The cast holds because InvokeAsync hands its registered callback an
                // InvokeCompletedEventArgs.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied across as they are. A server
                // fault shows up here in Error rather than as a thrown exception.
                this.cz(this, new ValidateMigrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Empty SOAPAction, urn:vim2 for request and response, literal use and wrapped style. The
        /// parameters become child elements of one element named QueryVMotionCompatibility, and the
        /// reply is read from its returnval elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public HostVMotionCompatibility[] QueryVMotionCompatibility(ManagedObjectReference _this, ManagedObjectReference vm, [System.Xml.Serialization.XmlElementAttribute("host")] ManagedObjectReference[] host, [System.Xml.Serialization.XmlElementAttribute("compatibility")] string[] compatibility) {
            // Invoke blocks until the response is parsed and throws a SoapException on a fault
            // instead of returning. Values are paired with parameters by position. Because host
            // carries XmlElement, two host references become two sibling host elements with no
            // wrapper, and an empty array writes none.
            object[] results = this.Invoke("QueryVMotionCompatibility", new object[] {
                        _this,
                        vm,
                        host,
                        compatibility});
            // Since the array return uses XmlElement("returnval"), each returnval element becomes
            // one HostVMotionCompatibility. Three such elements give an array of length three.
            return ((HostVMotionCompatibility[])(results[0]));
        }
        
        /// <summary>
        /// Sends the same request as QueryVMotionCompatibility under the IAsyncResult pattern.
        /// callback runs on completion, and asyncState is exposed on the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginQueryVMotionCompatibility(ManagedObjectReference _this, ManagedObjectReference vm, ManagedObjectReference[] host, string[] compatibility, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QueryVMotionCompatibility", new object[] {
                        _this,
                        vm,
                        host,
                        compatibility}, callback, asyncState);
        }
        
        /// <summary>
        /// Needs the IAsyncResult returned by BeginQueryVMotionCompatibility. EndInvoke waits for
        /// the reply, rethrows any fault, and then results[0] is cast the same way as in the
        /// blocking form.
        /// </summary>
        public HostVMotionCompatibility[] EndQueryVMotionCompatibility(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HostVMotionCompatibility[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so completions of several such calls cannot be told apart by
        /// UserState.
        /// </summary>
        public void QueryVMotionCompatibilityAsync(ManagedObjectReference _this, ManagedObjectReference vm, ManagedObjectReference[] host, string[] compatibility) {
            this.QueryVMotionCompatibilityAsync(_this, vm, host, compatibility, null);
        }
        
        public void QueryVMotionCompatibilityAsync(ManagedObjectReference _this, ManagedObjectReference vm, ManagedObjectReference[] host, string[] compatibility, object userState) {
            // The callback field is created once and shared by every later
            // QueryVMotionCompatibilityAsync call.
            if ((this.QueryVMotionCompatibilityOperationCompleted == null)) {
                this.QueryVMotionCompatibilityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVMotionCompatibilityOperationCompleted);
            }
            // Argument order matches the blocking method so the shared method description
            // serializes each value under the right element.
            this.InvokeAsync("QueryVMotionCompatibility", new object[] {
                        _this,
                        vm,
                        host,
                        compatibility}, this.QueryVMotionCompatibilityOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the untyped completion into QueryVMotionCompatibilityCompletedEventArgs so the
        /// result keeps its HostVMotionCompatibility[] shape.
        /// </summary>
        private void OnQueryVMotionCompatibilityOperationCompleted(object arg) {
            // If da is null, the completion, including any error, is silently discarded.
            if ((this.da != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.da(this, new QueryVMotionCompatibilityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// There is no return attribute because this operation yields no value, and the response
        /// only confirms completion or carries a fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateServiceMessage(ManagedObjectReference _this, string message) {
            // Invoke's results array is discarded, so success means only that no exception was
            // thrown.
            this.Invoke("UpdateServiceMessage", new object[] {
                        _this,
                        message});
        }
        
        /// <summary>
        /// Begins the UpdateServiceMessage request without blocking. The IAsyncResult must later be
        /// passed to EndUpdateServiceMessage.
        /// </summary>
        public System.IAsyncResult BeginUpdateServiceMessage(ManagedObjectReference _this, string message, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateServiceMessage", new object[] {
                        _this,
                        message}, callback, asyncState);
        }
        
        /// <summary>
        /// EndInvoke is still needed even with nothing to return, because it waits for the reply
        /// and raises any fault.
        /// </summary>
        public void EndUpdateServiceMessage(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void UpdateServiceMessageAsync(ManagedObjectReference _this, string message) {
            this.UpdateServiceMessageAsync(_this, message, null);
        }
        
        public void UpdateServiceMessageAsync(ManagedObjectReference _this, string message, object userState) {
            // Lazily creates the shared callback for UpdateServiceMessage completions.
            if ((this.UpdateServiceMessageOperationCompleted == null)) {
                this.UpdateServiceMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateServiceMessageOperationCompleted);
            }
            // Only _this and message are sent, in that order.
            this.InvokeAsync("UpdateServiceMessage", new object[] {
                        _this,
                        message}, this.UpdateServiceMessageOperationCompleted, userState);
        }
        
        /// <summary>
        /// For an operation with no result, a plain AsyncCompletedEventArgs is enough, and
        /// invokeArgs.Results is not carried over.
        /// </summary>
        private void OnUpdateServiceMessageOperationCompleted(object arg) {
            // Nothing happens when db is null, so a failure of this call would not be reported.
            if ((this.db != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.db(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// userName, password and locale follow _this as the second to fourth elements of the
        /// wrapped Login request. The returned UserSession is read from returnval.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public UserSession Login(ManagedObjectReference _this, string userName, string password, string locale) {
            // A fault from the server, such as rejected credentials, surfaces here as a thrown
            // SoapException rather than a null session.
            object[] results = this.Invoke("Login", new object[] {
                        _this,
                        userName,
                        password,
                        locale});
            // If results[0] is null, the cast yields null instead of throwing.
            return ((UserSession)(results[0]));
        }
        
        /// <summary>
        /// The same four values as Login, sent under the IAsyncResult pattern.
        /// </summary>
        public System.IAsyncResult BeginLogin(ManagedObjectReference _this, string userName, string password, string locale, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        _this,
                        userName,
                        password,
                        locale}, callback, asyncState);
        }
        
        /// <summary>
        /// Rethrows any fault raised by the Login call when the caller collects the result.
        /// </summary>
        public UserSession EndLogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserSession)(results[0]));
        }
        
        /// <summary>
        /// Delegates with a null userState.
        /// </summary>
        public void LoginAsync(ManagedObjectReference _this, string userName, string password, string locale) {
            this.LoginAsync(_this, userName, password, locale, null);
        }
        
        /// <summary>
        /// Same argument order as Login, and the outcome is delivered through
        /// OnLoginOperationCompleted.
        /// </summary>
        public void LoginAsync(ManagedObjectReference _this, string userName, string password, string locale, object userState) {
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            this.InvokeAsync("Login", new object[] {
                        _this,
                        userName,
                        password,
                        locale}, this.LoginOperationCompleted, userState);
        }
        
        /// <summary>
        /// Builds LoginCompletedEventArgs from the base class args so the UserSession result stays
        /// typed.
        /// </summary>
        private void OnLoginOperationCompleted(object arg) {
            // The completion reaches callers only when dc is non-null.
            if ((this.dc != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dc(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only _this, and no value comes back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Logout(ManagedObjectReference _this) {
            // Blocks until the server answers, and a fault is thrown as an exception.
            this.Invoke("Logout", new object[] {
                        _this});
        }
        
        /// <summary>
        /// Non-blocking Logout, which must be finished with EndLogout.
        /// </summary>
        public System.IAsyncResult BeginLogout(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Logout", new object[] {
                        _this}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for Logout to finish and surfaces its fault, if any.
        /// </summary>
        public void EndLogout(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void LogoutAsync(ManagedObjectReference _this) {
            this.LogoutAsync(_this, null);
        }
        
        /// <summary>
        /// Reuses one lazily created callback for every LogoutAsync call.
        /// </summary>
        public void LogoutAsync(ManagedObjectReference _this, object userState) {
            if ((this.LogoutOperationCompleted == null)) {
                this.LogoutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogoutOperationCompleted);
            }
            this.InvokeAsync("Logout", new object[] {
                        _this}, this.LogoutOperationCompleted, userState);
        }
        
        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because Logout returns nothing.
        /// </summary>
        private void OnLogoutOperationCompleted(object arg) {
            // Skipped entirely when dd is null.
            if ((this.dd != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dd(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends _this and a single userName string, and the reply's returnval is deserialized into
        /// SessionManagerLocalTicket.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public SessionManagerLocalTicket AcquireLocalTicket(ManagedObjectReference _this, string userName) {
            // Two-element request in parameter order.
            object[] results = this.Invoke("AcquireLocalTicket", new object[] {
                        _this,
                        userName});
            // The cast to SessionManagerLocalTicket relies on the returnval mapping declared
            // above.
            return ((SessionManagerLocalTicket)(results[0]));
        }
        
        /// <summary>
        /// Same request under the Begin/End pattern.
        /// </summary>
        public System.IAsyncResult BeginAcquireLocalTicket(ManagedObjectReference _this, string userName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcquireLocalTicket", new object[] {
                        _this,
                        userName}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginAcquireLocalTicket and casts its first result.
        /// </summary>
        public SessionManagerLocalTicket EndAcquireLocalTicket(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SessionManagerLocalTicket)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void AcquireLocalTicketAsync(ManagedObjectReference _this, string userName) {
            this.AcquireLocalTicketAsync(_this, userName, null);
        }
        
        /// <summary>
        /// Delivers the ticket through OnAcquireLocalTicketOperationCompleted.
        /// </summary>
        public void AcquireLocalTicketAsync(ManagedObjectReference _this, string userName, object userState) {
            if ((this.AcquireLocalTicketOperationCompleted == null)) {
                this.AcquireLocalTicketOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAcquireLocalTicketOperationCompleted);
            }
            this.InvokeAsync("AcquireLocalTicket", new object[] {
                        _this,
                        userName}, this.AcquireLocalTicketOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the result into AcquireLocalTicketCompletedEventArgs.
        /// </summary>
        private void OnAcquireLocalTicketOperationCompleted(object arg) {
            // No completion is passed on when de is null.
            if ((this.de != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.de(this, new AcquireLocalTicketCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// sessionId is flattened by XmlElement into repeated sessionId elements, so three IDs give
        /// three siblings, and an empty or null array writes none.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void TerminateSession(ManagedObjectReference _this, [System.Xml.Serialization.XmlElementAttribute("sessionId")] string[] sessionId) {
            // No value is returned, so only an exception signals failure.
            this.Invoke("TerminateSession", new object[] {
                        _this,
                        sessionId});
        }
        
        /// <summary>
        /// Non-blocking TerminateSession.
        /// </summary>
        public System.IAsyncResult BeginTerminateSession(ManagedObjectReference _this, string[] sessionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TerminateSession", new object[] {
                        _this,
                        sessionId}, callback, asyncState);
        }
        
        /// <summary>
        /// Surfaces any fault from the TerminateSession call.
        /// </summary>
        public void EndTerminateSession(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void TerminateSessionAsync(ManagedObjectReference _this, string[] sessionId) {
            this.TerminateSessionAsync(_this, sessionId, null);
        }
        
        /// <summary>
        /// Same two-value payload as the blocking form.
        /// </summary>
        public void TerminateSessionAsync(ManagedObjectReference _this, string[] sessionId, object userState) {
            if ((this.TerminateSessionOperationCompleted == null)) {
                this.TerminateSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminateSessionOperationCompleted);
            }
            this.InvokeAsync("TerminateSession", new object[] {
                        _this,
                        sessionId}, this.TerminateSessionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Plain AsyncCompletedEventArgs, since there is no result to carry.
        /// </summary>
        private void OnTerminateSessionOperationCompleted(object arg) {
            // Dropped when df is null.
            if ((this.df != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.df(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends one locale string after _this, and nothing comes back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetLocale(ManagedObjectReference _this, string locale) {
            // Blocks until the reply arrives, and a fault becomes an exception.
            this.Invoke("SetLocale", new object[] {
                        _this,
                        locale});
        }
        
        /// <summary>
        /// Non-blocking SetLocale.
        /// </summary>
        public System.IAsyncResult BeginSetLocale(ManagedObjectReference _this, string locale, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetLocale", new object[] {
                        _this,
                        locale}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes SetLocale and rethrows its fault.
        /// </summary>
        public void EndSetLocale(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SetLocaleAsync(ManagedObjectReference _this, string locale) {
            this.SetLocaleAsync(_this, locale, null);
        }
        
        /// <summary>
        /// Lazily creates and then reuses the SetLocale completion callback.
        /// </summary>
        public void SetLocaleAsync(ManagedObjectReference _this, string locale, object userState) {
            if ((this.SetLocaleOperationCompleted == null)) {
                this.SetLocaleOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetLocaleOperationCompleted);
            }
            this.InvokeAsync("SetLocale", new object[] {
                        _this,
                        locale}, this.SetLocaleOperationCompleted, userState);
        }
        
        /// <summary>
        /// No result data is forwarded, only error, cancellation and userState.
        /// </summary>
        private void OnSetLocaleOperationCompleted(object arg) {
            // Ignored when dg is null.
            if ((this.dg != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dg(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends only _this.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CancelTask(ManagedObjectReference _this) {
            // The returned array is unused because the operation has no result.
            this.Invoke("CancelTask", new object[] {
                        _this});
        }
        
        /// <summary>
        /// Non-blocking CancelTask.
        /// </summary>
        public System.IAsyncResult BeginCancelTask(ManagedObjectReference _this, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CancelTask", new object[] {
                        _this}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for CancelTask and rethrows its fault.
        /// </summary>
        public void EndCancelTask(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void CancelTaskAsync(ManagedObjectReference _this) {
            this.CancelTaskAsync(_this, null);
        }
        
        /// <summary>
        /// Shares one callback across all CancelTaskAsync calls.
        /// </summary>
        public void CancelTaskAsync(ManagedObjectReference _this, object userState) {
            if ((this.CancelTaskOperationCompleted == null)) {
                this.CancelTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelTaskOperationCompleted);
            }
            this.InvokeAsync("CancelTask", new object[] {
                        _this}, this.CancelTaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises plain completion args, since CancelTask returns nothing.
        /// </summary>
        private void OnCancelTaskOperationCompleted(object arg) {
            // Dropped when dh is null.
            if ((this.dh != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dh(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// maxCount is an int sent as is, with no client-side range check, so zero or negative
        /// values reach the server unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public TaskInfo[] ReadNextTasks(ManagedObjectReference _this, int maxCount) {
            // Two values, _this then maxCount.
            object[] results = this.Invoke("ReadNextTasks", new object[] {
                        _this,
                        maxCount});
            // Each returnval element becomes one TaskInfo in the returned array.
            return ((TaskInfo[])(results[0]));
        }
        
        /// <summary>
        /// Same request under the Begin/End pattern.
        /// </summary>
        public System.IAsyncResult BeginReadNextTasks(ManagedObjectReference _this, int maxCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadNextTasks", new object[] {
                        _this,
                        maxCount}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginReadNextTasks and casts results[0] to TaskInfo[].
        /// </summary>
        public TaskInfo[] EndReadNextTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TaskInfo[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ReadNextTasksAsync(ManagedObjectReference _this, int maxCount) {
            this.ReadNextTasksAsync(_this, maxCount, null);
        }
        
        /// <summary>
        /// Completion arrives through OnReadNextTasksOperationCompleted.
        /// </summary>
        public void ReadNextTasksAsync(ManagedObjectReference _this, int maxCount, object userState) {
            if ((this.ReadNextTasksOperationCompleted == null)) {
                this.ReadNextTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadNextTasksOperationCompleted);
            }
            this.InvokeAsync("ReadNextTasks", new object[] {
                        _this,
                        maxCount}, this.ReadNextTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the TaskInfo[] result in ReadNextTasksCompletedEventArgs.
        /// </summary>
        private void OnReadNextTasksOperationCompleted(object arg) {
            // Skipped when di is null.
            if ((this.di != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.di(this, new ReadNextTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as ReadNextTasks but under the ReadPreviousTasks operation name. Since only
        /// the name string differs, mixing up the two names would silently call the other
        /// operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public TaskInfo[] ReadPreviousTasks(ManagedObjectReference _this, int maxCount) {
            // Serialized against the ReadPreviousTasks description.
            object[] results = this.Invoke("ReadPreviousTasks", new object[] {
                        _this,
                        maxCount});
            // Each returnval element yields one TaskInfo.
            return ((TaskInfo[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking ReadPreviousTasks.
        /// </summary>
        public System.IAsyncResult BeginReadPreviousTasks(ManagedObjectReference _this, int maxCount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReadPreviousTasks", new object[] {
                        _this,
                        maxCount}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be paired with BeginReadPreviousTasks, not BeginReadNextTasks, because EndInvoke
        /// reads results for the call that started it.
        /// </summary>
        public TaskInfo[] EndReadPreviousTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TaskInfo[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void ReadPreviousTasksAsync(ManagedObjectReference _this, int maxCount) {
            this.ReadPreviousTasksAsync(_this, maxCount, null);
        }
        
        /// <summary>
        /// Uses its own callback field, separate from ReadNextTasksAsync.
        /// </summary>
        public void ReadPreviousTasksAsync(ManagedObjectReference _this, int maxCount, object userState) {
            if ((this.ReadPreviousTasksOperationCompleted == null)) {
                this.ReadPreviousTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReadPreviousTasksOperationCompleted);
            }
            this.InvokeAsync("ReadPreviousTasks", new object[] {
                        _this,
                        maxCount}, this.ReadPreviousTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the result in ReadPreviousTasksCompletedEventArgs.
        /// </summary>
        private void OnReadPreviousTasksOperationCompleted(object arg) {
            // Dropped when dj is null.
            if ((this.dj != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dj(this, new ReadPreviousTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a TaskFilterSpec after _this, and the reply is a single ManagedObjectReference
        /// from returnval.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference CreateCollectorForTasks(ManagedObjectReference _this, TaskFilterSpec filter) {
            // The filter object is serialized by XmlSerializer as one child element of the
            // request.
            object[] results = this.Invoke("CreateCollectorForTasks", new object[] {
                        _this,
                        filter});
            // Casts the single returned reference, which is null if no returnval was present.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking CreateCollectorForTasks.
        /// </summary>
        public System.IAsyncResult BeginCreateCollectorForTasks(ManagedObjectReference _this, TaskFilterSpec filter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateCollectorForTasks", new object[] {
                        _this,
                        filter}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the call and returns the reference.
        /// </summary>
        public ManagedObjectReference EndCreateCollectorForTasks(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void CreateCollectorForTasksAsync(ManagedObjectReference _this, TaskFilterSpec filter) {
            this.CreateCollectorForTasksAsync(_this, filter, null);
        }
        
        /// <summary>
        /// Delivers the reference through OnCreateCollectorForTasksOperationCompleted.
        /// </summary>
        public void CreateCollectorForTasksAsync(ManagedObjectReference _this, TaskFilterSpec filter, object userState) {
            if ((this.CreateCollectorForTasksOperationCompleted == null)) {
                this.CreateCollectorForTasksOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateCollectorForTasksOperationCompleted);
            }
            this.InvokeAsync("CreateCollectorForTasks", new object[] {
                        _this,
                        filter}, this.CreateCollectorForTasksOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the reference in CreateCollectorForTasksCompletedEventArgs.
        /// </summary>
        private void OnCreateCollectorForTasksOperationCompleted(object arg) {
            // Skipped when dk is null.
            if ((this.dk != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dk(this, new CreateCollectorForTasksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The three bools are value types with no Specified companions, unlike state in
        /// ValidateMigrationAsync, so they are written even when false. The four strings are
        /// reference types, so a null one is left out of the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public UserSearchResult[] RetrieveUserGroups(ManagedObjectReference _this, string domain, string searchStr, string belongsToGroup, string belongsToUser, bool exactMatch, bool findUsers, bool findGroups) {
            // Eight values in parameter order: _this, domain, searchStr, belongsToGroup,
            // belongsToUser, exactMatch, findUsers, findGroups. Swapping two bools here would send
            // the wrong flags without any compile error.
            object[] results = this.Invoke("RetrieveUserGroups", new object[] {
                        _this,
                        domain,
                        searchStr,
                        belongsToGroup,
                        belongsToUser,
                        exactMatch,
                        findUsers,
                        findGroups});
            // Each returnval element becomes one UserSearchResult, and an empty reply gives an
            // empty or null array.
            return ((UserSearchResult[])(results[0]));
        }
        
        /// <summary>
        /// Same eight values under the Begin/End pattern.
        /// </summary>
        public System.IAsyncResult BeginRetrieveUserGroups(ManagedObjectReference _this, string domain, string searchStr, string belongsToGroup, string belongsToUser, bool exactMatch, bool findUsers, bool findGroups, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveUserGroups", new object[] {
                        _this,
                        domain,
                        searchStr,
                        belongsToGroup,
                        belongsToUser,
                        exactMatch,
                        findUsers,
                        findGroups}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginRetrieveUserGroups and casts the result array.
        /// </summary>
        public UserSearchResult[] EndRetrieveUserGroups(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((UserSearchResult[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload that forwards all seven search arguments unchanged.
        /// </summary>
        public void RetrieveUserGroupsAsync(ManagedObjectReference _this, string domain, string searchStr, string belongsToGroup, string belongsToUser, bool exactMatch, bool findUsers, bool findGroups) {
            this.RetrieveUserGroupsAsync(_this, domain, searchStr, belongsToGroup, belongsToUser, exactMatch, findUsers, findGroups, null);
        }
        
        /// <summary>
        /// Same eight-value payload and order as the blocking form.
        /// </summary>
        public void RetrieveUserGroupsAsync(ManagedObjectReference _this, string domain, string searchStr, string belongsToGroup, string belongsToUser, bool exactMatch, bool findUsers, bool findGroups, object userState) {
            if ((this.RetrieveUserGroupsOperationCompleted == null)) {
                this.RetrieveUserGroupsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetrieveUserGroupsOperationCompleted);
            }
            this.InvokeAsync("RetrieveUserGroups", new object[] {
                        _this,
                        domain,
                        searchStr,
                        belongsToGroup,
                        belongsToUser,
                        exactMatch,
                        findUsers,
                        findGroups}, this.RetrieveUserGroupsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the UserSearchResult[] result in RetrieveUserGroupsCompletedEventArgs.
        /// </summary>
        private void OnRetrieveUserGroupsOperationCompleted(object arg) {
            // Dropped when dl is null.
            if ((this.dl != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dl(this, new RetrieveUserGroupsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends name and description strings, then memory and quiesce as two bools in that order.
        /// The only value returned is one ManagedObjectReference.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:vim2", ResponseNamespace="urn:vim2", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("returnval")]
        public ManagedObjectReference CreateSnapshot_Task(ManagedObjectReference _this, string name, string description, bool memory, bool quiesce) {
            // Five values in parameter order, and swapping memory and quiesce here would send them
            // under the wrong elements.
            object[] results = this.Invoke("CreateSnapshot_Task", new object[] {
                        _this,
                        name,
                        description,
                        memory,
                        quiesce});
            // The returned reference is all the client receives from this call.
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Same five values under the Begin/End pattern.
        /// </summary>
        public System.IAsyncResult BeginCreateSnapshot_Task(ManagedObjectReference _this, string name, string description, bool memory, bool quiesce, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateSnapshot_Task", new object[] {
                        _this,
                        name,
                        description,
                        memory,
                        quiesce}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginCreateSnapshot_Task and returns the reference.
        /// </summary>
        public ManagedObjectReference EndCreateSnapshot_Task(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ManagedObjectReference)(results[0]));
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void CreateSnapshot_TaskAsync(ManagedObjectReference _this, string name, string description, bool memory, bool quiesce) {
            this.CreateSnapshot_TaskAsync(_this, name, description, memory, quiesce, null);
        }
        
        /// <summary>
        /// Delivers the reference through OnCreateSnapshot_TaskOperationCompleted.
        /// </summary>
        public void CreateSnapshot_TaskAsync(ManagedObjectReference _this, string name, string description, bool memory, bool quiesce, object userState) {
            if ((this.CreateSnapshot_TaskOperationCompleted == null)) {
                this.CreateSnapshot_TaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateSnapshot_TaskOperationCompleted);
            }
            this.InvokeAsync("CreateSnapshot_Task", new object[] {
                        _this,
                        name,
                        description,
                        memory,
                        quiesce}, this.CreateSnapshot_TaskOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the returned reference in CreateSnapshot_TaskCompletedEventArgs.
        /// </summary>
        private void OnCreateSnapshot_TaskOperationCompleted(object arg) {
            // Nothing is forwarded when dm is null.
            if ((this.dm != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dm(this, new CreateSnapshot_TaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

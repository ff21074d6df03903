/*
 * Owns one logged-in VimApi SOAP session and runs version-2.0 operations against it with retries.
 * Create builds a VimService from a CServiceConnSpec, fetches the ServiceContent with up to three
 * tries, logs in, and wraps the service and content in an instance; Dispose logs out. The static
 * Execute reads the session from a shared CServiceConnState. After a retryable failure it waits
 * three seconds and stores a freshly created session back into that state, so the state's session
 * can change while a caller is using it.
 */
using System;
using System.Net;
using CommonTools;
using CommonTools.Caching;
using VimApi;
using IxreRex.ServiceOperations;

namespace IxreRex
{
    /// <summary>
    /// Инкапсулирует VimService
    /// </summary>
    internal class CServiceSession20 : IDisposable
    {
        /// <summary>
        /// Null after Dispose, which uses it as its already-disposed check.
        /// </summary>
        VimService _service;
        ServiceContent _serviceContent;
        /// <summary>
        /// Used only in the logout log line; Create sets it to the service URL.
        /// </summary>
        string _displayInfo;

        #region Properties

        public VimService Service
        {
            get { return _service; }
        }

        public ServiceContent ServiceContent
        {
            get { return _serviceContent; }
        }
        #endregion // Properties

        private CServiceSession20(VimService service, ServiceContent serviceContent, string displayInfo)
        {
            _service = service;
            _serviceContent = serviceContent;
            _displayInfo = displayInfo;
        }

        public void Dispose()
        {
            if (_service != null)
            {
                LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Logout from \"{0}\"", _displayInfo);
                try
                {
                    // Logout needs the session manager reference from ServiceContent, so it runs
                    // before the fields are cleared below.
                    _service.Logout( _serviceContent.sessionManager );
                    _service.Dispose();
                }
                catch (Exception e)
                {
                    // Failures during logout are recorded but not rethrown, so this method does
                    // not throw out of the try block.
                    CCatcher.Write(e);
                }
                // Clearing both fields makes any later Dispose call do nothing.
                _service = null;
                _serviceContent = null;
            }
        }

        /// <summary>
        /// Factory.
        /// </summary>
        public static CServiceSession20 Create(CServiceConnSpec connSpec)
        {
            // Any failure is wrapped in a CommonException naming host, port, user and proxy,
            // whether it comes from the retry helper, the login or the diagnostic CurrentTime
            // call. The password appears in neither that message nor the log lines.
            try
            {
                VimService service;
                ServiceContent serviceContent;
                string displayInfo;
                
                LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Logging on to \"{0}\", port {1}, user \"{2}\", proxy srv:{3} port:{4}, serviceType: public",
                                               connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);

                service = new VimService();
                ((VimService)service).Proxy = connSpec.CreateWebProxy();
                service.Url = connSpec.Url;
                // sending cookie with each request https://kb.vmware.com/s/article/67707
                service.CookieContainer = new CookieContainer(300, 20, 4096); // 300 cookies 20 per domain 4096 bytes length

                // Queries a product version
                serviceContent = RetrieveServiceContentWithRetry(service);

                // Acquires a session
                service.Login( serviceContent.sessionManager, connSpec.User, connSpec.Password, /*locale*/null );

                displayInfo = connSpec.Url;

                // Output diagnostic info
                LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Host content info: host \"{0}\", type \"{1}\", version \"{2}\", build \"{3}\", apiVersion \"{4}\", hostTime \"{5}\"",
                    connSpec.Host, serviceContent.about.productLineId, serviceContent.about.version, serviceContent.about.build, serviceContent.about.apiVersion, service.CurrentTime( _serviceInstanceRef ).ToString());

                // The CurrentTime call in the log line above is a live request, so an instance is
                // returned only after that round trip succeeds as well.
                return new CServiceSession20(service, serviceContent, displayInfo);
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Failed to login to \"{0}\" by SOAP, port {1}, user \"{2}\", proxy srv:{3} port:{4}", connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);
            }
        }

        /// <summary>
        /// Helps to retrieve ServiceContent in an unreliable environment.
        /// </summary>
        /// <param name="service">Server container.</param>
        /// <returns>Instance of the ServiceContent class.</returns>
        static ServiceContent RetrieveServiceContentWithRetry(VimService service)
        {
            Exception firstException = null;
            // Three attempts with no pause between them; the first success returns at once.
            for (int i = 0; i <= 2; i++) // retrying 3 times
            {
                try
                {
                    return service.RetrieveServiceContent(_serviceInstanceRef);
                }
                catch (Exception e)
                {
                    LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap20] RetrieveServiceContent failed: \"{0}\"", e.Message);
                    // This is overwritten on every failure, so the exception thrown after the loop
                    // is the one from the third attempt.
                    firstException = e;
                }
            }
            throw firstException;
        }

        // Reference to the ServiceInstance managed object
        private static ManagedObjectReference _serviceInstanceRef = MorFactory.Create("ServiceInstance", "ServiceInstance");

        /// <summary>
        /// Executes operation.
        /// </summary>
        public static void Execute(CServiceConnState connState, IServiceOperation20 op)
        {
            Exception firstException = null;
            // Up to three attempts. A non-retryable exception leaves at once through the bare
            // throw, keeping its stack.
            for (int i = 0; i <= 2; i++) // 3 times with interval 3 seconds
            {
                try
                {
                    // The session is read from the state on every pass, so a session recreated
                    // after a failure is used by the next attempt.
                    op.Do(connState.ServiceSession20.Service);
                    return;
                }
                catch (Exception e)
                {
                    if (!CServiceConnState.IsRetryableException(e)) // Only retry a particular exceptions
                        throw;

                    LogFile.AppendToLog(LogOptions.ShowTimestamps, "[Soap] Execute failed('{0}'). Trying again in {1} seconds.", e.Message, 3);

                    // After a retryable failure the loop sleeps 3000 ms and logs in again,
                    // replacing the state's session. This also happens after the third failure,
                    // before the rethrow. If that new login fails, its CommonException escapes in
                    // place of the stored exception.
                    firstException = e;
                }
                // Wait before the next try
                System.Threading.Thread.Sleep(3000);

                // Recreating the service instance
                connState.ServiceSession20 = Create(connState.ConnSpec);
            }

            // Last attempt failed.
            throw firstException;
        }
    }
}

/*
 * Wraps logged-in SOAP sessions for two service flavours, VimApi25 and VimApi25Int, with the same
 * lifecycle. Create sets up the client with proxy, URL and cookie container, fetches the service
 * content with up to three attempts, logs in through its session manager and logs the server's
 * about info. Dispose logs out once. Execute runs an operation on the session held in a shared
 * CServiceConnState. On a retryable failure it waits three seconds, stores a freshly created
 * session in that state and tries again, for three attempts in all. The VimApi25Int flavour also
 * sets a user agent and calls RetrieveInternalContent before login.
 */
using System;
using CommonTools;

namespace IxreRex
{
    /// <summary>
    /// Holds one VimApi25 client and its service content until Dispose clears both.
    /// </summary>
    internal class CServiceSession25 : IDisposable
    {
        private VimApi25.VimService _service;
        public VimApi25.VimService Service { get { return _service; } }

        private VimApi25.ServiceContent _serviceContent;
        public VimApi25.ServiceContent ServiceContent { get { return _serviceContent; } }

        /// <summary>
        /// The connection URL, used only in the logout log line.
        /// </summary>
        private string _displayInfo;

        private CServiceSession25(VimApi25.VimService service, VimApi25.ServiceContent serviceContent, string displayInfo)
        {
            _service = service;
            _serviceContent = serviceContent;
            _displayInfo = displayInfo;
        }

        /// <summary>
        /// Can be called repeatedly: after the first call _service is null and nothing more
        /// happens. Errors from logout or dispose are written through CCatcher and swallowed. The
        /// fields are cleared either way, so a failed logout still marks the session as closed.
        /// </summary>
        public void Dispose()
        {
            if (_service != null)
            {
                LogFile.AppendToLog(1, "[Soap25] Logout from \"{0}\"", _displayInfo);
                try
                {
                    _service.Logout(_serviceContent.sessionManager);
                    _service.Dispose();
                }
                catch (Exception e)
                {
                    CCatcher.Write(e);
                }
                _service = null;
                _serviceContent = null;
            }
        }

        /// <summary>
        /// Reference to the root ServiceInstance object. Every RetrieveServiceContent and
        /// CurrentTime call in this class uses it.
        /// </summary>
        private static readonly VimApi25.ManagedObjectReference _serviceInstanceRef = CFactory25.CreateMor("ServiceInstance", "ServiceInstance");

        /// <summary>
        /// Tries three times (i = 0, 1, 2) with no delay between attempts and logs each failure. It
        /// returns the first success, otherwise it throws the last exception caught.
        /// </summary>
        private static VimApi25.ServiceContent RetrieveServiceContentWithRetry(VimApi25.VimService service)
        {
            Exception lastException = null;

            //use 3 retries
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    return service.RetrieveServiceContent(_serviceInstanceRef);
                }
                catch (Exception e)
                {
                    LogFile.AppendToLog(1, "[Soap25] RetrieveServiceContent failed: \"{0}\"", e.Message);
                    lastException = e;
                }
            }
            throw lastException;
        }

        public static CServiceSession25 Create(CServiceConnSpec connSpec)
        {
            try
            {
                LogFile.AppendToLog(1, "[Soap25] Logging on to \"{0}\", port {1}, user \"{2}\", proxy srv:{3} port:{4}, serviceType: public"
                                    , connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);
                VimApi25.VimService service = new VimApi25.VimService();
                service.Proxy = connSpec.CreateWebProxy();
                service.Url = connSpec.Url;
                // Capacity 300 cookies, 20 per domain, 4096 bytes per cookie. The container keeps
                // the cookies the server sets at login, so later calls on this client stay in the
                // session.
                service.CookieContainer = new System.Net.CookieContainer(300, 20, 4096);
                // Service content has to come before Login, because it supplies the session
                // manager reference that Login needs.
                VimApi25.ServiceContent serviceContent = RetrieveServiceContentWithRetry(service);
                service.Login(serviceContent.sessionManager, connSpec.User, connSpec.Password, null);

                string displayInfo = connSpec.Url;

                // CurrentTime is one more server call made after login, and its value is used only
                // for this log line.
                LogFile.AppendToLog(1, "[Soap25] Host content info: host \"{0}\", type \"{1}\", version \"{2}\", build \"{3}\", apiVersion \"{4}\", hostTime \"{5}\""
                                    , connSpec.Host
                                    , serviceContent.about.productLineId
                                    , serviceContent.about.version
                                    , serviceContent.about.build
                                    , serviceContent.about.apiVersion
                                    , service.CurrentTime(_serviceInstanceRef).ToString());

                return new CServiceSession25(service, serviceContent, displayInfo);
            }
            catch (Exception e)
            {
                // Any failure in setup, content retrieval, login or logging is rewrapped with
                // host, port, user and proxy. The password is left out of the message.
                throw new CommonException(e, "Failed to login to \"{0}\" by SOAP25, port {1}, user \"{2}\", proxy srv:{3} port:{4}"
                                          , connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);
            }
        }

        /// <summary>
        /// Non-retryable exceptions propagate at once. Retryable ones lead to a 3 second sleep and
        /// a new session stored in connState, which later callers share; if that Create fails, its
        /// CommonException propagates. Trace with every attempt failing: fail, reconnect, fail,
        /// reconnect, fail, reconnect, then throw. Three failures cost three reconnects and about 9
        /// seconds of sleep.
        /// </summary>
        public static void Execute(CServiceConnState connState, IxreRex.ServiceOperations.IServiceOperation25 op)
        {
            Exception lastException = null;

            //use 3 retries
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    op.Do(connState.ServiceSession25.Service);
                    return;
                }
                catch (Exception e)
                {
                    if (!CServiceConnState.IsRetryableException(e))
                        throw;
                    // The 3 in this message is a literal that matches Sleep(3000) below only by
                    // hand, so change both together.
                    LogFile.AppendToLog(1, "[Soap25] Execute failed('{0}'). Trying again in {1} seconds."
                                    , e.Message
                                    , 3);
                    lastException = e;
                }

                System.Threading.Thread.Sleep(3000);

                //connection may be lost. Reconnecting
                connState.ServiceSession25 = CServiceSession25.Create(connState.ConnSpec);
            }
            throw lastException;
        }

    }

    /// <summary>
    /// VimApi25Int counterpart of CServiceSession25, with the same login, logout, retry and
    /// reconnect rules.
    /// </summary>
    internal class CServiceSession25Int : IDisposable
    {
        private VimApi25Int.VimService _service;
        public VimApi25Int.VimService Service { get { return _service; } }

        private VimApi25Int.ServiceContent _serviceContent;
        public VimApi25Int.ServiceContent ServiceContent { get { return _serviceContent; } }

        private string _displayInfo;

        private CServiceSession25Int(VimApi25Int.VimService service, VimApi25Int.ServiceContent serviceContent, string displayInfo)
        {
            _service = service;
            _serviceContent = serviceContent;
            _displayInfo = displayInfo;
        }

        private static readonly VimApi25Int.ManagedObjectReference _serviceInstanceRef = CFactory25Int.CreateMor("ServiceInstance", "ServiceInstance");

        public static CServiceSession25Int Create(CServiceConnSpec connSpec)
        {
            try
            {
                LogFile.AppendToLog(1, "[Soap25Int] Logging on to \"{0}\", port {1}, user \"{2}\", proxy srv:{3} port:{4}, serviceType: public"
                                    , connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);
                VimApi25Int.VimService service = new VimApi25Int.VimService();
                service.Proxy = connSpec.CreateWebProxy();
                service.Url = connSpec.Url;
                // Sets a fixed user agent string before any request is made on this client.
                service.UserAgent = "VMware VI Client";
                service.CookieContainer = new System.Net.CookieContainer(300, 20, 4096);
                VimApi25Int.ServiceContent serviceContent = RetrieveServiceContentWithRetry(service);
                // Called after the service content and before Login. Its return value is
                // discarded.
                service.RetrieveInternalContent(_serviceInstanceRef);
                service.Login(serviceContent.sessionManager, connSpec.User, connSpec.Password, null);

                string displayInfo = connSpec.Url;

                LogFile.AppendToLog(1, "[Soap25Int] Host content info: host \"{0}\", type \"{1}\", version \"{2}\", build \"{3}\", apiVersion \"{4}\", hostTime \"{5}\""
                                    , connSpec.Host
                                    , serviceContent.about.productLineId
                                    , serviceContent.about.version
                                    , serviceContent.about.build
                                    , serviceContent.about.apiVersion
                                    , service.CurrentTime(_serviceInstanceRef).ToString());

                return new CServiceSession25Int(service, serviceContent, displayInfo);
            }
            catch (Exception e)
            {
                throw new CommonException(e, "Failed to login to \"{0}\" by SOAP25Int, port {1}, user \"{2}\", proxy srv:{3} port:{4}"
                                      , connSpec.Host, connSpec.Port, connSpec.User, connSpec.ProxyHost, connSpec.ProxyPort);
            }
        }

        public void Dispose()
        {
            if (_service != null)
            {
                LogFile.AppendToLog(1, "[Soap25Int] Logout from \"{0}\"", _displayInfo);
                try
                {
                    _service.Logout(_serviceContent.sessionManager);
                    _service.Dispose();
                }
                catch (Exception e)
                {
                    CCatcher.Write(e);
                }
                _service = null;
                _serviceContent = null;
            }
        }

        private static VimApi25Int.ServiceContent RetrieveServiceContentWithRetry(VimApi25Int.VimService service)
        {
            Exception lastException = null;

            //use 3 retries
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    return service.RetrieveServiceContent(_serviceInstanceRef);
                }
                catch (Exception e)
                {
                    LogFile.AppendToLog(1, "[Soap25Int] RetrieveServiceContent failed: \"{0}\"", e.Message);
                    lastException = e;
                }
            }
            throw lastException;
        }

        /// <summary>
        /// Same three-attempt loop as the VimApi25 Execute. It uses and replaces
        /// connState.ServiceSession25Int and leaves the VimApi25 session untouched.
        /// </summary>
        public static void Execute(CServiceConnState connState, IxreRex.ServiceOperations.IServiceOperation25Int op)
        {
            Exception lastException = null;

            //use 3 retries
            for (int i = 0; i <= 2; i++)
            {
                try
                {
                    op.Do(connState.ServiceSession25Int.Service);
                    return;
                }
                catch (Exception e)
                {
                    if (!CServiceConnState.IsRetryableException(e))
                        throw;
                    LogFile.AppendToLog(1, "[Soap25Int] Execute failed('{0}'). Trying again in {1} seconds."
                                    , e.Message
                                    , 3);
                    lastException = e;
                }

                System.Threading.Thread.Sleep(3000);

                //connection may be lost. Reconnecting
                connState.ServiceSession25Int = CServiceSession25Int.Create(connState.ConnSpec);
            }
            throw lastException;
        }

    }
}

/*
 * Sends one Windows-authenticated GET to a SharePoint site and stores the cookies it returns,
 * running either on the caller's thread or on a new worker thread. Process chooses the thread.
 * AuthenticateSharePointClaim builds the request with GetWebRequest, adds a request digest, then
 * passes the response's Set-Cookie headers to CookieParser and marks the site authenticated. If
 * the attempt fails for a reason other than an HTTP protocol error, ResetAuthentication clears the
 * authentication flags of every listed site on the same host. ProcessComplete is signalled when
 * the attempt finishes, fails or returns early, and also by Abort, so callers can wait on it.
 */
using System;
using System.Net;
using System.Threading;
using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Authentication;
using ContributorAdminConsoleConnector.Classes.CommonTypes;
using ContributorAdminConsoleConnector.Managers;

namespace ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint.Tasks
{
    internal class SharePointAuthenticationTask : IAuthenticationTask
    {
        // variables
        #region variables

        private ManualResetEvent _processComplete;
        readonly Logger _logger = LogManager.GetLogger();
        Guid _taskGuid;
        IOnlineSite _site;
        ICredentials _userCredentials;
        readonly string _url;
        private TaskType _taskType;
        private bool _aborted;
        private readonly bool _processAsync;
        private Thread _thWorker;
        #endregion


        // constructor
        #region constructor
        public SharePointAuthenticationTask(IOnlineSite site, ICredentials userCredentials, string url, bool processAsync)
        {
            // When true, Process always starts a worker thread, whatever async value it is given.
            _processAsync = processAsync;
            _userCredentials = userCredentials;
            _site = site;
            _url = url;
            // Starts unsignalled; AuthenticateSharePointClaim's finally block or Abort sets it.
            _processComplete = new ManualResetEvent(false);
            _taskType = TaskType.Authenticate;
        }

        #endregion

        #region IProcess Members


        public IOnlineSite OnlineSite
        {
            get { return _site; }
            set { _site = value; }
        }

        public TaskType Type
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        public ITaskResult TaskResult { get { return null; } }

        public bool Aborted
        {
            get { return _aborted; }
            set { _aborted = value; }
        }

        /// <summary>
        /// Stops the worker thread if one is running, then signals ProcessComplete so anyone
        /// waiting on it is released, and finally records the abort.
        /// </summary>
        public void Abort()
        {
            if (_thWorker != null && _thWorker.IsAlive)
                _thWorker.Abort();

            if (_processComplete != null)
            {
                _processComplete.Set();
            }
            _aborted = true;
        }
        #endregion
        public void Dispose()
        {            
        }
        #region IWorkerTask Members
        /// <summary>
        /// Runs on a new thread if either the constructor flag or the argument is true. Otherwise
        /// it runs inline, and ProcessComplete is already set when this method returns.
        /// </summary>
        public void Process(bool async)
        {
            if (_processAsync || async)
            {
                _thWorker = new Thread(AuthenticateSharePointClaim)
                {
                    Name = "SharePoint Authentication Task : " + _taskGuid
                };
                _thWorker.Start();
            }
            else
                AuthenticateSharePointClaim();
        }

        static HttpWebRequest GetWebRequest(IOnlineSite site, ICredentials credentials)
        {
            // The site path is appended unescaped; with WindowsAuthUrl "A" and SitePath "/s" the
            // URL becomes "A?ReturnUrl=/s".
            string sharepointUrl = site.WindowsAuthUrl + "?ReturnUrl=" + site.SitePath;

            // The as cast yields null for a scheme that does not produce an HttpWebRequest, and
            // the caller then returns without authenticating.
            var requestClaims = WebRequest.Create(sharepointUrl) as HttpWebRequest;
            if (requestClaims != null)
            {
                requestClaims.Method = "GET";
                requestClaims.Credentials = credentials;
                requestClaims.Proxy = null;
                requestClaims.Accept = "*/*";
                requestClaims.KeepAlive = true;
                // With redirects off, GetResponse returns the server's first reply, and the
                // Set-Cookie headers parsed below come from it rather than from the page it
                // redirects to.
                requestClaims.AllowAutoRedirect = false;
            }
            return requestClaims;
        }

        private void AuthenticateSharePointClaim()
        {
            HttpWebRequest requestClaims = null;
            try
            {
                _logger.Debug("SharePointAuthenticationTask : AuthenticateSharePointClaim");
                requestClaims = GetWebRequest(_site, _userCredentials);
                if (requestClaims == null) return;

                string requestDigest = _site.UpdateRequestDigest();
                // The digest header is added only when UpdateRequestDigest returns a non-empty
                // value.
                if (!string.IsNullOrEmpty(requestDigest))
                {
                    requestClaims.Headers["X-RequestDigest"] = requestDigest;
                }

                using (var responseClaims = requestClaims.GetResponse() as HttpWebResponse)
                if (responseClaims != null)
                {
                    CookieParser.ParseSetCookieHeader(responseClaims, _site);
                    _site.IsAuthenticated = true;
                }

            }
            catch (WebException exWeb)
            {
                _logger.Debug(_site.Host + " : " + exWeb);
                // On a protocol error (the server answered with an error status) the site flags
                // are left as they are. Other failures, such as connection faults, reset every
                // site on the request's host.
                if (exWeb.Status == WebExceptionStatus.ProtocolError)
                    return;
                // requestClaims is still null if GetWebRequest itself threw, and then nothing is
                // reset.
                if (requestClaims != null)
                    ResetAuthentication(requestClaims.Address);
            }
            catch (Exception ex)
            {
                _logger.Debug(_site.Host + " : " + ex);
                if (requestClaims != null)
                    ResetAuthentication(requestClaims.Address);

            }
            finally
            {
                _processComplete.Set();
            }
        }

        /// <summary>
        /// Matches on the host by a case-sensitive String.Compare, so differently cased host names
        /// are left untouched. Every matching site, not only this task's, becomes unauthenticated
        /// and not yet attempted.
        /// </summary>
        private static void ResetAuthentication(Uri uri)
        {
            foreach (IOnlineSite site in AuthenticationManager.Instance().AuthenticationProvider.SiteList)
            {
                if (String.Compare(site.Host, uri.Host) != 0) continue;
                site.IsAuthenticated = false;
                site.AuthenticationAttempted = false;
            }
        }



        /// <summary>
        /// A replaced event is the one later set by Abort and by the authentication attempt.
        /// </summary>
        public ManualResetEvent ProcessComplete
        {
            get { return _processComplete; }
            set { _processComplete = value; }
        }

        public Guid TaskGuid
        {
            get { return _taskGuid; }
            set { _taskGuid = value; }
        }

        public event AuthenticateTaskCompleteHandler AuthenticateTaskComplete;

        public event TaskCompleteHandler TaskComplete;
        #endregion
    }
}

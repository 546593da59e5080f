/*
 * Authenticates one Office 365 site by asking the AuthenticationManager to prompt for login and
 * return the FedAuth and rtFa cookies, then stores them on the matching site record. Process runs
 * the work either inline or on a new STA thread. ProcessComplete is signalled when the work ends,
 * whether by success, failure, exception or Abort, so other code can wait on it. Credentials are
 * read once, at construction, from the supplied ICredentials for the task's URL.
 */
using System;
using System.Threading;
using System.Net;

using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint;
using ContributorAdminConsoleConnector.Authentication;
using ContributorAdminConsoleConnector.Classes;
using ContributorAdminConsoleConnector.Abstractions;


namespace ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint.Tasks
{
    class SharePoint365AuthenticationTask : IAuthenticationTask
    {
        // logger
        private Logger _logger = LogManager.GetLogger();

        #region IWorkerTask Members
        public event CommonTypes.TaskCompleteHandler TaskComplete;
        #endregion

        #region Data
        private ManualResetEvent _processComplete;
        private Thread _taskWorker;
        private Guid _taskGuid;
        private IOnlineSite _site;
        private string _username;
        private string _password;
        private ICredentials _userCredentials;
        private string _url;
        public event CommonTypes.AuthenticateTaskCompleteHandler AuthenticateTaskComplete;
        private CommonTypes.TaskType _taskType;
        private bool _aborted;
        private bool _processAsync;
        #endregion

        #region Construction
        public SharePoint365AuthenticationTask(IOnlineSite site, ICredentials userCredentials, string url, bool processAsync)
        {
            _processAsync = processAsync;
            _userCredentials = userCredentials;
            _site = site;
            _url = url;
            // User name and password are captured now and later passed to the login prompt.
            _username = _userCredentials.GetCredential(new Uri(_url),"").UserName;
            _password = _userCredentials.GetCredential(new Uri(_url),"").Password;
            // Starts unsignalled; it is set only in the finally block of AuthenticateSharePoint365
            // or in Abort.
            _processComplete = new ManualResetEvent(false);
            _taskType = CommonTypes.TaskType.Authenticate;
        }
        #endregion

        #region IWorkerTask Properties
        public CommonTypes.TaskType Type
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        public ITaskResult TaskResult
        {
            // Always null; results are written onto the site record rather than returned.
            get { return null; }
        }
        #endregion

        #region IAuthenticationTask Properties
        public IOnlineSite OnlineSite
        {
            get { return _site; }
            set { _site = value; }
        }

        public bool Aborted
        {
            get { return _aborted; }
            set { _aborted = value; }
        }
        #endregion

        #region IWorkerTask Methods
        /// <summary>
        /// Aborts the worker thread if it is still running, then signals ProcessComplete so waiters
        /// are released even if no thread was ever started.
        /// </summary>
        public void Abort()
        {
            if (_taskWorker != null && _taskWorker.IsAlive)
                _taskWorker.Abort();

            if (_processComplete != null)
                _processComplete.Set();

            _aborted = true;
        }


        public void Dispose()
        {
        }

        public void Process(bool async)
        {
            // Because the constructor flag is ORed in, a task built with processAsync true always
            // gets its own thread, even when the worker calls Process(false); the call then
            // returns at once.
            if (_processAsync || async)
            {
                _taskWorker = new Thread(new ThreadStart(AuthenticateSharePoint365));
                // Set before Start, because apartment state cannot change once the thread runs.
                _taskWorker.SetApartmentState(ApartmentState.STA);
                _taskWorker.Start();
            }
            else
            {
                AuthenticateSharePoint365();
            }

        }
        #endregion

        #region Authenticate
        private void AuthenticateSharePoint365()
        {
            Cookie fedAuth = null;
            Cookie rtFa = null;
            try
            {
                _logger.Debug("SharePoint365AuthenticationTask : AuthenticateSharePoint365 : FirePromptForLoginCookie");
                // The prompt's bool result is inverted into AuthenticationFailed, and the cookies
                // come back through the out parameters; ForcePrompt is passed as it currently
                // stands.
                _site.AuthenticationFailed = !ContributorAdminConsoleConnector.Managers.AuthenticationManager.Instance().FirePromptForLoginCookie(this._site.Url, 400, 400, this._username, this._password, this._site.ForcePrompt, out fedAuth, out rtFa);
                _logger.Debug("SharePoint365AuthenticationTask : AuthenticateSharePoint365 : Authentication status: " + _site.AuthenticationFailed);

                if (!_site.AuthenticationFailed)
                {
                    // Cookie domains are rewritten to the site host so the cookies match requests
                    // to that host.
                    fedAuth.Domain = _site.Host;
                    rtFa.Domain = _site.Host;
                    _logger.Debug("SharePoint365AuthenticationTask : AuthenticateSharePoint365 : fedAuth and RtFa cookie added: " + _site.SiteUrl);
                }

                // save the SharePoint 365 cookies in the site object
                foreach (IOnlineSite site in ContributorAdminConsoleConnector.Managers.AuthenticationManager.Instance().AuthenticationProvider.SiteList)
                {
                    // The site is looked up by reference in the provider's list; if _site is not
                    // in that list, no attempt or cookie is recorded.
                    if (object.ReferenceEquals(site, _site))
                    {
                        // The site is marked attempted even on failure. Cookies and
                        // IsAuthenticated are set only when both cookies came back, which is what
                        // the provider's IsAuthenticated check needs for Office 365 sites.
                        site.AuthenticationAttempted = true;
                        if (rtFa == null || fedAuth == null)
                            break;
                        site.AuthCookie = fedAuth;
                        site.RtfaCookie = rtFa;
                        site.IsAuthenticated = true;
                        // Clearing ForcePrompt means the next prompt for this site passes false.
                        site.ForcePrompt = false;

                        _site = site;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown; if the prompt itself throws,
                // AuthenticationFailed keeps its previous value.
                _logger.Error(ex);
            }
            finally
            {
                // Runs on every path, so waiters on ProcessComplete are released after the work
                // returns or throws.
                _processComplete.Set();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter can replace the event; Abort and AuthenticateSharePoint365 signal whichever
        /// instance is current.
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
        #endregion
    }
}

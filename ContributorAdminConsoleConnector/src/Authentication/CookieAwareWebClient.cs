using System;
using System.Net;
using ContributorAdminConsoleConnector.Managers;

namespace ContributorAdminConsoleConnector.Authentication
{
    /// <summary>
    /// A class that extends WebClient and uses a CookieContainer
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        private readonly string _mUrl;
        /// <summary>
        /// CookieContainer object that you may interact with
        /// </summary>
        private CookieContainer _mCookieContainer = new CookieContainer();
        /// <summary>
        /// Instantiate CookieAwareWebClient
        /// </summary>
        public CookieAwareWebClient(string url)
        {
            _mUrl = url;
        }
        /// <summary>
        /// Get/Set our CookieContainer
        /// </summary>
        public CookieContainer CookieContainer
        {
            get
            {
                return _mCookieContainer;
            }
            set
            {
                _mCookieContainer = value;
            }
        }
        /// <summary>
        /// Get/Set NetworkCredential
        /// </summary>
        public new ICredentials Credentials
        {
            get
            {
                return base.Credentials;
            }
            set
            {
                base.Credentials = value;
                // Every assignment, including null, also calls the authentication manager with
                // this client and the URL given at construction.
                AuthenticationManager.Instance().Authenticate(this, _mUrl, value);
            }
        }
        /// <summary>
        /// Create an HttpWebRequest tieing it to our CookieContainer.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest wq = base.GetWebRequest(address);
            // Only HTTP requests get the shared container. Other schemes pass through without
            // cookies.
            if (wq is HttpWebRequest)
            {
                (wq as HttpWebRequest).CookieContainer = _mCookieContainer;
            }
            return wq;
        }

    }
}

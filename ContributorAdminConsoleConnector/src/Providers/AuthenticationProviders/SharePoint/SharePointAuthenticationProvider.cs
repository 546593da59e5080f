/*
 * Tracks SharePoint sites by host name, decides for each request URL whether a new authentication
 * task is needed, and passes such tasks to a background AuthenticationWorker. The worker and the
 * site list are static, so all instances share one site record per host and one worker.
 * IsAuthenticationRequired creates a site record the first time a host is seen, checks for valid
 * cookies through IsAuthenticated, and returns either an Office 365 task or an on-premises task.
 * Authenticate queues that task, and ResetAuthentication clears a site's state so the next check
 * starts over.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Diagnostics;

using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Classes;
using ContributorAdminConsoleConnector.Authentication;
using ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint.Tasks;


namespace ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint
{
    internal class SharePointAuthenticationProvider : IAuthenticationProvider
    {
        #region Data
        private static AuthenticationWorker _authenticationWorker;
        private static List<IOnlineSite> _siteList = new List<IOnlineSite>();
        private static Logger _logger = LogManager.GetLogger();
        #endregion

        #region Constructor
        public SharePointAuthenticationProvider()
        {
            // Each construction replaces the shared static worker, so Authenticate and Dispose on
            // any instance act on the most recently created one.
            _authenticationWorker = new AuthenticationWorker();
        }
        #endregion

        #region IAuthenticationProvider methods
        /// <summary>
        /// Setting this swaps the shared list for every instance; the locks below lock whichever
        /// list object is current.
        /// </summary>
        public List<IOnlineSite> SiteList { get => _siteList; set => _siteList = value; }

        public void Dispose()
        {
            // Shutdown blocks until the worker thread has run its queued Authenticate tasks and
            // exited.
            if (_authenticationWorker != null)
                _authenticationWorker.Shutdown();
        }

        public void ResetAuthentication(string url)
        {
            // new Uri throws for a relative or malformed url; only its Host is used for matching.
            Uri uri = new Uri(url);

            IOnlineSite site;
            if (!GetSharePointSite(uri, out site))
                return;

            lock (_siteList)
            {
                _logger.Debug("SharePointAuthenticationProvider: ResetAuthentication : " + url);
                // With AuthenticationAttempted and the cookie cleared, IsAuthenticated fails, and
                // IsAuthenticationRequired issues a new task instead of ignoring the site.
                site.AuthenticationAttempted = false;
                site.AuthenticationFailed = false;
                site.AuthCookie = null;
                site.Canary = null;
            }
        }

        public bool AuthenticationFailed(string url)
        {
            Uri uri = new Uri(url);
            lock (_siteList)
            {
                foreach (IOnlineSite site in _siteList)
                {
                    // string.Compare is case-sensitive, so hosts that differ only in case count as
                    // different sites. The first matching record wins, and no match yields false.
                    if (string.Compare(site.Host, uri.Host) == 0)
                    {
                        return site.AuthenticationFailed;
                    }
                }
            }
            return false;
        }

        public void Authenticate(IWorkerTask task)
        {
            if (task != null && task.OnlineSite != null)
            {
                _logger.Debug("SharePointAuthenticationProvider: Authenticate : adding async task " + task.OnlineSite.Url);
            }
            // A null task is still queued; the worker loop skips null entries.
            _authenticationWorker.AsyncAddAuthenticationTask(task);
        }
        #endregion
        #region Querying
        /// <summary>
        /// Matches on host only, so every URL on one host, whatever its path, shares one site
        /// record.
        /// </summary>
        private static bool GetSharePointSite(Uri uri, out IOnlineSite onlineSite)
        {
            onlineSite = null;
            foreach (IOnlineSite site in _siteList)
            {
                if (string.Compare(site.Host, uri.Host) == 0)
                {
                    onlineSite = site;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only a site that matches the host and is flagged IsAuthenticated is checked, and the
        /// first such site decides the result. On success its cookies are registered with the given
        /// protocol object.
        /// </summary>
        private static bool IsAuthenticated(object protocol, string url)
        {
            Uri uri = new Uri(url);
            foreach (IOnlineSite site in _siteList)
            {
                if (string.Compare(site.Host, uri.Host) == 0 && site.IsAuthenticated)
                {
                    // Office 365 sites need both the auth and rtFa cookies present and unexpired;
                    // other sites need only the auth cookie.
                    if (site.IsSharePoint365Site)
                    {
                        if (site.AuthCookie == null || site.RtfaCookie == null)
                        {
                            return false;
                        }
                        if (site.AuthCookie.Expired || site.RtfaCookie.Expired)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (site.AuthCookie == null)
                        {
                            return false;
                        }
                        if (site.AuthCookie.Expired)
                        {
                            return false;
                        }
                    }
                    // cookies are valid
                    ContributorAdminConsoleConnector.Managers.AuthenticationManager.Instance().AddAuthenticationCookie(protocol, site);
                    return true;
                }
            }
            return false;
        }

        public bool IsAuthenticationRequired(object clientProtocol, string url, ICredentials userCredentials, out IWorkerTask task)
        {
            task = null;

            // If the endpoint contains ./_vti_bin/async.asmx then remove .vt_... as we are only authenticating the site not an individual web.
            int startOfSubWeb = url.IndexOf("_vti");
            if (startOfSubWeb > 0)
                url = url.Remove(startOfSubWeb, url.Length - startOfSubWeb);

            IOnlineSite onlineSite;
            // Records are keyed by host; a new one is added under the list lock so concurrent
            // callers do not modify the list at the same time.
            if (!GetSharePointSite(new Uri(url), out onlineSite))
            {
                onlineSite = new SharePointSite(url, clientProtocol, userCredentials);
                lock (_siteList)
                {
                    _siteList.Add(onlineSite);
                }
            }

            // if authentication failed for a 365 site, use 365 authentication again
            if (onlineSite.AuthenticationFailed && onlineSite.IsSharePoint365Site)
            {
                // A failed Office 365 site is retried at once, before the cookie check, whereas a
                // failed on-premises site falls through to the AuthenticationAttempted rule below.
                _logger.Debug("SharePointAuthenticationProvider: IsAuthenticationRequired : site authentication failed for " + url);
                task = new SharePoint365AuthenticationTask(onlineSite, userCredentials, url, true);
                return true;
            }

            // if using CSOM the web request does not provide X-RequestDigest in header (SPO)
            if (onlineSite.IsCbaSite)
            {
                // The digest is refreshed on every check for such sites, even when no
                // authentication follows.
                onlineSite.UpdateRequestDigest();
            }

            // Valid cookies end the check with no task; IsAuthenticated has already attached them
            // to clientProtocol.
            if (IsAuthenticated(clientProtocol, url))
                return false;


            if (onlineSite.IsSharePoint365Site)
            {
                // Office 365 sites get a new task whenever cookies are missing or expired,
                // whatever the value of AuthenticationAttempted.
                _logger.Debug("SharePointAuthenticationProvider: IsAuthenticationRequired : site is 365. Adding authentication task for " + url);
                task = new SharePoint365AuthenticationTask(onlineSite, userCredentials, url, true);
                return true;
            }

            // An on-premises site gets one attempt; ResetAuthentication clears the flag to allow
            // another.
            if (onlineSite.AuthenticationAttempted)
                return false; // repeated authentication requests are ignored


            // Both task kinds are built with processAsync true, so each runs on its own thread
            // when processed.
            task = new SharePointAuthenticationTask(onlineSite, userCredentials, url, true);
            return true;
        }
        #endregion
    }
}

using System;
using System.Net;
using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Managers;

namespace ContributorAdminConsoleConnector.Authentication
{
    /// <summary>
    /// Sign-in state of one SharePoint host. A host under the configured SharePoint Online domain is a 365 site.
    /// </summary>
    internal class SharePointSite : IOnlineSite
    {
        public SharePointSite(string url, object clientProtocol, ICredentials userCredentials)
        {
            Uri uri = new Uri(url);
            Url = url;
            Host = uri.Host;
            SiteUrl = uri.GetLeftPart(UriPartial.Authority);
            SitePath = uri.AbsolutePath;
            string onlineDomain = ItemManager.Instance().ConfigurationProvider.SharePointOnlineDomain;
            IsSharePoint365Site = !string.IsNullOrEmpty(onlineDomain) && Host.EndsWith(onlineDomain, StringComparison.OrdinalIgnoreCase);
        }

        public string Url { get; private set; }
        public string SiteUrl { get; private set; }
        public string Host { get; private set; }
        public string SitePath { get; private set; }

        /// <summary>
        /// The Windows sign-in page of a claims web application.
        /// </summary>
        public string WindowsAuthUrl
        {
            get { return SiteUrl + "/_windows/default.aspx"; }
        }

        public bool IsSharePoint365Site { get; private set; }
        public bool IsCbaSite { get; private set; }
        public Cookie AuthCookie { get; set; }
        public Cookie RtfaCookie { get; set; }
        public string Canary { get; set; }
        public bool AuthenticationAttempted { get; set; }
        public bool AuthenticationFailed { get; set; }
        public bool IsAuthenticated { get; set; }
        public bool ForcePrompt { get; set; }

        /// <summary>
        /// The request digest last read from the site's responses (see CookieParser.ParseCanaryHeader).
        /// </summary>
        public string UpdateRequestDigest()
        {
            return Canary;
        }
    }
}

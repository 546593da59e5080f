/*
 * Exposes a SharePoint Online domain, an expiry and a user agent as read-only values through
 * IConfigurationProvider. With no setters or constructor, each property returns its backing field,
 * which starts as null or 0.
 */
using ContributorAdminConsoleConnector.Abstractions;

namespace ContributorAdminConsoleConnector.Providers.Configuration
{
    internal class ConfigurationProvider : IConfigurationProvider
    {
        #region IConfigurationProvider Members

        public string SharePointOnlineDomain
        {
            get { return _sharePointOnlineDomain; }
        }

        public double SharePointOnlineExpiry
        {
            get { return _sharePointOnlineExpiry; }
        }

        public string UserAgent
        {
            get { return _userAgent; }
        }

        #endregion

        private string _sharePointOnlineDomain;

        private double _sharePointOnlineExpiry;

        private string _userAgent;

    }
}

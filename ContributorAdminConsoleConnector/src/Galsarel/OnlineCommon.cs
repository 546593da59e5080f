using System;
using Galsarel.Abstractions.Interfaces;

namespace Galsarel.OnlineCommon.Classes
{
    public class ClientItem : IClientItem
    {
        private readonly WebProtocol _protocol;
        private readonly string _server;
        private readonly int _port;
        private readonly string _siteCollection;
        private readonly string _path;

        public ClientItem(WebProtocol protocol, string server, int port, string siteCollection, string path)
        {
            _protocol = protocol;
            _server = server;
            _port = port;
            _siteCollection = siteCollection;
            _path = path;
        }

        public string Url { get; set; }
        public string ServiceUrl { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Scheme, host and port (left out when it is the scheme's default).
        /// </summary>
        public string ServerUrl
        {
            get { return new UriBuilder(_protocol == WebProtocol.HTTPS ? "https" : "http", _server, _port).Uri.GetLeftPart(UriPartial.Authority); }
        }

        public string SiteCollectionUrl
        {
            get { return ServerUrl + UrlHelper.RemoveEndingSlash(_siteCollection); }
        }
    }

    public class AdminSitePushListItem : IAdminSitePushListItem
    {
        public string SiteUrl { get; set; }
        public string Id { get; set; }
        public bool AddNavigation { get; set; }
        public AdminSitePushType PushType { get; set; }
    }

    public class AdminFavoritePushListItem : IAdminFavoritePushListItem
    {
        public string SiteUrl { get; set; }
        public string RelativeUrl { get; set; }
        public string Id { get; set; }
        public AdminFavoriteFolderType FolderType { get; set; }
        public AdminFavoritePushType PushType { get; set; }
    }

    public static class UrlHelper
    {
        public static string RemoveEndingSlash(string url)
        {
            return url == null ? null : url.TrimEnd('/');
        }

        /// <summary>
        /// "http://h/sites/team" and "Shared Documents" give "http://h/sites/team/Shared%20Documents".
        /// </summary>
        public static string CombineAndEscapeUrl(string url, string relativeUrl)
        {
            return RemoveEndingSlash(url) + "/" + Uri.EscapeUriString(relativeUrl.TrimStart('/'));
        }

        /// <summary>
        /// Splits an absolute URL: protocol in upper case, the port always given, the whole path as the
        /// site collection; a site name is never split off, so it stays empty.
        /// </summary>
        public static void ExtractUrlComponents(string url, out string protocol, out string server, out string port,
            out string siteCollection, out string path, out string siteName, out string query)
        {
            Uri uri = new Uri(url);
            protocol = uri.Scheme.ToUpperInvariant();
            server = uri.Host;
            port = uri.Port.ToString();
            siteCollection = uri.AbsolutePath.Trim('/');
            path = "";
            siteName = "";
            query = uri.Query.TrimStart('?');
        }
    }

    public static class EnvironmentVariableMerge
    {
        /// <summary>
        /// Replaces each %NAME% with the value of that environment variable; unknown names stay.
        /// </summary>
        public static string Merge(string text)
        {
            return Environment.ExpandEnvironmentVariables(text);
        }
    }
}

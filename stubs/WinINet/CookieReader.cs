// Stand-in for the host's WinINet cookie store (InternetGetCookieEx), which Windows fills when a user signs in
// through the browser control. Compiled into the connector; there is no such store on Linux, so the cookies live in
// a process-wide CookieContainer that is empty until something sets them.
using System;
using System.Net;

namespace ContributorAdminConsoleConnector.Authentication.Classes
{
    public static class CookieReader
    {
        public static readonly CookieContainer Store = new CookieContainer();

        /// <summary>"FedAuth=value" for the URL, or null.</summary>
        public static string GetFedAuthCookie(string url)
        {
            return Find(new Uri(url), "FedAuth");
        }

        /// <summary>"rtFa=value" for the URL, or null.</summary>
        public static string GetRTFAAuthCookie(string url)
        {
            return Find(new Uri(url), "rtFa");
        }

        /// <summary>The latest expiry of the host's stored cookies; DateTime.MinValue when there are none.</summary>
        public static DateTime GetExpiration(string host)
        {
            DateTime expires = DateTime.MinValue;
            foreach (Cookie cookie in Store.GetCookies(new Uri("https://" + host + "/")))
                if (cookie.Expires > expires)
                    expires = cookie.Expires;
            return expires;
        }

        private static string Find(Uri uri, string name)
        {
            Cookie cookie = Store.GetCookies(uri)[name];
            return cookie == null ? null : cookie.ToString();
        }
    }
}

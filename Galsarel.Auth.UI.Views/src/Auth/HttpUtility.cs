using System;
using System.Net;

namespace Galsarel.Auth
{
    /// <summary>
    /// URL and cookie helpers of the web login (not System.Web.HttpUtility).
    /// </summary>
    public static class HttpUtility
    {
        /// <summary>
        /// Adds the pairs of a cookie string ("a=1; b=2", as WinINet or document.cookie give it) to the
        /// container for the URL. A value keeps any further '='; a pair without a name, or one the
        /// container refuses, is skipped.
        /// </summary>
        public static void ParseCookies(string url, string cookieString, ref CookieContainer cookieContainer)
        {
            if (string.IsNullOrEmpty(cookieString))
            {
                return;
            }
            var uri = new Uri(url);
            foreach (var pair in cookieString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var nameValue = pair.Split(new[] { '=' }, 2);
                var name = nameValue[0].Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                try
                {
                    cookieContainer.Add(uri, new Cookie(name, nameValue.Length > 1 ? nameValue[1].Trim() : string.Empty));
                }
                catch (CookieException)
                {
                }
            }
        }

        /// <summary>
        /// The URL-decoded value of the named query-string parameter of the URL (name compared without
        /// case), or null when the URL has none.
        /// </summary>
        public static string GetNamedNodeFromUrl(string url, string name)
        {
            int queryStart = string.IsNullOrEmpty(url) ? -1 : url.IndexOf('?');
            if (queryStart < 0)
            {
                return null;
            }
            foreach (var pair in url.Substring(queryStart + 1).Split('#')[0].Split('&'))
            {
                var nameValue = pair.Split(new[] { '=' }, 2);
                if (nameValue.Length == 2 && string.Equals(nameValue[0], name, StringComparison.OrdinalIgnoreCase))
                {
                    return Uri.UnescapeDataString(nameValue[1].Replace('+', ' '));
                }
            }
            return null;
        }
    }
}

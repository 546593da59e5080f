using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Galsarel.Auth
{
    public static class AuthUtility
    {
        /// <summary>
        /// The login has succeeded when the response matches a hint that leads to the end state: its
        /// URL, status code, cookies and headers. Hints of intermediate steps never count, and no
        /// hints means no success.
        /// </summary>
        public static bool AreHintsSatisfiedForSuccessfulAuth(List<AuthHint> hints, int statusCode, string url, CookieContainer cookies, string responseHeaders)
        {
            var cookieNames = new HashSet<string>();
            foreach (Cookie cookie in cookies.GetCookies(new Uri(url)))
            {
                cookieNames.Add(cookie.Name);
            }

            return hints.Any(hint => hint.IsLeadToEndState
                && (string.IsNullOrEmpty(hint.Url) || url.StartsWith(hint.Url, StringComparison.OrdinalIgnoreCase))
                && (hint.StatusCode == 0 || hint.StatusCode == statusCode)
                && hint.CookieNames.All(cookieNames.Contains)
                && hint.HeaderNames.All(name => responseHeaders.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0));
        }
    }
}

using System;
using System.Net;
using ContributorAdminConsoleConnector.Abstractions;

namespace ContributorAdminConsoleConnector.Authentication
{
    /// <summary>
    /// Reads the sign-in cookies and the request digest a site hands out.
    /// </summary>
    internal static class CookieParser
    {
        /// <summary>
        /// Takes the FedAuth and rtFa cookies from the response's Set-Cookie headers onto the site.
        /// </summary>
        public static void ParseSetCookieHeader(HttpWebResponse response, IOnlineSite site)
        {
            string header = response.Headers[HttpResponseHeader.SetCookie];
            if (string.IsNullOrEmpty(header))
                return;
            CookieContainer container = new CookieContainer();
            container.SetCookies(response.ResponseUri, header);
            CookieCollection cookies = container.GetCookies(response.ResponseUri);
            site.AuthCookie = cookies["FedAuth"] ?? site.AuthCookie;
            site.RtfaCookie = cookies["rtFa"] ?? site.RtfaCookie;
        }

        /// <summary>
        /// Keeps the request digest (X-RequestDigest) a request carries as the site's canary.
        /// </summary>
        public static void ParseCanaryHeader(WebRequest request, IOnlineSite site)
        {
            string digest = request.Headers["X-RequestDigest"];
            if (!string.IsNullOrEmpty(digest))
                site.Canary = digest;
        }
    }
}

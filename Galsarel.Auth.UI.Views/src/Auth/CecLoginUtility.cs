using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using Galsarel.General;
using Galsarel.General.Utilities;

namespace Galsarel.Auth
{
    /// <summary>
    /// Checks an Engage (CEC) login by asking the Engage server directly with the login's cookies.
    /// </summary>
    public static class CecLoginUtility
    {
        const int DirectCheckTimeoutSeconds = 100;

        /// <summary>
        /// The login sequence is complete once the Engage server, asked with the browser's cookies,
        /// names the signed-in user. The fragment of the page reached is not needed for that.
        /// </summary>
        public static bool DirectCheck_IsCecLoginSequenceComplete(string engageUrl, string fragment, CookieContainer cookies)
        {
            return !string.IsNullOrEmpty(DirectCheck_GetCecLoginEmailAddress(engageUrl, cookies, DirectCheckTimeoutSeconds));
        }

        /// <summary>
        /// The "email" of the signed-in user that GET {engageUrl}/v1/user answers with the cookies;
        /// empty when the request fails or the answer names none.
        /// </summary>
        public static string DirectCheck_GetCecLoginEmailAddress(string engageUrl, CookieContainer cookies, int timeoutSeconds)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(engageUrl.TrimEnd('/') + "/v1/user");
                request.CookieContainer = cookies;
                request.Timeout = timeoutSeconds * 1000;
                request.UserAgent = string.Format("Mozilla/5.0 (Windows; U; MSIE 9.0; Windows NT 9.0; en-US) [{0}]", EnvironmentInfo.AdminClientUserAgent);
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var user = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(reader.ReadToEnd());
                    object email;
                    return user != null && user.TryGetValue("email", out email) ? email as string ?? string.Empty : string.Empty;
                }
            }
            catch (Exception e)
            {
                LocalLogger.Instance.Error(e, "CEC direct check failed");
                return string.Empty;
            }
        }
    }
}

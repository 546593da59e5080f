/*
 * Holds process-wide identity values in one shared instance. The host sets the mail address, user
 * name and machine name through the Update methods, and the console organization, user and plan
 * ids are fetched over HTTP. RefreshConsoleIdentifiers blanks the console ids first. Given a URL
 * and cookies, it then downloads the user configuration JSON and copies its three ids. Without
 * those inputs, or on any failure, the ids stay null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Galsarel.General.Utilities
{
    /// <summary>
    /// Who uses this machine: the mail identity and machine the host reports, and the ids the console
    /// server gives for the signed-in user (blank until fetched or when the server does not answer).
    /// </summary>
    public class IdentityManager
    {
        public static IdentityManager Instance { get; } = new IdentityManager();

        public string EmailAddress { get; private set; }
        public string UserName { get; private set; }
        public string MachineName { get; private set; }
        public string ConsoleOrgId { get; private set; }
        public string ConsoleUserId { get; private set; }
        public string ConsolePlanId { get; private set; }

        public void UpdateEmailIdentifier(string email, string name)
        {
            EmailAddress = email;
            UserName = name;
        }

        public void UpdateMachineIdentifier(string machineName)
        {
            MachineName = machineName;
        }

        /// <summary>
        /// Reads the console's user configuration with the given authentication cookies and keeps its ids.
        /// </summary>
        public void RefreshConsoleIdentifiers(string consoleUrl, Dictionary<string, string> authCookies)
        {
            // Blanking first means a skipped or failed refresh leaves null ids, never values from
            // an earlier call.
            ConsoleOrgId = ConsoleUserId = ConsolePlanId = null;
            if (string.IsNullOrEmpty(consoleUrl) || authCookies == null || authCookies.Count == 0)
                return;

            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers.Add(HttpRequestHeader.UserAgent, EnvironmentInfo.AdminClientUserAgent);
                    // Cookies go in one header as name=value pairs joined by semicolons in the
                    // dictionary's order, e.g. cookies a=1 and b=2 give "a=1;b=2".
                    client.Headers.Add(HttpRequestHeader.Cookie, string.Join(";", authCookies.Select(c => c.Key + "=" + c.Value)));
                    byte[] json = client.DownloadData(consoleUrl.TrimEnd('/') + "/v1/user/configuration");
                    var ids = (ConsoleIdentifiers)new DataContractJsonSerializer(typeof(ConsoleIdentifiers)).ReadObject(new MemoryStream(json));
                    ConsoleOrgId = ids.OrganizationId;
                    ConsoleUserId = ids.UserId;
                    ConsolePlanId = ids.PlanId;
                }
            }
            catch (Exception ex)
            {
                // Network and parse errors are logged and swallowed, so callers see null ids
                // rather than an exception.
                LocalLogger.Instance.Error(ex, "Console identifiers could not be read.");
            }
        }

        [DataContract]
        private class ConsoleIdentifiers
        {
            /// <summary>
            /// Member names match the JSON keys; a key absent from the response leaves its property
            /// null.
            /// </summary>
            [DataMember(Name = "organizationId")] public string OrganizationId { get; set; }
            [DataMember(Name = "userId")] public string UserId { get; set; }
            [DataMember(Name = "planId")] public string PlanId { get; set; }
        }
    }
}

/*
 * Fetches the user configuration over HTTP and caches it in a process-wide singleton. Reading
 * Configuration takes a lock and reuses the cached object while it is fresh. Otherwise it
 * downloads JSON from the EngageUrl setting, sending the entries of AuthCookies, and deserializes
 * it into a CECConfig. AuthCookies must be filled before a download can happen. AllowOverride
 * reads Configuration, so it can trigger a download.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECDirect
    {
        private static CECDirect m_singleton = new CECDirect();
        /// <summary>
        /// Serializes reads of Configuration so only one download runs at a time; a thread waiting
        /// behind a successful download then gets the cached value.
        /// </summary>
        private object _comLock;

        private CECConfig m_configuration;
        private DateTime m_configUpdateTimestamp;

        private CECDirect()
        {
            _comLock = new object();
        }

        public static CECDirect Instance
        {
            get { return m_singleton; }
        }

        public Dictionary<string, string> AuthCookies { get; set; }

        /// <summary>
        /// Returns engage configuration
        /// </summary>
        public CECConfig Configuration
        {
            get
            {
                lock (_comLock)
                {
                    // Seconds; defaults to 1800, that is 30 minutes; -1 is Never.
                    int syncInterval = LocalSettings.Value<int>("SyncInterval", 1800);
                    if (m_configuration != null)
                    {
                        // If we already have the current configuration, don't bother downloading it again
                        if (syncInterval < 0 || (DateTime.Now - m_configUpdateTimestamp).TotalSeconds + 60 <= syncInterval)
                        {
                            return m_configuration;
                        }
                    }

                    // Without cookies nothing is fetched and null is returned, even if a stale
                    // configuration is still held in the field.
                    if (AuthCookies == null || AuthCookies.Count <= 0)
                    {
                        return null;
                    }

                    using (WebClient client = new WebClient())
                    {
                        // Cookies are joined as name=value pairs, each ending in a semicolon, e.g.
                        // a=1;b=2; for two entries.
                        string cookiestring = "";
                        foreach (KeyValuePair<string, string> cookie in AuthCookies)
                        {
                            cookiestring += cookie.Key + "=" + cookie.Value + ";";
                        }
                        client.Headers.Add(HttpRequestHeader.UserAgent, String.Format("Mozilla/5.0 (Windows; U; MSIE 9.0; Windows NT 9.0; en-US) [{0}]", EnvironmentInfo.AdminClientUserAgent));
                        client.Headers.Add(HttpRequestHeader.Cookie, cookiestring);

                        // Slashes are trimmed from both ends and one is appended, so the setting
                        // works with or without a trailing slash before the API path is added.
                        string url = LocalSettings.Value("EngageUrl", null).Trim(new char[] { '/' }) + "/";

                        var proxy = WebRequest.DefaultWebProxy;
                        if (proxy.IsBypassed(new Uri(url)) == false)
                        {
                            client.Proxy = proxy;
                            client.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                        }

                        try
                        {
                            string json = client.DownloadString(url + "v1/user/configuration");
                            m_configuration = JsonConvert.DeserializeObject<CECConfig>(json);
                            m_configUpdateTimestamp = DateTime.Now;
                        }
                        catch (Exception)
                        {
                            // Any download or parse failure clears the cache, so the next read
                            // skips the freshness check and tries again.
                            m_configuration = null;
                        }
                    }

                    return m_configuration;
                }
            }

            set
            {
                // Assigns without the lock and without touching the timestamp, so the assigned
                // value is judged against the last download's time. Before any download it counts
                // as stale unless SyncInterval is negative.
                m_configuration = value;
            }
        }

        public bool AllowOverride
        {
            get
            {
                bool allowOverride = false;
                CECConfig config = Configuration;
                if (config != null)
                {
                    // The first policy whose name matches, ignoring case, and that has at least
                    // one value decides. Only its first value counts, and only the text true in
                    // any case yields true. A missing configuration or no such policy yields
                    // false.
                    foreach (CECPolicy policy in config.policies)
                    {
                        if (String.Compare(policy.name, "AllowAdminPolicyToOverride", true) == 0)
                        {
                            if (policy.values.Length > 0)
                            {
                                allowOverride = (String.Compare(policy.values[0].value, "true", true) == 0);
                                break;
                            }
                        }
                    }
                }
                return allowOverride;
            }
        }
    }
}

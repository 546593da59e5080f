namespace Galsarel.Diagnostics.Client
{
    using System;
    using System.Windows.Forms;
    using System.Net;
    using System.Text;
    using System.Runtime;
    using System.Linq;
    using System.Globalization;
    using Galsarel.General.Configuration;
    using Galsarel.General.Resources;
    using Galsarel.General.Utilities;
    using Galsarel.General;

    /// <summary>
    /// Sends events as image-request hits over HTTP with an __utma cookie value built from the
    /// machine and the session.
    /// </summary>
    public class GoogleAnalyticsAPI
    {
        /// <summary>
        /// Get/set the current session state.
        /// </summary>
        private SessionState Session { get; set; }

        /// <summary>
        /// Get/set the current product,
        /// </summary>
        private AnalyticsProduct Product { get; set; }

        /// <summary>
        /// Create a new Google Analytics object.
        /// </summary>
        /// <param name="product">The product trackig information.</param>
        public GoogleAnalyticsAPI(AnalyticsProduct product)
        {
            Product = product;
            // Spaces are removed from the product name so it can serve as the cookie domain.
            Session = new SessionState(Product.ProductName.Replace(" ", string.Empty));
        }

        /// <summary>
        /// Start tracking.
        /// </summary>
        public void Start()
        {
            Session.BeginSession();
        }

        /// <summary>
        /// Stop tracking.
        /// </summary>
        public void Stop()
        {
            Session.EndSession();
        }

        private string Escape(string value)
        {
            return Uri.EscapeDataString(value);
        }

        private string GetUserAgent()
        {
            string osVersion = Environment.OSVersion.ToString();
            // True only for a 32-bit process on a 64-bit OS, which adds "; WOW64" to the user
            // agent.
            bool wow64Present = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
            string dotNetVersion = string.Format(".NET CLR {0}", Environment.Version.ToString());

            return string.Format("{0}/{1} ({2}; {3}{4})", Product.ProductName, Product.ProductVersion, osVersion, dotNetVersion, wow64Present ? "; WOW64" : "");
        }

        /// <summary>
        /// Fire and forget: the request is started asynchronously and the response is not waited
        /// for.
        /// </summary>
        public void TrackEvent(string form, string category, string action)
        {
            HttpWebRequest request =
                WebRequest.Create(BuildUrl(Session, form, category, action))
                as HttpWebRequest;

            request.UserAgent = GetUserAgent();

            // The request is passed as the async state so the callback can end the call on it.
            request.BeginGetResponse(Callback, request);
        }

        /// <summary>
        /// Callback when we are done with the call.
        /// </summary>
        /// <param name="result"></param>
        private void Callback(IAsyncResult result)
        {
            try
            {
                HttpWebResponse response =
                    (result.AsyncState as HttpWebRequest).EndGetResponse(result)
                    as HttpWebResponse;

                // Closing the response releases the connection; the body is not read.
                response.Close();
            }
            catch (Exception)
            {
                // Suppress any and all analytics system exceptions.
            }
        }
        
        private string GetCecOrgId()
        {
            return GetConsoleId("ConsoleOrganization", "Last console organization identifier", IdentityManager.Instance.ConsoleOrgId);
        }

        private string GetCecUserId()
        {
            return GetConsoleId("ConsoleUser", "Last console user identifier", IdentityManager.Instance.ConsoleUserId);
        }

        private string GetCecPlanId()
        {
            return GetConsoleId("ConsolePlan", "Last console plan identifier", IdentityManager.Instance.ConsolePlanId);
        }

        /// <summary>
        /// A non-blank value from the identity manager is stored as the new setting; a blank one
        /// falls back to the stored value, and "Undefined" is used when both are blank.
        /// </summary>
        private string GetConsoleId(string settingName, string settingDescription, string defaultValue)
        {
            // On console failure, fall back to the last good setting value.
            string id = defaultValue;
            string orgIdSetting = LocalSettings.Value(settingName, "");
            if (string.IsNullOrWhiteSpace(id))
                id = orgIdSetting;
            else if (id != orgIdSetting)
            {
                // Adds the setting before updating it so the update has an entry to change.
                LocalSettings.Instance.AddSetting(settingName, "Logging", false, id, "", settingDescription, false);
                LocalSettings.Instance.UpdateSetting(settingName, id, false, false);
            }
            if (string.IsNullOrWhiteSpace(id))
                id = "Undefined";
            return id;
        }

        private string GetOutlookVersion()
        {
            return "Outlook" + EnvironmentInfo.OutlookMajorVersion;
        }

        private string BuildBaseUrl(SessionState session, string form, string category, string action)
        {
            // A new Random per call supplies the utmn cache-busting number.
            Random random = new Random();

            // The "AnalyticsUrl" setting points the hits at another collector, such as one on this machine.
            StringBuilder url = new StringBuilder(LocalSettings.Value("AnalyticsUrl", "http://www.google-analytics.com/__utm.gif?"));

            url.AppendFormat("utmac={0}", Product.ApplicationId);
            url.AppendFormat("&utmwv={0}", "5.3.2");
            url.AppendFormat("&utmhn={0}", "Galsarel");
            url.AppendFormat("&utmcs={0}", "UTF-8");

            Screen screen = Screen.PrimaryScreen;
            // Reports the primary screen's resolution, e.g. "&utmsr=1920x1080".
            url.AppendFormat("&utmsr={0}x{1}", screen.Bounds.Width, screen.Bounds.Height);
            url.AppendFormat("&utmsc={0}-bit", screen.BitsPerPixel);
            url.AppendFormat("&utmul={0}", CultureInfo.CurrentCulture.Name.ToLower());

            url.AppendFormat("&utmdt={0}", Escape(category + " - " + action));
            url.AppendFormat("&utmr={0}", "-");
            url.AppendFormat("&utmp={0}", Escape(form));
            url.AppendFormat("&utmn={0}", random.Next());

            // Before BeginSession runs, __utma is null and a placeholder text is sent instead.
            if(session.__utma != null)
            url.AppendFormat("&utmcc={0}",
                Escape(string.Format("__utma={0}",
                   session.__utma.Value)));
            else url.AppendFormat("&utmcc={0}",
                Escape(string.Format("__utma={0}",
                       "UTMA is null")));

            url.AppendFormat("&utmt={0}", "event");

            return url.ToString();
        }

        private string BuildUrl(SessionState session, string form, string category, string action)
        {
            // Build the basics
            StringBuilder url = new StringBuilder(BuildBaseUrl(session, form, category, action));
            // Extended data: object 5 holds form, category and action; object 8 names the custom
            // variables; object 9 carries their values in the same order.
            url.AppendFormat("&utme={0}",
                string.Format("5({0}*{1}*{2})8(OutlookVersion*Tenant*Jammer*Plan)9({3}*{4}*{5}*{6})", form, category, action, GetOutlookVersion(), GetCecOrgId(), GetCecUserId(), GetCecPlanId()));

            return url.ToString();
        }

        public void FlushEvents()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Always reports true; Start is called in the LoggingManager constructor.
        /// </summary>
        public bool IsStarted { get { return true; } }
       
        [Serializable]
        private class SessionState
        {
            private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            /// <summary>
            /// Get the session cookie value.
            /// </summary>
            public Cookie __utma { get; private set; }

            /// <summary>
            /// Get the cookie identifier.
            /// </summary>
            private int CookieID { get; set; }

            /// <summary>
            /// Get the user ID.
            /// </summary>
            public string UserID { get; private set; }

            /// <summary>
            /// Get the start time.
            /// </summary>
            public string StartTime { get; private set; }

            /// <summary>
            /// Get the previous start time.
            /// </summary>
            public string PreviousStartTime { get; private set; }

            /// <summary>
            /// Get the current session start time.
            /// </summary>
            public string SessionStartTime { get; private set; }

            /// <summary>
            /// Get the session count.
            /// </summary>
            public int SessionCount { get; private set; }

            /// <summary>
            /// Get the cookie domain.
            /// </summary>
            public string Domain { get; private set; }

            /// <summary>
            /// The user ID is a string hash of user and machine details, so it stays the same
            /// across runs on the same machine only while the string hash is stable.
            /// </summary>
            public SessionState(string domain)
            {
                UserID = GenerateUID();
                // The hash text is always a valid int, so this parse does not fail.
                CookieID = int.Parse(UserID);
                SessionCount = 0;
                // StartTime is fixed for the object's lifetime and PreviousStartTime begins equal
                // to it.
                StartTime = GenerateTimestamp(DateTime.Now);
                PreviousStartTime = StartTime;
                Domain = domain;
            }

            /// <summary>
            /// Begin a session.
            /// </summary>
            public void BeginSession()
            {
                // Each begin refreshes the session start, increments the count and rebuilds the
                // cookie from the new values.
                SessionStartTime = GenerateTimestamp(DateTime.Now);
                SessionCount++;
                GenerateUtmaCookie();
            }

            /// <summary>
            /// End a session.
            /// </summary>
            public void EndSession()
            {
                // Decrement the session count and remember the session start time
                // as the previous start time.
                if(SessionCount > 0)
                    SessionCount--;
                // Records this session's start as the previous start; the cookie keeps its value
                // until the next BeginSession.
                PreviousStartTime = SessionStartTime;
            }

            /// <summary>
            /// Generate an ID derived from the user and machine.
            /// </summary>
            /// <returns></returns>
            private string GenerateUID()
            {
                return string.Concat(Environment.UserName, Environment.UserDomainName, Environment.SystemDirectory, Environment.OSVersion, Environment.MachineName).GetHashCode().ToString();
            }

            /// <summary>
            /// Generate a timestamp for the given date-time.
            /// </summary>
            /// <param name="dateTime">The date time.</param>
            /// <returns>The timestamp.</returns>
            private string GenerateTimestamp(DateTime dateTime)
            {
                // Seconds since 1970-01-01 from local time, rounded to the nearest second, e.g.
                // 86400.4 gives "86400".
                return Convert.ToInt64((dateTime - Epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Generate the __utma cookie.
            /// </summary>
            private void GenerateUtmaCookie()
            {
                // Value format: "cookieId.userId.start.previousStart.sessionStart.count"; the
                // cookie ID and user ID are the same number.
                __utma = new Cookie(
                    "__utma",
                    string.Format("{0}.{1}.{2}.{3}.{4}.{5}",
                        CookieID,
                        UserID,
                        StartTime,
                        PreviousStartTime,
                        SessionStartTime,
                        SessionCount),
                    "/",
                    Domain);

                __utma.Expires = DateTime.Now.AddYears(5);
            }
        }
    }
}

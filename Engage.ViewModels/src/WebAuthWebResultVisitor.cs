namespace Engage.ViewModels
{
    using ZenvoLin;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Writes a captured browser result into a web sign-in field. String fields are ignored.
    /// </summary>
    public class WebAuthWebResultVisitor : IAuthFieldVisitor
    {
        private int m_statusCode;
        private string m_url;
        private string m_headers;
        private string m_cookies;
        private string m_emailAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebAuthWebResultVisitor" /> class.
        /// </summary>
        /// <param name="statusCode">The status code.</param>
        /// <param name="url">The URL.</param>
        /// <param name="headers">The headers.</param>
        /// <param name="cookies">The cookies.</param>
        /// <param name="emailAddress">Use only for SharePoint forms authentication.  
        /// If you are accessing a library that is utilzing the "Auth/Passiv Redirect (non-Federated)" SharePoint forms authentication, then pass a valid email address, it will be used for login.</param>
        public WebAuthWebResultVisitor(int statusCode, string url, string headers, string cookies, string emailAddress)
        {
            m_statusCode = statusCode;
            // Nulls become empty strings so that Contains, EndsWith and concatenation below never
            // see null. An empty email appends nothing.
            m_url = url ?? String.Empty;
            m_headers = headers ?? String.Empty;
            m_cookies = cookies ?? String.Empty;
            m_emailAddress = emailAddress ?? String.Empty;
        }

        /// <summary>
        /// A web sign-in; for an Engage (CEC) login the user's mail address is given for an "email=" URL.
        /// </summary>
        public WebAuthWebResultVisitor(int statusCode, string url, string headers, string cookies, bool isCecLogin)
            : this(statusCode, url, headers, cookies, isCecLogin ? Galsarel.General.Utilities.IdentityManager.Instance.EmailAddress : null)
        {
        }

        /// <summary>
        /// Visits the StringField.
        /// </summary>
        /// <param name="field">The field.</param>
        public override void visitStringField(IStringField field)
        {
        }

        /// <summary>
        /// Visits the WebField.
        /// </summary>
        /// <param name="field">The field.</param>
        public override void visitWebField(IWebField field)
        {
            var rwResult = field.getWebResult().getWebRWResult();            
            WebAuthenticationHint_List hints = field.getHints();
            // Decided once from the cookies, and applied to every hint in the loop.
            bool isNewFormatHint = (m_cookies.Contains(".AspNet.Federation"));

            foreach (WebAuthenticationHint hint in hints)
            {
                string hintUrl = hint.webResultHint.getRequestUrl().std_str();
                int hintStatusCode = hint.webResultHint.getStatusCode();

                if (!string.IsNullOrEmpty(hintUrl))
                {
                    // A status code of 0 counts as both redirect and OK, so such a hint matches
                    // under either cookie format.
                    bool isRedirect = hintStatusCode == 302 || hintStatusCode == 0;
                    bool isOk = hintStatusCode == 200 || hintStatusCode == 0;

                    //Use New hint format .AspNet.Federation for checking for 302 redirects. hintUrl is the URL where we were redirected to.
                    //Use Old hint format for checking 200 OK statuses.  hintUrl is the URL where we were not redirected to and is usually an HTML page but we need the 200 OK status.
                    if ((isNewFormatHint && isRedirect) || (!isNewFormatHint && isOk))
                    {
                        if (IsValidHttpUrlFormat(hintUrl))
                        {
                            // Each matching hint overwrites m_url, so the last valid match in list
                            // order wins. If none matches, the URL given to the constructor is
                            // kept.
                            m_url = hintUrl;

                            // Only SharePoint 2010 & 2013 No Fed forms based authentication is supported via QueryString Username exchange
                            if (m_url.ToLowerInvariant().EndsWith("email="))
                            {
                                m_url += m_emailAddress;
                            }
                            // SharePoint 2013 With Fed claims based authentication, the email address is not needed, but we need to handle the ?auth=external redirecty
                            else if (m_url.ToLowerInvariant().EndsWith("external"))
                            {
                                // For example, a URL ending in "external" is sent on as one ending
                                // in "external?".
                                m_url += "?";
                            }
                        }
                   }
                }
            }            

            // The status code always comes from the constructor, even when the URL was taken from
            // a hint.
            rwResult.setRequestUrl(new SyncString(m_url));
            rwResult.setStatusCode(m_statusCode);
            rwResult.setCookies(MakeSyncStringMap(m_cookies));
            rwResult.setResponseHeaders(MakeSyncStringMap(m_headers));
        }

        private bool IsValidHttpUrlFormat(string url)
        {
            Uri uri;
            // Relative URLs and any scheme other than http or https are rejected.
            return (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));
        }

        /// <summary>
        /// Makes a SyncStringMap from a String in the format of key/value pairs delimited by the ';' char with each key and value delimited by a '=' char.
        /// </summary>
        /// <param name="s">The string to convert to a SyncStringMap.</param>
        /// <returns></returns>
        private static SyncStringMap MakeSyncStringMap(string s)
       {
          var map = new SyncStringMap();

          if (!string.IsNullOrEmpty(s))
          {
              string[] entries = s.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
             foreach (var entry in entries)
             {
                // The limit of 2 keeps any further '=' inside the value. For example, "a=1; b =
                // x=y ;c" gives a→1 and b→x=y, while "c" is dropped. "k=" and "=v" split into one
                // part and are dropped too. Keys or values that trim to empty are skipped.
                string[] mapKeyValue = entry.Split("=".ToCharArray(), 2, System.StringSplitOptions.RemoveEmptyEntries);
                if (mapKeyValue.Length == 2)
                {
                    string key = mapKeyValue[0].Trim();
                    string value = mapKeyValue[1].Trim();
                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                    {
                        map.Add(
                            new KeyValuePair<SyncString, SyncString>(
                                new SyncString(key), new SyncString(value)
                            )
                        );
                    }
                }
             }
          }
          return map;
       }
    }
}

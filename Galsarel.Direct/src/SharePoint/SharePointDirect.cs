/*
 * Runs document and folder searches against SharePoint sites and checks site state over HTTP, as
 * one shared instance that answers view messages. An EvaluateDocuments message first sends a HEAD
 * probe to learn the server version, then runs either the SOAP search for 2010 servers or the REST
 * search, and each matching row is broadcast to the search view as its own SearchDocsResult
 * message. A WebIdentityChanged message replaces the cookies cached for an account URL. Those
 * cookies are shared by every outgoing request through GetCookieContainerForAccount, which reads
 * them under one lock and fetches them on a miss. When no cookies are found, a credential stored
 * in local settings, or else the current Windows credentials, is used. The class also checks
 * stored change tokens by age and with the server, and opens documents through a COM handler, the
 * shell or a download.
 */
namespace Galsarel.Direct.SharePoint
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.Text;
    using System.Xml.Linq;
    using Galsarel.Diagnostics;
    using Galsarel.Diagnostics.Client;
    using Galsarel.General;
    using Galsarel.General.Configuration;
    using Galsarel.General.Messenger;
    using Galsarel.General.MessengerArgs;
    using Galsarel.Direct.Search;

    public class SharePointDirect
    {
        /// <summary>
        /// Lock object for _cookieList. Every read and write of the cookie cache, in
        /// GetCookieContainerForAccount and ProcessWebIdentityChange, runs inside a lock on this
        /// object. The fetch on a cache miss reaches ProcessWebIdentityChange while the lock is
        /// already held, which works because the lock is reentrant for the same thread.
        /// </summary>
        private object _lockWebIdentityLists;
        /// <summary>
        /// Cookie cache: account URL mapped to cookie name and cookie value. Lookups match by
        /// prefix, so one entry serves every site URL that starts with its key, ignoring case.
        /// </summary>
        private Dictionary<string, Dictionary<string,string>> _cookieList;

        /// <summary>
        /// The constructor is private, so the only instance is the static one below. Registering
        /// here means the handler is subscribed once, for exactly the two messages that
        /// MessageHandler switches on.
        /// </summary>
        private SharePointDirect()
        {
            _lockWebIdentityLists = new object();
            _cookieList = new Dictionary<string, Dictionary<string, string>>();

            ViewMessenger.Register(ViewTarget.SharePointDirect, MessageHandler, ViewMessage.EvaluateDocuments, ViewMessage.WebIdentityChanged);
        }

        /// <summary>
        /// Built by the static initializer, so construction and messenger registration happen when
        /// the type is first used.
        /// </summary>
        private static SharePointDirect m_singleton = new SharePointDirect();
        public static SharePointDirect Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// Public route into the same cache update that a WebIdentityChanged message triggers. A
        /// null args is ignored.
        /// </summary>
        public void GetCookieForUploadItemSearch(WebIdentityChangedArgs args)
        {
            ProcessWebIdentityChange(args);
        }

        /// <summary>
        ///  Return _cookieContainer for POST/GET/Search directly (outside of HermesDirect)
        /// </summary>
        public CookieContainer GetCookieContainerForAccount(string siteUrl, string methodName = "not specified")
        {
            // An empty URL returns null rather than an empty container. Callers test for both null
            // and Count before applying cookies.
            if (string.IsNullOrEmpty(siteUrl))
            {
                return null;
            }
            // A new container is filled on each call, so callers never receive the cached
            // dictionary itself.
            var _cookies = new CookieContainer();
            lock (_lockWebIdentityLists)
            {
                try
                {
                    //
                    // Find the cookie list that is needed for this site:
                    //
                    var relevantCookieList = _cookieList.FirstOrDefault(x => !string.IsNullOrEmpty(x.Key) && siteUrl.StartsWith(x.Key, StringComparison.InvariantCultureIgnoreCase));
                    //
                    // Check if we need to fetch a cookie for this domain:
                    if (relevantCookieList.Value == null)
                    {
                        // On a miss, cookies are fetched and stored under siteUrl itself, so the
                        // repeated lookup matches by exact prefix. If the fetch yields no cookies,
                        // nothing is stored, and the next call fetches again.
                        ResetCookieForSite(siteUrl);
                        relevantCookieList = _cookieList.FirstOrDefault(x => !string.IsNullOrEmpty(x.Key) && siteUrl.StartsWith(x.Key, StringComparison.InvariantCultureIgnoreCase));
                    }
                    //
                    // Add the cookies (now, if not before) to the container:
                    if (relevantCookieList.Value != null)
                    {
                        foreach (var cookie in relevantCookieList.Value)
                        {
                            // Every cookie is scoped to siteUrl. A URL that Uri cannot parse
                            // throws here; the catch logs it, and the container is returned with
                            // whatever was added before the failure.
                            _cookies.Add(new Uri(siteUrl), new Cookie(cookie.Key, cookie.Value));
                        }
                    }
                    else
                    {
                        LoggingManager.Instance.Warn(string.Format("GetCookieContainerForAccount:releventCookieList is empty for site ='{0}' method called by {1}", siteUrl, methodName));
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(string.Format("{0} threw an exception:\n{1}", "GetCookieContainerForAccount", ex.Message));
                }
            }
            // Returned even after an exception, so it may be empty. Callers treat Count == 0 as
            // "no cookies".
            return _cookies;
        }


        /// <summary>
        /// Asks HermesDirect for the account's cookie string, parses it and stores it in the cache.
        /// Returns false only when cookies came back without a "FedAuth" entry. It returns true
        /// when the string was empty or when an exception occurred.
        /// </summary>
        private bool ResetCookieForSite(String accountUrl)
        {
            string cookieStr = null;
            try
            {
                cookieStr = Hermes.HermesDirect.Instance.GetAccountcookies(accountUrl, null);
                if (!string.IsNullOrEmpty(cookieStr))
                {
                    // The site URL becomes the AccountUrl of the parsed args, and that URL is the
                    // cache key ProcessWebIdentityChange stores under.
                    WebIdentityChangedArgs args = ExtractCookies(cookieStr, accountUrl);

                    // Called through Instance, which is this same singleton. It replaces any
                    // earlier entry for this URL.
                    Instance.GetCookieForUploadItemSearch(args);
                    // The FedAuth check only decides the log level and the return value. Whatever
                    // cookies were parsed are cached either way.
                    var isFedAuthCookiesValid = args.Cookie.ContainsKey("FedAuth");
                    var cookieNames = string.Join(", ", args.Cookie.Keys);
                    if (!isFedAuthCookiesValid)
                    {
                        LoggingManager.Instance.Error(string.Format("{0} FedAuth cookies is missing in:\n{1} for site:\n{2}", "ResetCookieForSite::", cookieNames, accountUrl));
                    }
                    LoggingManager.Instance.Debug(string.Format("{0} site:{1} cookies:\n{2}", "ResetCookieForSite::", accountUrl, cookieNames));

                    return isFedAuthCookiesValid;
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "ResetCookieForSite::", ex.Message));
            }
            return true;
        }

        /// <summary>
        /// Turns a "name=value; name=value" header string into WebIdentityChangedArgs. Splitting
        /// any non-null string gives at least one element, so args are created for every non-null
        /// input. For example, "FedAuth=abc; rtFa=x=y; flag" gives FedAuth → "abc" and rtFa →
        /// "x=y", and "flag" is dropped. Names are trimmed; values are kept as split.
        /// </summary>
        private WebIdentityChangedArgs ExtractCookies(string cookieStr, string siteUrl)
        {
            WebIdentityChangedArgs e = null;
            try
            {
                var cookies = cookieStr.Split(new char[] { ';' });
                if (cookies.Length>0)
                {
                    e = new WebIdentityChangedArgs();
                    var cookie = new Dictionary<string, string>();
                    foreach (var s in cookies)
                    {
                        // A split limit of 2 keeps any '=' inside the value. For example, "a=b=c"
                        // gives key "a" and value "b=c". A repeated cookie name replaces the
                        // earlier one, so the last occurrence wins. A segment without '=' is skipped.
                        var pair = s.Split(new char[] {'='}, 2);
                        if (pair.Length > 1)
                        {
                            if (cookie.ContainsKey(pair[0].Trim()))
                            {
                                cookie.Remove(pair[0].Trim());
                            }
                            cookie.Add(pair[0].Trim(), pair[1]);
                        }
                    }
                    e.AccountUrl = siteUrl;
                    e.Cookie = cookie;
                }
                return e;
            }
            catch (Exception)
            {
            }
            // Reached only after an exception, such as a null cookieStr, so callers get null
            // instead of an exception.
            return null;
        }

        /// <summary>
        /// Looks up the local setting "Encrypted_" plus the host name and splits it at the first
        /// "::::" into user name and password. For example, "user::::pa::::ss" gives user "user"
        /// and password "pa::::ss". This method applies no transform to the stored value. A missing
        /// setting or a missing separator returns null.
        /// </summary>
        public NetworkCredential GetNetworkCredential(string hostName)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                return null;
            }
            NetworkCredential credential = null;
            String encryptionSettingsKey = "Encrypted_" + hostName;
            if (LocalSettings.Instance.Exists(encryptionSettingsKey))
            {
                String encryptedValue = LocalSettings.Value<String>(encryptionSettingsKey);
                if (encryptedValue.Contains("::::"))
                {
                    string username = encryptedValue.Substring(0, encryptedValue.IndexOf("::::"));
                    string password = encryptedValue.Substring(encryptedValue.IndexOf("::::") + 4);
                    credential = new NetworkCredential(username, password);
                }
            }
            return credential;
        }

        /// <summary>
        /// REST search through /_api/search/query. A location search asks for containers such as
        /// libraries and folders, and a document search asks for documents. Each accepted row is
        /// broadcast by ProcessSpSearchJson, and the return value says whether any message reached
        /// the view.
        /// </summary>
        public bool StartSearch(string searchJobId, int pageNumber, string siteUrl, string query, string locationUrl, bool isLocationSearch, bool mock = false)
        {
            var isResultSent = false;

            var maxResultCount = 30;
            // 30 rows per page with a 0-based start row, so page 2 starts at row 60.
            int startRow = maxResultCount * pageNumber; //set 0-based for usage in query string
            var locationType = isLocationSearch
                ? "IsDocument:false"
                : "IsDocument:true";
            // The user's text is an OData string (a quote doubled) carried in the query string.
            var searchUrl = string.Format("{0}/_api/search/query?rowlimit={2}&startrow={3}&querytext='{1} {4} Path:\"{5}\"'", siteUrl, Uri.EscapeDataString((query ?? string.Empty).Replace("'", "''")), maxResultCount.ToString(), startRow.ToString(), locationType, locationUrl);
            // Up to five attempts in total: the loop condition decrements before testing, so it
            // runs for the values 5, 4, 3, 2 and 1. Only a timeout causes another attempt.
            var retryTimes = 5;
            bool isTimeout = false;
            // The digest is fetched once and reused on retries. If GetFormDigestValue returns an
            // empty string, the next attempt fetches it again.
            var currFormDigestVal = String.Empty;
            do
            {
                isTimeout = false;
                // With mock set, no request is made. isResultSent stays false, so the
                // connection-error broadcast below is sent.
                if (!mock)
                {
                    HttpWebRequest request = null;
                    NetworkCredential credential = null;
                    bool cookiesAppliedOk = false;

                    request = WebRequest.Create(searchUrl) as HttpWebRequest;

                    request.Method = "GET";
                    request.Accept = "application/json;odata=verbose";
                    if (String.IsNullOrEmpty(currFormDigestVal))
                    {
                        currFormDigestVal = GetFormDigestValue(siteUrl);
                    }
                    request.Headers.Set("X-RequestDigest", currFormDigestVal);

                    request.UserAgent = @"Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";

                    // Cookies and stored NTLM credentials can both be attached. Default Windows
                    // credentials are used only when neither is available.
                    var readyCookies = GetCookieContainerForAccount(siteUrl, "StartSearch");
                    if (readyCookies != null && readyCookies.Count > 0)
                    {
                        request.CookieContainer = readyCookies;
                        cookiesAppliedOk = true;
                    }

                    credential = GetNetworkCredential((new Uri(siteUrl)).Host);
                    if (credential != null)
                    {
                        var credentialCache = new CredentialCache();
                        credentialCache.Add(new Uri(siteUrl), "NTLM", credential);
                        request.Credentials = credentialCache;
                    }
                    else if(!cookiesAppliedOk)
                    {
                        request.UseDefaultCredentials = true;
                    }

                    // The system proxy is set only for URLs it does not bypass, and it
                    // authenticates with the process's default network credentials.
                    IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
                    if (!defaultProxy.IsBypassed(new Uri(searchUrl)))
                    {
                        request.Proxy = defaultProxy;
                        request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }

                    //
                    // Extract Response:
                    //
                    try
                    {
                        using (WebResponse response = request.GetResponse())
                        {
                            using (Stream stream = response.GetResponseStream())
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    // Verbose OData wraps the payload in a "d" object. The result
                                    // rows sit several levels below it.
                                    var resultJson = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd())["d"];
                                    Newtonsoft.Json.Linq.JArray jarr;
                                    try
                                    {
                                        // A missing node along this path yields a null token, and
                                        // indexing it throws. The catch turns that into an empty
                                        // array, which ProcessSpSearchJson reports as a null
                                        // result.
                                        jarr = (Newtonsoft.Json.Linq.JArray)resultJson["query"]["PrimaryQueryResult"]["RelevantResults"]["Table"]["Rows"]["results"];
                                    }
                                    catch (Exception parseEx)
                                    {
                                        LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "StartSearch", parseEx.Message));
                                        jarr = new Newtonsoft.Json.Linq.JArray();
                                    }
                                    var resultsSentCount = 0;
                                    isResultSent = ProcessSpSearchJson(searchJobId, locationUrl, jarr, maxResultCount, isLocationSearch, ref resultsSentCount);
                                    reader.Close();
                                }
                                stream.Close();
                            }
                            response.Close();
                        }
                    }
                    catch (WebException webEx)
                    {
                        // A timeout is detected by the status name, and it only sets the flag that
                        // lets the loop retry. Any other WebException ends the loop, and only a
                        // 403 response is logged.
                        if (webEx.Status.ToString().ToLower() == "timeout")
                        {
                            isTimeout = true;
                        }
                        else if ((webEx.Response != null) && ((HttpWebResponse)webEx.Response).StatusCode == HttpStatusCode.Forbidden)
                        {
                            LoggingManager.Instance.Error(string.Format("{0} for searchUrl {1} threw WebException:\n{2}", "StartSearch", searchUrl, webEx.StackTrace.ToString()));
                        }

                    }
                    catch (Exception ex)
                    {
                        LoggingManager.Instance.Error(string.Format("{0} for searchUrl {1} threw WebException:\n{2}", "StartSearch", searchUrl, ex.StackTrace.ToString()));
                    }
                }
            } while ((--retryTimes) > 0 && isTimeout);
            // Nothing was sent: a timeout on the final attempt is reported as IsTimeoutError, and
            // every other case as IsConnectionError. Both log the TimeoutError gesture.
            if (isResultSent == false)
            {
                if (isTimeout == true)
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.TimeoutError));
                    ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsTimeoutError = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                }
                else
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.TimeoutError));
                    ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsConnectionError = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                }
            }
            return isResultSent;
        }

        /// <summary>
        /// Reads each result row's Key/Value cells into fields and broadcasts the rows that lie
        /// under locationUrl and match the kind of search. resultsSentCount counts the broadcasts,
        /// and the return value tells StartSearch whether the view has already been answered.
        /// </summary>
        private bool ProcessSpSearchJson(string searchJobId, string locationUrl, Newtonsoft.Json.Linq.JArray jarr, int maxResultCount, bool isLocationSearch, ref int resultsSentCount)
        {
            var isResultSent = false;
            if (jarr.Any())
            {
                foreach (Newtonsoft.Json.Linq.JObject row in jarr)
                {
                    var isContainer = false;
                    var isLibraryContentClass = false;
                    string contentClass = string.Empty;
                    string siteName = string.Empty;
                    string path = string.Empty;
                    string title = string.Empty;
                    string size = string.Empty;
                    string highlight_summary = string.Empty;

                    // Each row carries its properties as a "Cells.results" array of objects with
                    // Key and Value. Keys that are not listed here are ignored.
                    foreach (Newtonsoft.Json.Linq.JToken cell in (Newtonsoft.Json.Linq.JArray)row["Cells"]["results"])
                    {
                        var key = cell["Key"].ToString();
                        if (key == "IsContainer")
                        {
                            // A value that cannot be parsed leaves isContainer false.
                            bool.TryParse(cell["Value"].ToString(), out isContainer);
                        }
                        if (key == "contentclass")
                        {
                            isLibraryContentClass = (cell["Value"].ToString()).Equals("STS_List_DocumentLibrary", StringComparison.InvariantCultureIgnoreCase);
                        }
                        else if (key == "SiteName")
                        {
                            siteName = cell["Value"].ToString();
                        }
                        else if (key == "Path")
                        {
                            path = cell["Value"].ToString();
                        }
                        else if (key == "Title")
                        {
                            title = cell["Value"].ToString();
                        }
                        else if (key == "Size")
                        {
                            size = cell["Value"].ToString();
                        }
                        else if (key == "HitHighlightedSummary")
                        {
                            highlight_summary = cell["Value"].ToString();
                        }
                    }
                    //
                    // -----------------------------------------
                    // Workaround for search reporting page (.aspx) as a folder
                    // Maybe SharePoint issue?
                    // -----------------------------------------
                    //
                    if ((isLocationSearch & isLibraryContentClass) && (path.EndsWith(".aspx", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // For example, ".../Shared Documents/Forms/AllItems.aspx" becomes
                        // ".../Shared Documents", and the row is treated as a container.
                        string parentFolderUrl = path.Substring(0, path.LastIndexOf('/'));
                        // Always exists a parent folder called 'Forms', so:
                        if (parentFolderUrl.EndsWith("/Forms", StringComparison.InvariantCultureIgnoreCase))
                        {
                            path = parentFolderUrl.Substring(0, parentFolderUrl.LastIndexOf("/Forms", StringComparison.InvariantCultureIgnoreCase));
                            isContainer = true;
                        }
                    }
                    //
                    if ((path.StartsWith(locationUrl.Replace("%20", " "), StringComparison.InvariantCultureIgnoreCase) && path.Length > locationUrl.Replace("%20", " ").Length) && (isLocationSearch == isContainer))
                    {
                        resultsSentCount++;
                        ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, SiteName = siteName, SiteUrl = locationUrl.Replace("%20", " "), Path = path, Title = title, Size = size, HitHighlightedSummary = highlight_summary, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                        isResultSent = true;
                    }
                }
                // A full page of 30 or more logs the "full" gesture. A location search where rows
                // came back but none passed the filter sends a null result and counts as answered.
                // A document search in the same case returns false, which makes StartSearch report
                // a connection error.
                if (resultsSentCount >= maxResultCount)
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResultFull));
                }
                else if (isLocationSearch && resultsSentCount == 0 && jarr.Any())
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResultNone));
                    ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsNullResult = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                    isResultSent = true;
                }
                else
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResult));
                }
            }
            else
            {
                // An empty array is answered with a null result and counts as sent.
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResultNone));
                ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsNullResult = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                isResultSent = true;

            }
            return isResultSent;
        }

        /// <summary>
        /// Search for 2010 servers through the search.asmx SOAP service. It builds a QueryPacket
        /// and hands the returned DataSet to ProcessSp2010SearchDataSet. There is no timeout retry
        /// here: any failure is reported once as a connection error.
        /// </summary>
        public bool StartSearchSP2010(string searchJobId, int pageNumber, string siteUrl, string query, string locationUrl, bool isLocationSearch, bool mock = false)
        {
            var isResultSent = false;

            var maxResultCount = 30;
            // The range is 1-based, so page 0 starts at 1 and page 2 at 61.
            int startAt = (pageNumber * maxResultCount) + 1; //1-based in this search API:.

           
            if (!mock)
            {
                string argXmlQueryPacket = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
                argXmlQueryPacket += "<QueryPacket Revision=\"1000\">";
                argXmlQueryPacket += "<Query domain=\"QDomain\">";
                argXmlQueryPacket += "<SupportedFormats>";
                argXmlQueryPacket += "<Format>urn:Microsoft.Search.Response.Document.Document</Format>";
                argXmlQueryPacket += "</SupportedFormats>";
                argXmlQueryPacket += "<Context>";
                // A document search asks for library items or content types under 0x0101. The
                // location-search branch below replaces this expression.
                string contentClassExpr = "(ContentClass:\"STS_ListItem_DocumentLibrary\" OR ContentClass:\"STS_ListItem_1302\" OR ContentTypeId:\"0x0101*\")";
                if (isLocationSearch)
                {
                    contentClassExpr = "(ContentClass:\"STS_List_DocumentLibrary\" OR ContentTypeId:\"0x0120*\")"; //0x0120 (or ID 120) is folder's content type
                }
                // The "#query#" placeholder is filled in after the packet is built. locationUrl
                // goes into the Path filter exactly as given.
                argXmlQueryPacket += String.Format("<QueryText type=\"STRING\" language=\"en-us\">#query# (Path:\"{0}\" {1})</QueryText>", locationUrl, contentClassExpr);
                argXmlQueryPacket += "</Context>";
                argXmlQueryPacket += "<Range>";
                argXmlQueryPacket += "<StartAt>" + startAt + "</StartAt>";
                argXmlQueryPacket += "<Count>" + maxResultCount + "</Count>";
                argXmlQueryPacket += "</Range>";
                argXmlQueryPacket += "<EnableStemming>true</EnableStemming>";
                argXmlQueryPacket += "<TrimDuplicates>true</TrimDuplicates>";
                argXmlQueryPacket += "<IgnoreAllNoiseQuery>true</IgnoreAllNoiseQuery>";
                argXmlQueryPacket += "<ImplicitAndBehavior>true</ImplicitAndBehavior>";
                argXmlQueryPacket += "<IncludeRelevanceResults>false</IncludeRelevanceResults>";
                argXmlQueryPacket += "<IncludeSpecialTermResults>false</IncludeSpecialTermResults>";
                argXmlQueryPacket += "<IncludeHighConfidenceResults>false</IncludeHighConfidenceResults>";
                argXmlQueryPacket += "</Query>";
                argXmlQueryPacket += "<QueryOptions><IncludeAttachmentUrls>TRUE</IncludeAttachmentUrls></QueryOptions>";
                argXmlQueryPacket += "</QueryPacket>";

                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into XML entities,
                // so the user's text cannot break the packet's markup. A null query becomes an
                // empty search term.
                argXmlQueryPacket = argXmlQueryPacket.Replace("#query#", System.Security.SecurityElement.Escape(query ?? string.Empty));
                var credential = GetNetworkCredential((new Uri(siteUrl)).Host);
                // Credentials travel as NTLM over the transport. The receive limit is raised to
                // Int32.MaxValue so that large result sets are not rejected by the binding's
                // default size limit.
                BasicHttpBinding queryServiceBinding = new BasicHttpBinding();
                queryServiceBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                queryServiceBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
                queryServiceBinding.MaxReceivedMessageSize = Int32.MaxValue;

                EndpointAddress searchServiceEP = new EndpointAddress(siteUrl + "/_vti_bin/search.asmx");
                QueryServiceSoapClient queryServiceProxy = new QueryServiceSoapClient(queryServiceBinding, searchServiceEP);
                // A stored credential for the host is used when present. Otherwise the proxy keeps
                // its default Windows client credential.
                if (credential != null)
                {
                    queryServiceProxy.ClientCredentials.Windows.ClientCredential = credential;
                }
                queryServiceProxy.ClientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;
                try
                {

                    // No cookies are sent on this path; authentication rests on NTLM alone.
                    DataSet result = queryServiceProxy.QueryEx(argXmlQueryPacket);
                    var resultsSentCount = 0;
                    isResultSent = ProcessSp2010SearchDataSet(searchJobId, siteUrl, locationUrl, result, maxResultCount, isLocationSearch, ref resultsSentCount);
                }
                catch (Exception ex)
                {
                    isResultSent = false;
                    LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "StartSearchSP2010", ex.Message));
                }
            }
            // Covers mock runs, exceptions, a missing result table and document searches where no
            // row passed the filter.
            if (!isResultSent)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.TimeoutError));
                ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsConnectionError = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
            }
            return isResultSent;
        }

        /// <summary>
        /// Broadcasts up to _maxResultCount rows from the "RelevantResults" table that fall under
        /// siteUrl. It returns false when the table is missing, which the caller reports as a
        /// connection error.
        /// </summary>
        private bool ProcessSp2010SearchDataSet(string searchJobId, string siteUrl, string locationUrl, DataSet ds, int _maxResultCount, bool isLocationSearch, ref int resultsSentCount)
        {
            var isResultSent = false;
            if (ds != null && ds.Tables != null && ds.Tables.Contains("RelevantResults"))
            {
                DataTable dt = ds.Tables["RelevantResults"];

                foreach (DataRow row in dt.Rows)
                {
                    // Stops once the page limit of sent rows is reached, so rows beyond 30 are not
                    // read.
                    if (resultsSentCount >= _maxResultCount) break;

                    string siteName = string.Empty;
                    string path = string.Empty;
                    string title = string.Empty;
                    string size = string.Empty;
                    bool isLibraryContentClass = false;
                    string highlight_summary = string.Empty;

                    // Each column is read only if the table has it. Fields whose column is absent
                    // keep their empty defaults.
                    if (dt.Columns.Contains("ContentClass"))
                        isLibraryContentClass =  row.Field<string>(dt.Columns["ContentClass"]).Equals("STS_List_DocumentLibrary", StringComparison.InvariantCultureIgnoreCase);
                    if (dt.Columns.Contains("SiteName"))
                        siteName = row.Field<string>(dt.Columns["SiteName"]);
                    if (dt.Columns.Contains("Path"))
                        path = row.Field<string>(dt.Columns["Path"]);
                    if (dt.Columns.Contains("Title"))
                        title = row.Field<string>(dt.Columns["Title"]);
                    // Size is read as a long and kept as text. The filter below compares it with
                    // "0".
                    if (dt.Columns.Contains("Size"))
                        size = row.Field<long>(dt.Columns["Size"]).ToString();
                    if (dt.Columns.Contains("HitHighlightedSummary"))
                        highlight_summary = row.Field<string>(dt.Columns["HitHighlightedSummary"]);

                    //
                    // -----------------------------------------
                    // Workaround for search reporting page (.aspx) as a folder
                    // Maybe SharePoint issue?
                    // -----------------------------------------
                    //
                    if ((isLocationSearch & isLibraryContentClass) && (path.EndsWith(".aspx", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // Same folder rewrite as the REST path, but here the container state is
                        // not tracked, so only the path changes.
                        string parentFolderUrl = path.Substring(0, path.LastIndexOf('/'));
                        // Always exists a parent folder called 'Forms', so:
                        if (parentFolderUrl.EndsWith("/Forms", StringComparison.InvariantCultureIgnoreCase))
                        {
                            path = parentFolderUrl.Substring(0, parentFolderUrl.LastIndexOf("/Forms", StringComparison.InvariantCultureIgnoreCase));
                        }
                    }
                    //
                    if (path.StartsWith(siteUrl.Replace("%20", " "), StringComparison.InvariantCultureIgnoreCase) && path.Length > siteUrl.Length)
                    {
                        // Document searches drop entries whose Size is "0". Location searches keep
                        // every row that passed the path filter.
                        if (isLocationSearch || !size.Equals("0"))
                        {
                            ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, SiteName = siteName, SiteUrl = locationUrl.Replace("%20", " "), Path = path, Title = title, Size = size, HitHighlightedSummary = highlight_summary, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                            isResultSent = true;
                            resultsSentCount++;
                        }
                    }
                }
                // No rows is answered with a null result. Rows that came back but were all
                // filtered out return false, unless some earlier row was already sent.
                if (dt.Rows.Count == 0)
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResultNone));
                    ViewMessenger.Broadcast(ViewMessage.SearchDocsResult, new NewSearchResultArgs() { SearchJobId = searchJobId, IsNullResult = true, IsLocationSearch = isLocationSearch }, ViewTarget.DocSearchView);
                    isResultSent = true;
                }
                else if (resultsSentCount >= _maxResultCount)
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResultFull));
                }
                else
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SharePointSearchResult));
                }
            }
            return isResultSent;
        }

        /// <summary>
        /// This sends a HEAD request to the site. A MicrosoftSharePointTeamServices header whose
        /// value starts with "14" marks a 2010 server, and a missing header or any other failure
        /// means "not 2010". A request that times out is sent at most five times.
        /// </summary>
        private bool IsSharePoint2010(string siteUrl)
        {
            // MessageHandler passes LocationUrl here, so an empty location throws
            // ArgumentException to the message handler instead of returning false.
            if (string.IsNullOrEmpty(siteUrl))
            {
                throw new ArgumentException(string.Format("{0} threw an exception.  {1} cannot be null or empty string.",
                                                          "IsSharePoint2010", siteUrl));
            }
            bool isRetry;
            bool isSp2010 = false;
            var retryTimes = 5;
            //
            // Retry till we get value for "MicrosoftSharePointTeamServices" under Response Header (versus timeout issue)
            //
            do
            {
                isRetry = false;
                try
                {
                    var request = WebRequest.Create(siteUrl) as HttpWebRequest;
                    request.Method = "HEAD";
                    bool cookiesAppliedOk = false;
                    // Cookies come first. Stored or default credentials are used only when no
                    // cookies are available.
                    var readyCookies = GetCookieContainerForAccount(siteUrl, "IsSharePoint2010");
                    if (readyCookies != null && readyCookies.Count > 0)
                    {
                        request.CookieContainer = readyCookies;
                        cookiesAppliedOk = true;
                    }
                    if (!cookiesAppliedOk)
                    {
                        //
                        // Backup:
                        var credential = GetNetworkCredential((new Uri(siteUrl)).Host);
                        if (credential != null)
                        {
                            var credentialCache = new CredentialCache();
                            credentialCache.Add(new Uri(siteUrl), "NTLM", credential);
                            request.Credentials = credentialCache;
                        }
                        else
                        {
                            request.UseDefaultCredentials = true;
                        }
                    }
                    IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
                    if (!defaultProxy.IsBypassed(new Uri(siteUrl)))
                    {
                        request.Proxy = defaultProxy;
                        request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    // Redirects are followed, so the header is read from the final response.
                    request.AllowAutoRedirect = true;
                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        // GetValues returns null when the header is absent, and First then throws.
                        // The general catch logs this and leaves the result false.
                        var siteVer = response.Headers.GetValues("MicrosoftSharePointTeamServices").First();
                        if (siteVer.StartsWith("14"))
                        {
                            isSp2010 = true;
                        }
                    }
                }
                catch (WebException ex)
                {
                    if (ex.Status.ToString().ToLower() == "timeout")
                    {
                        isRetry = true;
                    }
                    else
                    {
                        try
                        {
                            // Error responses such as 401 or 403 can still carry the version
                            // header, so it is read from them before giving up.
                            if (ex.Response != null && ex.Response.Headers.AllKeys.Contains("MicrosoftSharePointTeamServices"))
                            {
                                var siteVer = ex.Response.Headers.GetValues("MicrosoftSharePointTeamServices").First();
                                if (siteVer.StartsWith("14"))
                                {
                                    isSp2010 = true;
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            isSp2010 = false;
                            LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "IsSharePoint2010",
                                                            ex2.StackTrace.ToString()));
                        }

                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "IsSharePoint2010",
                                                            ex.StackTrace.ToString()));
                    isSp2010 = false;
                }
            } while ((--retryTimes) > 0 && isRetry == true);
            return isSp2010;
        }

        /// <summary>
        /// Replaces the whole cached entry for args.AccountUrl. An empty cookie set removes the
        /// entry without adding a new one, which forces a fetch on the next lookup.
        /// </summary>
        private void ProcessWebIdentityChange(WebIdentityChangedArgs args)
        {
            // happens when Post is not successful because no FedAuth cookie is set or incoming message contains no cookies.
            if (args == null)
            {
                return;
            }
            lock (_lockWebIdentityLists)
            {
                if (_cookieList.ContainsKey(args.AccountUrl))
                {
                    _cookieList.Remove(args.AccountUrl);
                }
                if (args.Cookie.Count > 0)
                {
                    // The cookies are copied into a new dictionary, so later changes to
                    // args.Cookie do not reach the cache.
                    var nv = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> i in args.Cookie)
                    {
                        if (nv.ContainsKey(i.Key.Trim()))
                        {
                            nv.Remove(i.Key.Trim());
                        }
                        nv.Add(i.Key, i.Value);
                    }
                    _cookieList.Add(args.AccountUrl, nv);
                }
            }
            
        }

        /// <summary>
        /// The HEAD probe runs on LocationUrl, and the chosen search then uses SiteUrl for the
        /// request. Both searches answer through broadcasts, so their return values are not used
        /// here.
        /// </summary>
        private void MessageHandler(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.EvaluateDocuments:
                    var cmds = e.Data as SearchCommandArgs;
                    if (IsSharePoint2010(cmds.LocationUrl))
                    {
                        StartSearchSP2010(cmds.SearchJobId, cmds.PageNumber, cmds.SiteUrl, cmds.SearchValue, cmds.LocationUrl, cmds.IsLocationSearch);
                    }
                    else
                    {
                        StartSearch(cmds.SearchJobId, cmds.PageNumber, cmds.SiteUrl, cmds.SearchValue, cmds.LocationUrl, cmds.IsLocationSearch);
                    }
                    break;
                case ViewMessage.WebIdentityChanged:

                    // Data of any other type is ignored.
                    if (e.Data is WebIdentityChangedArgs)
                    {
                        var args = e.Data as WebIdentityChangedArgs;
                        ProcessWebIdentityChange(args);
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks a change token by age alone, with no server call. The token is split on ';' with
        /// empty parts dropped, and must have exactly five parts. Its third part must equal
        /// listGuid, ignoring case, and its fourth must parse as ticks. It counts as valid while
        /// the creation time plus 30 days is later than now. For example, a token created 29 days
        /// ago is valid and one created 31 days ago is not. Any other shape returns false.
        /// </summary>
        public bool IsSharePointChangeTokenValidByTimeLimit(string siteUrl, string listGuid, string changeToken, long ticksNow = 0)
        {
            bool isValid = false;

            if (!string.IsNullOrEmpty(changeToken))
            {
                String[] splitted = changeToken.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                if (splitted.Count() == 5 && (splitted[2].ToLowerInvariant() == listGuid.ToLowerInvariant()))
                {
                    long createDateTimeAsTicks = 0;
                    if (long.TryParse(splitted[3], out createDateTimeAsTicks))
                    {
                        var createDateTime = new DateTime(createDateTimeAsTicks);
                        createDateTime = createDateTime.AddDays(30);
                        var expireTokenAfterTicks = createDateTime.Ticks;

                        // A positive ticksNow lets the caller supply the current time; zero or a
                        // negative value uses DateTime.UtcNow.
                        var ticksNowToUse = (ticksNow <= 0)
                                                ? DateTime.UtcNow.Ticks
                                                : ticksNow;

                        isValid = (expireTokenAfterTicks > ticksNowToUse);

                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// This posts an empty body to /_api/contextinfo and returns the FormDigestValue from the
        /// data services XML namespace. Any failure returns an empty string. A request that times
        /// out is sent at most five times.
        /// </summary>
        public string GetFormDigestValue(string siteUrl)
        {
            var _formDigestValue = string.Empty;
            var context_info_url = string.Format("{0}/_api/contextinfo", siteUrl);
            bool isTimeout = false;
            var retryTimes = 5;
            do
            {
                isTimeout = false;
                // A fresh request is built on each attempt, and the cookies are looked up again
                // each time.
                var request = WebRequest.Create(context_info_url) as HttpWebRequest;
                request.Method = "POST";
                // A zero content length sends the POST with no body, so no request stream is
                // opened.
                request.ContentLength = 0;
                bool cookiesAppliedOk = false;
                var readyCookies = GetCookieContainerForAccount(siteUrl, "GetFormDigestValue");
                if (readyCookies != null && readyCookies.Count > 0)
                {
                    request.CookieContainer = readyCookies;
                    cookiesAppliedOk = true;
                }
                if (!cookiesAppliedOk)
                {
                    //
                    // Backup:
                    var credential = GetNetworkCredential((new Uri(siteUrl)).Host);
                    if (credential != null)
                    {
                        var credentialCache = new CredentialCache();
                        credentialCache.Add(new Uri(siteUrl), "NTLM", credential);
                        request.Credentials = credentialCache;
                    }
                    else
                    {
                        request.UseDefaultCredentials = true;
                    }
                }

                IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
                if (!defaultProxy.IsBypassed(new Uri(context_info_url)))
                {
                    request.Proxy = defaultProxy;
                    request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }

                try
                {
                    using (WebResponse response = request.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                // The digest element is found by name in the data services
                                // namespace. If it is absent, First throws, the catch logs it, and
                                // the result stays empty.
                                _formDigestValue = XDocument.Parse(reader.ReadToEnd())
                                                .Descendants().Where(y => y.Name == XName.Get("FormDigestValue", "http://schemas.microsoft.com/ado/2007/08/dataservices"))
                                                .First().Value;
                                reader.Close();
                            }
                            stream.Close();
                        }
                        response.Close();
                    }
                }
                catch (WebException ex)
                {
                    // Only a timeout is retried. Other failures end the loop with an empty digest.
                    if (ex.Status.ToString().ToLower() == "timeout")
                    {
                        isTimeout = true;
                    }
                    else if ((ex.Response != null) && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Forbidden)
                    {
                        // if user don't have access to site but needed to access in search results in accounts.
                        LoggingManager.Instance.Error(string.Format("{0} for siteUrl {1} threw WebException-StackTrace:\n{2}", "GetFormDigestValue", siteUrl, ex.StackTrace.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(string.Format("{0} for siteUrl {1} threw WebException-StackTrace:\n{2}", "GetFormDigestValue", siteUrl, ex.StackTrace.ToString()));
                }
            } while ((--retryTimes) > 0 && isTimeout == true);
            return _formDigestValue;
        }


        /// <summary>
        /// Asks the server whether a stored change token is still accepted. It defaults to true:
        /// 2010 sites and sites where no digest can be obtained return true without asking, and any
        /// exception also leaves the result true. Only a reply containing the InvalidToken marker,
        /// matched without regard to case, returns false.
        /// </summary>
        public bool IsSharePointChangeTokenValid(string siteUrl, string listGuid, string changeToken)
        {
            const string ERROR_RESULT = "<Id ChangeType=\"InvalidToken\"/>";

            bool isValid = true;

            if (IsSharePoint2010(siteUrl))
            {
                return isValid;
            }

            var currFormDigestVal = GetFormDigestValue(siteUrl);

            if (String.IsNullOrEmpty(currFormDigestVal))
            {
                return isValid;
            }

            try
            {
                // The list GUID is uppercased and stripped of braces, so "{ab-12}" becomes
                // "AB-12".
                string url = string.Format("{0}/_api/web/lists(guid'{1}')/getListItemChangesSinceToken", siteUrl, listGuid.ToUpperInvariant().Trim("{}".ToCharArray()));

                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/json;odata=verbose";
                request.Headers.Set("X-RequestDigest", currFormDigestVal);
                bool cookiesAppliedOk = false;
                var readyCookies = GetCookieContainerForAccount(siteUrl, "IsSharePointChangeTokenValid");
                if (readyCookies != null && readyCookies.Count > 0)
                {
                    request.CookieContainer = readyCookies;
                    cookiesAppliedOk = true;
                }
                if (!cookiesAppliedOk)
                {
                    //
                    // Backup:
                    var credential = GetNetworkCredential((new Uri(siteUrl)).Host);
                    if (credential != null)
                    {
                        var credentialCache = new CredentialCache();
                        credentialCache.Add(new Uri(siteUrl), "NTLM", credential);
                        request.Credentials = credentialCache;
                    }
                    else
                    {
                        request.UseDefaultCredentials = true;
                    }
                }

                IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
                if (!defaultProxy.IsBypassed(new Uri(url)))
                {
                    request.Proxy = defaultProxy;
                    request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                }

                // The token is inserted as-is into a single-quoted value in the JSON body, and the
                // body is encoded as ASCII.
                string checkTokenPostValue = @"{'query': {'__metadata': {'type': 'SP.ChangeLogItemQuery'},'ChangeToken':'<<XXXCHANGETOKEN>>'}}".Replace("<<XXXCHANGETOKEN>>", changeToken);
                byte[] byteArray = Encoding.ASCII.GetBytes(checkTokenPostValue);
                // ContentLength is set before GetRequestStream, and the body is written in full
                // before the response is read.
                request.ContentLength = byteArray.Length;

                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }

                try
                {
                    using (WebResponse response = request.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string content = reader.ReadToEnd();
                                // The server's reply is searched as plain text for the marker,
                                // rather than parsed.
                                isValid = !(content.ToLowerInvariant().Contains(ERROR_RESULT.ToLowerInvariant()));
                                reader.Close();
                            }
                            stream.Close();
                        }
                        response.Close();
                    }
                }
                catch (Exception ex)
                {
                    // the 400 error will arrived here so login silently:
                    LoggingManager.Instance.Error(string.Format("IsSharePointChangeTokenValid: Unable to determine from SharePoint if the stored change token in valid. [SiteUrl=\"{0}\" ListGUID=\"{1}\"]\r\nException: \"{2}\"", siteUrl, listGuid, ex.Message));
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(string.Format("IsSharePointChangeTokenValid: Unexpected error. [SiteUrl=\"{0}\" ListGUID=\"{1}\"]\r\nException: \"{2}\"", siteUrl, listGuid, ex.Message));
            }

            if (!isValid)
            {
                LoggingManager.Instance.Warn(string.Format("IsSharePointChangeTokenValid: A stored SharePoint change token has been found to be invalid. [SiteUrl=\"{0}\" ListGUID=\"{1}\" ChangeToken=\"{2}\"]", siteUrl, listGuid, changeToken));
            }

            return isValid;
        }


        /// <summary>
        /// Certificate validation callback that accepts a certificate only when SslPolicyErrors
        /// reports no errors.
        /// </summary>
        private bool Validator(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// URLs that start with the given Dropbox prefix, compared with case, are swapped for a
        /// temporary link from DropboxDirect. All other URLs come back unchanged.
        /// </summary>
        private string PrepareUrlForDocumentOpen(string genericUrl)
        {
            string rtnUrl = genericUrl;
            if (genericUrl.StartsWith("http://www.dropbox.com"))
            {
                rtnUrl = Dropbox.DropboxDirect.Instance.GetTemporaryDocumentLinkForDropboxPath(genericUrl);
            }
            return rtnUrl;
        }

        /// <summary>
        /// Opens a document one of three ways. Rewritten links, .msg files and .pdf files are
        /// downloaded through the client view. Other URLs go to a SharePoint.OpenDocuments COM
        /// handler when one is registered, or else to the shell.
        /// </summary>
        public void Action_OpenDocument(string rawUrl)
        {
            string liveUrl = this.PrepareUrlForDocumentOpen(rawUrl);

            // On some browsers, PDFs take the attachment response header from the Url to know what to do with the document.
            // By default, Chrome renders PDFs and thus they never open in the browser's download folder/prompt.
            // This is a hack to bypass that.
            if ((liveUrl != rawUrl) || liveUrl.EndsWith(".msg", StringComparison.InvariantCultureIgnoreCase) || liveUrl.EndsWith(".pdf", StringComparison.InvariantCultureIgnoreCase))
            {
                // Runs on a background task after a 30 ms pause, resolving the link again from
                // rawUrl. The file name is the text after the last '/', for example "report.pdf".
                // A URL ending in '/' is skipped and nothing is downloaded.
                System.Threading.Tasks.Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(30);
                    if (rawUrl.LastIndexOf("/") < rawUrl.Length - 1)
                    {
                        string fileLink = this.PrepareUrlForDocumentOpen(rawUrl);
                        string fileName = rawUrl.Substring(rawUrl.LastIndexOf("/") + 1);

                        ViewMessenger.BroadcastAndWait(ViewMessage.DownloadFileFromLink, new FileLinkArgs() { Filename = fileName, FileDownloadUrl = fileLink }, ViewTarget.ClientView);

                    }
                });
            }
            else
            {
                // The ProgIDs are tried in the order 1, 2, 3, and the first one registered is
                // used.
                Type oType = Type.GetTypeFromProgID("SharePoint.OpenDocuments.1");
                if (oType == null)
                {
                    oType = Type.GetTypeFromProgID("SharePoint.OpenDocuments.2");
                }
                if (oType == null)
                {
                    oType = Type.GetTypeFromProgID("SharePoint.OpenDocuments.3");
                }
                // With no COM handler, only absolute http or https URLs are passed to the shell's
                // default handler. Any other string is logged and not opened.
                if (oType == null)
                {
                    Uri documentUri;
                    if (Uri.TryCreate(liveUrl, UriKind.Absolute, out documentUri)
                        && (documentUri.Scheme == Uri.UriSchemeHttp || documentUri.Scheme == Uri.UriSchemeHttps))
                    {
                        System.Diagnostics.Process.Start(documentUri.AbsoluteUri);
                    }
                    else
                    {
                        LoggingManager.Instance.Warn(string.Format("Action_OpenDocument: document url is not a web address and was not opened: '{0}'", liveUrl));
                    }
                    return;
                }
                // The COM object is created and EditDocument is called late-bound, with the URL
                // and an empty string as its two arguments.
                Object openDocuments = Activator.CreateInstance(oType);
                object[] args = { liveUrl, String.Empty };
                oType.InvokeMember("EditDocument", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, openDocuments, args);
            }
        }
    }
}

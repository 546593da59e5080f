/*
 * Runs file searches and temporary-link lookups against the Dropbox HTTP API for a process-wide
 * singleton wired to the view messenger. WebIdentityChanged messages store per-account request
 * headers under a lock, and each request copies the headers stored for the Dropbox web root and
 * adds them verbatim. A SearchCommand message runs StartSearch synchronously. It posts the search
 * and broadcasts one NewSearchResult per file match to the Dropbox document provider. It sends a
 * null result for an empty match list and a connection error when nothing else was sent.
 * GetTemporaryDocumentLinkForDropboxPath turns a result Path back into an API path and returns a
 * link or an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Timers;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.Diagnostics.Client;

namespace Galsarel.Direct.Dropbox
{
    public class DropboxDirect
    {
        private static DropboxDirect m_singleton = new DropboxDirect();
        private object _lockWebIdentityLists;
        /// <summary>
        /// Maps an account URL to the request headers sent for it. ProcessWebIdentityChange writes
        /// it; only the entry under the Dropbox web root is ever read.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _headerList;


        private DropboxDirect()
        {
            _lockWebIdentityLists = new object();
            _headerList = new Dictionary<string, Dictionary<string, string>>();
            // Only SearchCommand and WebIdentityChanged reach MessageHandler. Registration happens
            // once, when the singleton is built.
            ViewMessenger.Register(ViewTarget.DropboxDirect, MessageHandler, ViewMessage.SearchCommand, ViewMessage.WebIdentityChanged);
        }

        public static DropboxDirect Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// Returns a copy so the caller adds headers outside the lock. With nothing stored, the
        /// result is empty and requests go out without extra headers.
        /// </summary>
        private Dictionary<string, string> GetAccessHeadersForDropbox()
        {
            Dictionary<string, string> toReturn = new Dictionary<string, string>();

            // The key must equal the stored AccountUrl exactly, since the dictionary compares
            // strings case-sensitively.
            string webRoot = "http://www.dropbox.com";
            lock (_lockWebIdentityLists)
            {
                if (_headerList.ContainsKey(webRoot))
                {
                    foreach (KeyValuePair<string, string> header in _headerList[webRoot])
                    {
                        toReturn.Add(header.Key, header.Value);
                    }
                }
            }

            return toReturn;
        }

        public string GetTemporaryDocumentLinkForDropboxPath(string dropboxPath)
        {
            string temporaryLink = string.Empty;
            // Removing the web-root text undoes how StartSearch builds Path, giving back the
            // path_display value the API expects. Replace removes every occurrence, not only a
            // leading one.
            string relativePath = dropboxPath.Replace("http://www.dropbox.com", "");

            string getUrl = "https://api.dropboxapi.com/2/files/get_temporary_link";

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(getUrl);
            request.Method = "POST";
            request.Accept = "application/json";

            foreach (KeyValuePair<string, string> access in GetAccessHeadersForDropbox())
            {
                request.Headers.Add(access.Key, access.Value);
            }

            // The path is JSON-escaped before being placed in the request body.
            var requestBody = @"{""path"":" + Newtonsoft.Json.JsonConvert.ToString(relativePath) + @"}";

            UTF8Encoding encoding = new UTF8Encoding();
            byte[] postData = encoding.GetBytes(requestBody);

            request.ContentType = "application/json";
            // ContentLength counts UTF-8 bytes, not characters, so a path with non-ASCII letters
            // still matches the body length written below.
            request.ContentLength = postData.Length;

            // The proxy is set before the request stream is written.
            var proxy = WebRequest.DefaultWebProxy;
            if (proxy.IsBypassed(new Uri(getUrl)) == false)
            {
                request.Proxy = proxy;
                request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }

            // The body is written outside the try, so connection or proxy failures here throw to
            // the caller instead of yielding an empty link.
            request.GetRequestStream().Write(postData, 0, postData.Length);

            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    using (Stream responseData = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(responseData))
                        {
                            var json = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());

                            try
                            {
                                // A response without a link key makes the indexer return null and
                                // ToString throw; that is caught and leaves the result empty.
                                temporaryLink = json["link"].ToString();
                            }
                            catch (Exception)
                            {
                                temporaryLink = string.Empty;
                            }

                            reader.Close();
                        }
                        responseData.Close();
                    }
                    response.Close();
                }
            }
            catch (WebException ex)
            {
                // The error body is read and discarded; every failure inside the try ends in the
                // empty string, so callers can only test for emptiness.
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        var exText = reader.ReadToEnd();
                    }
                }
            }
            catch
            {
            }

            return temporaryLink;

        }

        public void StartSearch(string searchJobId, string siteUrl, string query, string locationUrl)
        {
            // Not sent in the request; it only picks which success gesture is logged below.
            int searchResultsChunkSize = 30;

            string searchUrl = "https://api.dropboxapi.com/2/files/search";

            HttpWebRequest searchRequest = (HttpWebRequest)WebRequest.Create(searchUrl);
            searchRequest.Method = "POST";
            searchRequest.Accept = "application/json";

            foreach (KeyValuePair<string, string> access in GetAccessHeadersForDropbox())
            {
                searchRequest.Headers.Add(access.Key, access.Value);
            }

            // E.g. siteUrl S with locationUrl S/Team Docs gives /Team Docs. A location equal to
            // the site URL leaves an empty path, which is sent as is.
            string relativePath = locationUrl.Replace(siteUrl, "").TrimStart(new char[] { '/' });
            if (!string.IsNullOrEmpty(relativePath))
            {
                relativePath = "/" + relativePath;
            }
            // Query and path are JSON-escaped before being placed in the request body.
            var requestBody = @"{""path"":" + Newtonsoft.Json.JsonConvert.ToString(relativePath) + @", ""query"": " + Newtonsoft.Json.JsonConvert.ToString(query) + @", ""mode"": ""filename_and_content""}";

            UTF8Encoding encoding = new UTF8Encoding();
            byte[] postData = encoding.GetBytes(requestBody);

            searchRequest.ContentType = "application/json";
            searchRequest.ContentLength = postData.Length;

            var proxy = WebRequest.DefaultWebProxy;
            if (proxy.IsBypassed(new Uri(searchUrl)) == false)
            {
                searchRequest.Proxy = proxy;
                searchRequest.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }

            searchRequest.GetRequestStream().Write(postData, 0, postData.Length);


            // totalResultCount counts file matches only. atLeastOneRow records that some message
            // reached the provider and suppresses the error broadcast at the end.
            int totalResultCount = 0;
            bool atLeastOneRow = false;
            try
            {
                using (WebResponse response = searchRequest.GetResponse())
                {
                    using (Stream responseData = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(responseData))
                        {
                            var json = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());

                            Newtonsoft.Json.Linq.JArray items;
                            try
                            {
                                // A non-array matches value throws InvalidCastException and is
                                // treated as no matches. An absent key yields null, which makes
                                // items.Any() throw into the outer catch and ends as a connection
                                // error.
                                items = (Newtonsoft.Json.Linq.JArray) json["matches"];
                            }
                            catch (Exception)
                            {
                                items = new Newtonsoft.Json.Linq.JArray();
                            }

                            if (items.Any())
                            {
                                foreach (Newtonsoft.Json.Linq.JObject file in items)
                                {
                                    Newtonsoft.Json.Linq.JToken metadata = file["metadata"];

                                    // Folder matches are skipped entirely: they are neither
                                    // counted nor broadcast.
                                    if (metadata[".tag"].ToString() != "folder")
                                    {
                                        totalResultCount++;

                                        // Initialize results
                                        string siteName = string.Empty;
                                        string matchUrl = string.Empty;
                                        string title = string.Empty;
                                        string size = string.Empty;
                                        string hitHighlightedSummary = string.Empty;


                                        // Site name for Dropbox is just http://www.dropbox.com
                                        siteName = "http://www.dropbox.com";


                                        // Base URL for a Dropbox URL is just http://www.dropbox.com
                                        matchUrl = "http://www.dropbox.com" + metadata["path_display"].ToString();


                                        // Title is name of file
                                        title = metadata["name"].ToString();


                                        // Size
                                        size = metadata["size"].ToString();


                                        // Highlighted summary is just the match type
                                        hitHighlightedSummary = file["match_type"][".tag"].ToString();


                                        //Create a new Search Result
                                        ViewMessenger.Broadcast(ViewMessage.NewSearchResult, new NewSearchResultArgs { SearchJobId = searchJobId, SiteName = siteName, SiteUrl = locationUrl.Replace("%20", " "), Path = matchUrl, Title = title, Size = size, HitHighlightedSummary = hitHighlightedSummary, IsLocationSearch = false }, ViewTarget.DropboxDocumentProvider);
                                        atLeastOneRow = true;
                                    }
                                }

                                // The gesture depends on the file count alone. 30 or more logs the
                                // max-count gesture and 1 to 29 the plain one. 0, when every match
                                // was a folder, still logs the plain one.
                                if (totalResultCount >= searchResultsChunkSize)
                                {
                                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DocumentsSearchSuccessMaxCount));
                                }
                                else
                                {
                                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DocumentsSearchSuccessCount));
                                }
                            }
                            else
                            {
                                // An empty match list is a success with no rows. A null result is
                                // broadcast, and atLeastOneRow is set so no error follows.
                                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DocumentsSearchSuccessCountZero));
                                ViewMessenger.Broadcast(ViewMessage.NewSearchResult, new NewSearchResultArgs { SearchJobId = searchJobId, IsNullResult = true, IsLocationSearch = false }, ViewTarget.DropboxDocumentProvider);
                                atLeastOneRow = true;
                            }

                            reader.Close();
                        }
                        responseData.Close();
                    }
                    response.Close();
                }
            }
            catch (WebException ex)
            {
                // The error body is read and dropped; reporting happens through the atLeastOneRow
                // check below.
                if (ex.Response != null)
                {
                    using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                    {
                        var exText = reader.ReadToEnd();
                    }
                }
            }
            catch
            {
            }

            // Reached with nothing sent when the request failed, the response did not parse, or
            // every match was a folder. E.g. two folder matches log the plain count gesture and
            // then this error too. An exception after some files were broadcast sends no error.
            if (!atLeastOneRow)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DocumentsSearchSuccessError));
                ViewMessenger.Broadcast(ViewMessage.NewSearchResult, new NewSearchResultArgs { SearchJobId = searchJobId, IsConnectionError = true, IsLocationSearch = false }, ViewTarget.DropboxDocumentProvider);
            }
        }

        public void CancelSearch()
        {
        }

        /// <summary>
        /// Replaces an account's headers as a whole; an empty set just removes the account. A new
        /// dictionary is stored, so later changes to the message's collection do not reach it.
        /// </summary>
        private void ProcessWebIdentityChange(WebIdentityChangedArgs args)
        {
            lock (_lockWebIdentityLists)
            {
                if (_headerList.ContainsKey(args.AccountUrl))
                {
                    _headerList.Remove(args.AccountUrl);
                }

                if (args.Headers.Count > 0)
                {
                    Dictionary<string, string> newHeaders = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> header in args.Headers)
                    {
                        newHeaders.Add(header.Key, header.Value);
                    }

                    _headerList.Add(args.AccountUrl, newHeaders);
                }
            }
        }

        /// <summary>
        /// Handle messages both from the process and others
        /// </summary>
        private void MessageHandler(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.SearchCommand:
                    SearchCommandArgs scargs = e.Data as SearchCommandArgs;
                    // The whole search runs synchronously inside this handler call.
                    StartSearch(scargs.SearchJobId, scargs.SiteUrl, scargs.SearchValue, scargs.LocationUrl);
                    break;

                case ViewMessage.WebIdentityChanged:
                    // Data of any other type is ignored for this message.
                    if (e.Data is WebIdentityChangedArgs)
                    {
                        WebIdentityChangedArgs args = e.Data as WebIdentityChangedArgs;
                        ProcessWebIdentityChange(args);
                    }
                    break;
            }
        }
    }
}

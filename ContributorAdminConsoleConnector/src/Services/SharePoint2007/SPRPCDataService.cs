namespace ContributorAdminConsoleConnector.Services.SharePoint2007
{
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Web;

    using ContributorAdminConsoleConnector.Classes;
    using ContributorAdminConsoleConnector.Managers;

    /// <summary>
    /// Provides access to SharePoint WSS 2.0 rpc functionality on a per-document boundary
    /// </summary>
    public class SPRPCDataService
    {
        #region Fields

        private static readonly Logger _logger = LogManager.GetLogger();

        private static readonly LogIndex _logIndex = new LogIndex("SPRPC-call ");

        #endregion

        #region Private Fields

        private System.Net.NetworkCredential m_Credential;
        private string RPC_DLL_PATH = "/_vti_bin/_vti_aut/author.dll";
        private string RPC_VERSION = "6.0.2.5530";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of SPRPCDataService using default network credentials.
        /// </summary>
        public SPRPCDataService()
        {
            // use default creds unless otherwise specified
            this.m_Credential = System.Net.CredentialCache.DefaultCredentials as System.Net.NetworkCredential;
        }

        /// <summary>
        /// Constructs a new instance of SPRPCDataService using the supplied network credentials.
        /// </summary>
        /// <param name="credential">The credentials to use when layered on top of integrated authentication.</param>
        public SPRPCDataService(System.Net.NetworkCredential credential)
        {
            // use default creds unless otherwise specified
            this.m_Credential = credential;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the SharePoint and FrontPage Server Extensions version.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="outCookies">Cookies that need to be passed to each request. Usually these are cookies required by the authentication provider.</param>
        /// <returns>The version of the SharePoint server at the given URL.</returns>
        public string GetServerVersion(string webUrl, out CookieCollection outCookies)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            // Every call names its method as "method=name:version" using RPC_VERSION. This one
            // only needs an empty service_name.
            string postBody = "method=server+version:" + RPC_VERSION + "&service_name=";
            UTF8Encoding u8Encoder = new UTF8Encoding();
            byte[] postData = u8Encoder.GetBytes(postBody);
            // Passing null inCookies here means the request starts with no cookies. The cookies
            // the server sets are handed back to the caller.
            return SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postData, postData.Length, null, null, out outCookies);
        }

        /// <summary>
        /// Attempts to check in the document at the specified URL.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrl">The full server relative path to the document (example: /MyWeb/Shared Documents).</param>
        public void CheckinDocument(string webUrl, string relativeFileUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            // Escape FrontPage delimiters first, then URL-encode, so the backslashes survive form
            // encoding. For example "a b;c" becomes "a b\;c" and then "a+b%5c%3bc".
            relativeFileUrl = this.EscapeStringForRPC(relativeFileUrl);
            relativeFileUrl = HttpUtility.UrlEncode(relativeFileUrl);
            string postBody = string.Format("method=checkin+document:" + RPC_VERSION + "&service_name=&document_name={0}&comment=&keep_checked_out=false", relativeFileUrl);
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody);
        }

        /// <summary>
        /// Attempts to check out the document at the specified URL.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrl">The full server relative path to the document (example: /MyWeb/Shared Documents).</param>
        public void CheckoutDocument(string webUrl, string relativeFileUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            relativeFileUrl = this.EscapeStringForRPC(relativeFileUrl);
            relativeFileUrl = HttpUtility.UrlEncode(relativeFileUrl);
            string postBody = string.Format("method=checkout+document:" + RPC_VERSION + "&service_name=&document_name={0}&force=0&timeout=0", relativeFileUrl);
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody);
        }

        /// <summary>
        /// Cancels the checkout for the document at the specified URL.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrl">The full server relative path to the document (example: /MyWeb/Shared Documents).</param>
        public void CancelCheckout(string webUrl, string relativeFileUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            relativeFileUrl = this.EscapeStringForRPC(relativeFileUrl);
            relativeFileUrl = HttpUtility.UrlEncode(relativeFileUrl);
            string postBody = string.Format("method=uncheckout+document:" + RPC_VERSION + "&service_name=&document_name={0}&force=false&rlsshortterm=false", relativeFileUrl);
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody);
        }

        /// <summary>
        /// Returns metadata for the list of specified documents.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resources (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrls">A string collection containing full server paths to the documents (example: /MyWeb/Shared Documents).</param>
        /// <returns>Document metadata as a string. Individual pieces of information can be determined based on the delimiters contained in the string.</returns>
        public string GetDocumentMetaInfos(string webUrl, StringCollection relativeFileUrls)
        {
            // convert webUrl into a fully qualified absolute path, in case it's partial (like just having http://)
            webUrl = new Uri(webUrl).AbsoluteUri;

            StringBuilder urlListArray = new StringBuilder();
            for (int i = 0; i < relativeFileUrls.Count; i++)
            {
                string outUrl = EscapeStringForRPC(relativeFileUrls[i]);
                outUrl = HttpUtility.UrlEncode(outUrl);
                urlListArray.Append(outUrl);
                if (i != relativeFileUrls.Count - 1)
                {
                    urlListArray.Append(';');
                }
            }
            // Names are joined with ';' inside square brackets. That is why ';', '[' and ']' in a
            // name must be escaped first. An empty collection sends url_list=[].
            string metaCmd = string.Format("method=getDocsMetaInfo:" + RPC_VERSION + "&listHiddenDocs=false&listLinkInfo=false&url_list=[{0}]", urlListArray);
            return SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), metaCmd);
        }

        /// <summary>
        /// Returns the last time the document was modified as a date.
        /// </summary>
        /// <remarks>
        /// If the document details cannot be found (for example because it doesn't exist), the corresponding time is set to DateTime.MinValue.
        /// </remarks>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resources (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrls">A string collection containing full server paths to the documents (example: /MyWeb/Shared Documents).</param>
        /// <returns>The times that the documents were last modified.</returns>
        public DateTime[] GetDocumentModifiedTimes(string webUrl, StringCollection relativeFileUrls)
        {
            // The raw metadata response is parsed here by text search rather than as structured
            // data. The loop below keeps workingIndex moving forward through it.
            string returnValue = GetDocumentMetaInfos(webUrl, relativeFileUrls);

            // failedUrls = will be here is request fails
            int failedIndex = returnValue.IndexOf("failedUrls=");
            bool foundFailedIndex = (failedIndex != -1);

            // Each slot defaults to DateTime.MinValue, which stays the result for any document the
            // response does not describe. The array always has one slot per requested name, in
            // request order.
            DateTime[] modifiedTimes = new DateTime[relativeFileUrls.Count];

            int workingIndex = 0;
            while (true)
            {
                // find the next document and make sure it was the next url line, if no document-name is found
                // break out and return, if doc name is found but it was after the url, break out and try again
                string keySearchString = "<li>document_name=";
                // An entry can be reported under either document_name or url, so whichever tag
                // comes first from the current position is taken. The other tag is picked up on a
                // later pass.
                int docIndex = returnValue.IndexOf("<li>document_name=", workingIndex);
                int urlIndex = returnValue.IndexOf("<li>url=", workingIndex);
                if ((docIndex != -1) && ((urlIndex == -1) || (docIndex < urlIndex)))
                {
                    workingIndex = docIndex;
                }
                else
                {
                    workingIndex = urlIndex;
                    keySearchString = "<li>url=";
                }

                if (workingIndex == -1)
                {
                    return modifiedTimes;
                }
                else if ((foundFailedIndex) && (workingIndex > failedIndex))
                {
                    // any data after/below failurl affects metainfo not requested, hence skip/exit
                    return modifiedTimes;
                }

                // Skip past the tag so outValue is just the name, running up to the line end.
                workingIndex += keySearchString.Length;
                int nextReturnLine = returnValue.IndexOf('\n', workingIndex);
                if (nextReturnLine == -1)
                {
                    return modifiedTimes;
                }
                string outValue = returnValue.Substring(workingIndex, nextReturnLine - workingIndex);
                workingIndex = nextReturnLine;

                // find out which file metadata corresponds to
                int foundUrlIndex = -1;
                // Matching is case-insensitive and ignores leading '/' on the requested name,
                // since the server reports names without it. When a name is requested twice, only
                // its first position receives a time.
                for (int m = 0; m < relativeFileUrls.Count; m++)
                {
                    char[] trimFromLeadingChars = { '/' };
                    string strippedUrl = relativeFileUrls[m].TrimStart(trimFromLeadingChars);
                    if (GeneralUtils.EqualsIgnoreCase(strippedUrl, outValue))
                    {
                        foundUrlIndex = m;
                        break;
                    }
                }

                if (foundUrlIndex != -1)
                {
                    // find </ul> tag so we skip hidden documents
                    int foundNext = returnValue.IndexOf("</ul>", workingIndex);

                    // skip hidden docs when not found and document is new
                    int vtiLastModifiedIndex = returnValue.IndexOf("vti_timelastmodified", workingIndex);
                    if (vtiLastModifiedIndex != -1)
                    {
                        // The next vti_timelastmodified lies past this entry's closing </ul>, so
                        // it belongs to a later entry. This entry keeps DateTime.MinValue and the
                        // scan resumes after its name line.
                        if ((foundNext != -1) && (vtiLastModifiedIndex > foundNext))
                        {
                            continue;
                        }
                        workingIndex = vtiLastModifiedIndex + "vti_timelastmodified".Length;


                        // The value is the text after the first '|' up to the end of that line,
                        // for example the part after "TR|" in a typed value.
                        int mDivider = returnValue.IndexOf('|', workingIndex);
                        int nDivider = returnValue.IndexOf('\n', mDivider);
                        if (mDivider != -1 && nDivider != -1)
                        {
                            mDivider += 1;
                            string nextValue = returnValue.Substring(mDivider, nDivider - mDivider);
                            try
                            {
                                // The text must match this exact invariant-culture pattern. Any
                                // parse failure is ignored and leaves the entry at
                                // DateTime.MinValue.
                                modifiedTimes[foundUrlIndex] = DateTime.ParseExact(nextValue, @"dd MMM yyyy HH:mm:ss -ffff", CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create a url directory at the specified location.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeDirUrl">The full server relative directory path to create (example: /MyWeb/Shared Documents/MyFolder).</param>
        public void CreateUrlDirectory(string webUrl, string relativeDirUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            relativeDirUrl = this.EscapeStringForRPC(relativeDirUrl);
            relativeDirUrl = HttpUtility.UrlEncode(relativeDirUrl);
            string postBody = string.Format("method=create+url-directory: " + RPC_VERSION + "&service_name=&url={0}&executable=false\n", relativeDirUrl);
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody);
        }

        /// <summary>
        /// Move the document at the specified location.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="currentUrl">The full server relative path/url to the document to move (example: /MyWeb/Shared Documents/MyFile.txt).</param>
        /// <param name="targetUrl">The full server relative path/url to where the document should be placed (example: /MyWeb/Shared Documents/MyFolder/MyFile.txt).</param>
        public void MoveDocument(string webUrl, string currentUrl, string targetUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            currentUrl = this.EscapeStringForRPC(currentUrl);
            currentUrl = HttpUtility.UrlEncode(currentUrl);
            targetUrl = this.EscapeStringForRPC(targetUrl);
            targetUrl = HttpUtility.UrlEncode(targetUrl);
            // Both URLs go through the same escape-then-encode steps, and the empty url_list sends
            // no extra names with the move.
            string postBody = string.Format("method=move+document: " + RPC_VERSION + "&service_name=&oldUrl={0}&newUrl={1}&url_list=[]&rename_option=findbacklinks&put_option=edit\n", currentUrl, targetUrl);
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody);
        }

        /// <summary>
        /// Transform a fullUrl - example: http://localhost/folder/document.txt
        /// webUrl is the repository url - example https://localhost/folder
        /// </summary>
        /// <remarks>
        /// If the corresponding SPWeb is not found on the server, the returned values will be null.
        /// The repository url returned will be the closest match to a valid SPWeb, and the 
        /// relative url returned will be the relative url to that web.
        /// Example: fullUrl = http://localhost/folder/document.txt
        /// The closest match to a valid SPWeb for that url is http://localhost/folder on the 
        /// server.  So the returned webUrl will be http://localhost/folder and the returned
        /// outRelativeUrl will be "document.txt"
        /// </remarks>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="fullUrl">The full absolute URL of the resource (example: http://WSSMachine/MyWeb/Shared Documents).</param>
        /// <param name="outWebUrl">The URL of the repository containing the resource at the given URL.</param>
        /// <param name="outRelativeUrl">The relative path to the repository.</param>
        public void GetWebAndRelativeUrl(string webUrl, string fullUrl, out string outWebUrl, out string outRelativeUrl)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;

            string serverPart = GeneralUtils.GetServerPart(fullUrl);
            string rightPart = GeneralUtils.GetRightPart(fullUrl);
            string postBody = string.Format("method=url+to+web+url:" + RPC_VERSION + "&url={0}&flags=0", HttpUtility.UrlEncode(rightPart));
            // Unlike the other calls, this method goes to the shtml.dll endpoint rather than
            // author.dll.
            string returnValue = SendRequest(GeneralUtils.CombineUrls(webUrl, "/_vti_bin/shtml.dll/_vti_rpc"), postBody);
            // webUrl must be read before fileUrl, because GetReturnValue drops everything up to
            // the line after webUrl.
            outWebUrl = GetReturnValue(ref returnValue, "webUrl");
            outRelativeUrl = GetReturnValue(ref returnValue, "fileUrl");

            // combine urls so as to support the path-based virtual servers, won't work work for host header, but who cares, we already have to pass webUrl during this call
            outWebUrl = GeneralUtils.CombineUrls(serverPart, outWebUrl).TrimEnd('/');
            outRelativeUrl = outRelativeUrl.TrimStart('/');
        }

        /// <summary>
        /// Downloads the document at the specified URL to a file on disk.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrl">The full server relative path to the document to download (example: /MyWeb/Shared Documents/MyFile.txt).</param>
        /// <param name="downloadPath">Complete, absolute path to where on disk to store the downloaded file.</param>
        public void DownloadDocument(string webUrl, string relativeFileUrl, string downloadPath)
        {
            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            relativeFileUrl = this.EscapeStringForRPC(relativeFileUrl);
            relativeFileUrl = HttpUtility.UrlEncode(relativeFileUrl);
            string postBody = string.Format("method=get+document:" + RPC_VERSION + "&service_name=&document_name={0}&old_theme_html=false&force=true&get_option=none&doc_version=&timeout=0\n", relativeFileUrl);

            // The downloadPath makes SendRequest copy the body that follows the preamble into that
            // file. Nothing is written when the server reports a status.
            SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), postBody, downloadPath);
        }

        /// <summary>
        /// Uploads a file from disk to the specified document URL, overwriting any existing document.
        /// </summary>
        /// <param name="webUrl">The protocol, firewall, port, and server prefix on which to find the resource (example: http://WSSMachine).</param>
        /// <param name="relativeFileUrl">The full server relative path to the document to upload (example: /MyWeb/Shared Documents/MyFile.txt).</param>
        /// <param name="fileName">Complete, absolute path to the file to be uploaded.</param>
        /// <param name="metaInfo">Document metadata as a string. Individual pieces of information can be determined based on the delimiters contained in the string.</param>
        public void PutDocument(string webUrl, string relativeFileUrl, string fileName, string metaInfo)
        {
            bool useVermeerContentType = false;

            // Plain form content type, put option "overwrite" only.
            this.PutDocument(webUrl, relativeFileUrl, fileName, metaInfo, useVermeerContentType);
        }

        /// <summary>
        /// As above, except if useVermeerContentType is true, it sets X-Vermeer-Content-Type: application/x-vermeer-urlencoded.
        /// </summary>
        public void PutDocument(string webUrl, string relativeFileUrl, string fileName, string metaInfo, bool useVermeerContentType)
        {
            CookieCollection cookies = null;
            // This call runs first only to collect the cookies the server or authentication
            // provider sets. They are then sent with the put request below.
            this.GetServerVersion(webUrl, out cookies);

            // make web url fully-qualified. important since this method gets called directly from dde sometimes
            webUrl = new Uri(webUrl).AbsoluteUri;
            relativeFileUrl = this.EscapeStringForRPC(relativeFileUrl);
            relativeFileUrl = HttpUtility.UrlEncode(relativeFileUrl);
            // A null metaInfo sends meta_info=[]. Otherwise the text is URL-encoded as a whole and
            // is not escaped for FrontPage.
            if (metaInfo == null) { metaInfo = ""; }
            else { metaInfo = HttpUtility.UrlEncode(metaInfo); } // &apos;&apos;lastmodified&apos;&apos; : &apos;&apos;20031008 18:22:24.589&apos;&apos;
            // The check comes before any request body is built, so a missing file sends nothing
            // beyond the version request above.
            if (!File.Exists(fileName))
            {
                throw new Exception("Could not find file '" + fileName + "'");
            }

            string outputFlags = "overwrite"; // migrationsemantics to indicate FrontPage-like migration
            // With the vermeer content type the put may also create missing folders and uses
            // migration semantics. Otherwise it only overwrites.
            if (useVermeerContentType)
            {
                outputFlags = "overwrite,createdir,migrationsemantics";
            }

            // The command line ends in '\n' and the raw file bytes follow it directly in the same
            // body. The server splits command from content at that newline.
            string cmd = String.Format("method=put+document:" + RPC_VERSION + "&service_name=&document=[document_name={0};meta_info=[{1}]]&put_option={2}&comment=&keep_checked_out=false\n", relativeFileUrl, metaInfo, outputFlags);

            UTF8Encoding u8Encoder = new UTF8Encoding();
            MemoryStream stream = new MemoryStream();
            try
            {
                byte[] postBody = u8Encoder.GetBytes(cmd);
                stream.Write(postBody, 0, postBody.Length);

                FileStream fileReadStream = File.OpenRead(fileName);
                try
                {
                    byte[] readBuffer = new byte[4096];
                    int readAmount = 0;
                    while ((readAmount = fileReadStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                    {
                        stream.Write(readBuffer, 0, readAmount);
                    }
                }
                finally
                {
                    fileReadStream.Close();
                }
                CookieCollection outCookies = null;
                // GetBuffer returns the whole backing array, which can be longer than the data
                // written. Pass stream.Length, not the array length, so only the command and file
                // bytes are sent.
                this.SendRequest(GeneralUtils.CombineUrls(webUrl, RPC_DLL_PATH), stream.GetBuffer(), stream.Length, null, cookies, out outCookies, useVermeerContentType);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Escape the input in preparation for use in a frontpage rpc method call.
        /// </summary>
        public string EscapeStringForRPC(string input)
        {
            StringBuilder buf = new StringBuilder();

            // FP requires escaping ; [ ] = and |
            string escapeChars = ";[]=|";
            // Each of ; [ ] = | gets a backslash in front, and every other character passes
            // through unchanged. For example "a=b|c" becomes "a\=b\|c".
            foreach (char nextChar in input)
            {
                if (escapeChars.IndexOf(nextChar) != -1)
                {
                    buf.Append('\\');
                    buf.Append(nextChar);
                }
                else
                {
                    buf.Append(nextChar);
                }
            }
            return buf.ToString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Send a FrontPage protocol command over the network. 
        /// </summary>
        /// <remarks>
        /// Raises an exception if the frontpage server returns a FP error response.
        /// </remarks>
        /// <param name="uri">The target URI to send the request to.</param>
        /// <param name="postBody">The byte contents of the request to send. This becomes the request's overall body.</param>
        /// <param name="postLength">The number of bytes the post body takes up.</param>
        /// <param name="downloadPath">(Optional) The path to download the file to.</param>
        /// <returns>The string response received from the server.</returns>
        private string SendRequest(string uri, byte[] postBody, long postLength, string downloadPath)
        {
            CookieCollection outCookies = null;
            // No cookies are sent, and the cookies returned are dropped.
            return this.SendRequest(uri, postBody, postLength, downloadPath, null, out outCookies);
        }

        /// <summary>
        /// Send a FrontPage protocol command over the network. 
        /// </summary>
        /// <remarks>
        /// Raises an exception if the frontpage server returns a FP error response.
        /// </remarks>
        /// <param name="uri">The target URI to send the request to.</param>
        /// <param name="postBody">The byte contents of the request to send. This becomes the request's overall body.</param>
        /// <param name="postLength">The number of bytes the post body takes up.</param>
        /// <param name="downloadPath">(Optional) The path to download the file to.</param>
        /// <param name="inCookies">Any cookie information to provide to the server. Usually these are cookies required by the authentication provider.</param>
        /// <param name="outCookies">Cookies that need to be passed to each request. Usually these are cookies required by the authentication provider.</param>
        /// <returns>The string response received from the server.</returns>
        private string SendRequest(string uri, byte[] postBody, long postLength, string downloadPath, CookieCollection inCookies, out CookieCollection outCookies)
        {
            bool useVermeerContentType = false;
            return this.SendRequest(uri, postBody, postLength, downloadPath, inCookies, out outCookies, useVermeerContentType);
        }

        /// <summary>
        /// Send a FrontPage protocol command over the network. 
        /// </summary>
        /// <remarks>
        /// Raises an exception if the frontpage server returns a FP error response.
        /// </remarks>
        /// <param name="uri">The target URI to send the request to.</param>
        /// <param name="postBody">The byte contents of the request to send. This becomes the request's overall body.</param>
        /// <param name="postLength">The number of bytes the post body takes up.</param>
        /// <param name="downloadPath">(Optional) The path to download the file to.</param>
        /// <param name="inCookies">Any cookie information to provide to the server. Usually these are cookies required by the authentication provider.</param>
        /// <param name="outCookies">Cookies that need to be passed to each request. Usually these are cookies required by the authentication provider.</param>
        /// <param name="useVermeerContentType">If true, the request Content-Type will be x-vermeer-urlencoded.</param>
        /// <returns>The string response received from the server.</returns>
        private string SendRequest(string uri, byte[] postBody, long postLength, string downloadPath, CookieCollection inCookies, out CookieCollection outCookies, bool useVermeerContentType)
        {
            // Each call takes a new prefix, so the request, response and error lines of one call
            // can be matched in the log.
            _logIndex.Increment();
            string logPrefix = _logIndex.LogPrefix;

            string returnValue = null;

            // create the HttpWebRequest object
            string firstContentType = "application/x-www-form-urlencoded";
            if (useVermeerContentType)
            {
                firstContentType = "application/x-vermeer-urlencoded";
            }
            System.Net.HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(uri);
            request.Timeout = -1; // disable the timeout since longer running dm operations (~40 minutes) would otherwise fail
            request.Method = "POST";
            request.ContentType = firstContentType;
            request.Accept = "auth/sicily"; // accept sicily
            request.UserAgent = ItemManager.Instance().ConfigurationProvider.UserAgent;
            // The vermeer header always mirrors the Content-Type chosen above.
            request.Headers.Add("X-Vermeer-Content-Type", firstContentType);
            request.Headers.Add("MIME-Version", "1.0");
            request.CookieContainer = new CookieContainer();

            // add our cookies, if any
            if (inCookies != null)
            {
                request.CookieContainer.Add(inCookies);
            }

            // Authentication associates with a particular request, it doesn't handle the client certificate cache
            // if we use a new request client certificate, we'd need to renegotiate a certificate, so don't use different credentials
            if (this.m_Credential == null)
            {
                request.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }
            else
            {
                request.Credentials = this.m_Credential;
            }
            ContributorAdminConsoleConnector.Managers.AuthenticationManager.Instance().Authenticate(request, uri, m_Credential);
            request.UnsafeAuthenticatedConnectionSharing = true; // can send stateful client certificates, but compromises security using this property
            request.PreAuthenticate = true; // negotiate authentication as part of original client request (can do so since we always use the same credential object)
            // Must equal the number of bytes written below, or the request stream rejects the
            // write.
            request.ContentLength = postLength;

            // log request
            bool loggingWebservice = LogManager.WebserviceLogging;
            if (loggingWebservice)
            {
                LogManager.LogWebRequest(_logger, logPrefix, request);
            }

            // get and write the body of the request as a byte array      
            System.IO.Stream postStream = request.GetRequestStream();
            try
            {
                // ContentLength was set to the same postLength. A value above Int32.MaxValue makes
                // Convert.ToInt32 throw OverflowException.
                postStream.Write(postBody, 0, System.Convert.ToInt32(postLength));
            }
            finally
            {
                postStream.Close();
            }

            // get response stream and extract the preamble
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            // log response
            if (loggingWebservice)
            {
                LogManager.LogWebResponse(_logger, logPrefix, response);
            }

            System.IO.Stream readStream = response.GetResponseStream();
            try
            {
                // Reading the preamble line by line leaves the stream just past the closing html
                // line. For get document, the bytes that remain are the file content, which is why
                // the copy loop below starts from the current position.
                returnValue = ExtractResponsePreamble(readStream);
                returnValue = HttpUtility.HtmlDecode(returnValue);
                returnValue = DoUTF8Decode(returnValue);

                // check how it went
                string processResponse = returnValue;
                string statusCode = GetReturnValue(ref processResponse, "status");
                // An error is recognised only by a status= key in the decoded preamble. No status
                // key means success.
                if (statusCode == null)
                {
                    // no error, write the file if one has been specified
                    if (downloadPath != null)
                    {
                        // Create truncates an existing file, so no bytes of an older, longer file
                        // remain.
                        using (System.IO.FileStream stream = System.IO.File.Open(downloadPath, FileMode.Create, FileAccess.Write))
                        {
                            // write it all out
                            byte[] buffer = new byte[4096];
                            bool end = false;
                            while (!end)
                            {
                                int readAmount = readStream.Read(buffer, 0, 4096);
                                if (readAmount > 0)
                                {
                                    stream.Write(buffer, 0, readAmount);
                                }
                                else
                                {
                                    end = true;
                                }
                            }
                            if (loggingWebservice)
                            {
                                _logger.Debug(logPrefix + "File written to: " + downloadPath);
                            }
                        }
                    }
                }
                else
                {
                    // error received
                    string actualCode = statusCode;
                    string message = GetReturnValue(ref processResponse, "msg");
                    if (actualCode != null)
                    {
                        // The message becomes "msg (status=code)", or just "(status=code)" when no
                        // msg was returned.
                        string statusMessage = "(status=" + actualCode + ")";
                        if (message == null)
                        {
                            message = statusMessage;
                        }
                        else
                        {
                            message = message + " " + statusMessage;
                        }
                    }

                    // log failure before throwing exception
                    if (loggingWebservice)
                    {
                        _logger.Debug(logPrefix + "Status: " + actualCode);
                    }

                    // throw the error
                    throw new Exception(message);
                }
            }
            catch (Exception ex)
            {
                _logger.Debug(logPrefix + "Exception occured while sending a request. Reason:" + ex);
                throw;
            }
            finally
            {
                readStream.Close();
            }
            outCookies = response.Cookies;
            return returnValue;
        }

        /// <summary>
        /// Read the header from a frontpage response.
        /// </summary>
        private string ExtractResponsePreamble(System.IO.Stream stream)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();

            string readLine = ReadStreamLine(stream);
            // A response whose first line lacks "<html>" has no preamble. An empty string is
            // returned, and only that first line has been consumed.
            if ((readLine != null) && (readLine.IndexOf("<html>") > -1))
            {
                buf.Append(readLine);
            }
            else
            {
                // there's no preamble, so there's nothing to read
                return "";
            }

            // find the next occurance of </html>, appending everything we read
            bool end = false;
            while (!end)
            {
                string nextLine = ReadStreamLine(stream);
                if ((nextLine == null) || (nextLine.IndexOf("</html>") > -1))
                {
                    // can't read anymore, stop
                    // or, found end tag on the same line as the content, stop
                    end = true;
                }
                // The line holding </html> is appended too, so the preamble always includes its
                // closing tag.
                buf.Append(nextLine);
            }
            return buf.ToString();
        }

        /// <summary>
        /// Force a utf-8 encoding on the string because we are receiving a string with some bogus odd Windows encoding, not sure why the string is like this, but this seems to work
        /// </summary>
        private string DoUTF8Decode(string input)
        {
            // ReadStreamLine produced one char per received byte, so casting each char back to a
            // byte restores the raw bytes before decoding them as UTF-8. For example, the two
            // bytes C3 A9 arrive as the chars U+00C3 and U+00A9 and come out as the single
            // character é.
            byte[] inputBytes = new byte[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                inputBytes[i] = (byte)input[i];
            }
            System.Text.Encoding utfEncoding = System.Text.Encoding.UTF8;
            return utfEncoding.GetString(inputBytes);
        }

        /// <summary>
        /// Read the bytes from the stream until a CR/LF character is encountered.
        /// </summary>
        private string ReadStreamLine(System.IO.Stream stream)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            try
            {
                char next = (char)0;
                do
                {
                    // Each byte becomes one char, one byte at a time, so nothing past the line end
                    // is buffered away from the file copy that reads the same stream later.
                    // Multi-byte characters therefore arrive split across several chars until
                    // DoUTF8Decode rejoins them.
                    int readByte = stream.ReadByte();
                    if (readByte == -1)
                    {
                        break;
                    }
                    next = (char)readByte;
                    buf.Append(next);
                }
                while (next != '\n');
            }
            catch (Exception)
            {
            };
            // Returns null only when nothing at all could be read. Otherwise the line keeps its
            // trailing '\n'.
            if (buf.Length == 0)
            {
                return null;
            }
            else
            {
                return buf.ToString();
            }
        }

        /// <summary>
        /// Send a FrontPage protocol command over the network. 
        /// </summary>
        /// <remarks>
        /// Raises an exception if the frontpage server returns a FP error response.
        /// </remarks>
        /// <param name="uri">The target URI to send the request to.</param>
        /// <param name="postBody">The string content of the request to send. This becomes the request's overall body.</param>
        /// <returns>The string response received from the server.</returns>
        private string SendRequest(string uri, string postBody)
        {
            return this.SendRequest(uri, postBody, null);
        }

        /// <summary>
        /// Send a FrontPage protocol command over the network. 
        /// </summary>
        /// <remarks>
        /// Raises an exception if the frontpage server returns a FP error response.
        /// </remarks>
        /// <param name="uri">The target URI to send the request to.</param>
        /// <param name="postBody">The string content of the request to send. This becomes the request's overall body.</param>
        /// <param name="downloadPath">(Optional) The path to download the file to.</param>
        /// <returns>The string response received from the server.</returns>
        private string SendRequest(string uri, string postBody, string downloadPath)
        {
            UTF8Encoding u8Encoder = new UTF8Encoding();
            // The command text is sent as UTF-8 bytes with no byte order mark.
            byte[] postData = u8Encoder.GetBytes(postBody);
            return this.SendRequest(uri, postData, postData.Length, downloadPath);
        }

        /// <summary>
        /// Retrieve the value for the given key in the string.
        /// </summary>
        /// <param name="response">The string to search through.</param>
        /// <param name="key">The key to use for the search.</param>
        /// <returns>The value associated with the key, or null if the key wasn't found.</returns>
        private string GetReturnValue(ref string response, string key)
        {
            // Matches the first "key=" anywhere, including inside a longer key. The value runs up
            // to, not including, the next '\n'. A key with no following newline counts as not
            // found.
            int keyIndex = response.IndexOf(key + "=");
            if (keyIndex == -1)
            {
                return null;
            }
            else
            {
                keyIndex = keyIndex + key.Length + 1;
                int nextReturnLine = response.IndexOf('\n', keyIndex);
                if (nextReturnLine == -1)
                {
                    return null;
                }
                string value = response.Substring(keyIndex, nextReturnLine - keyIndex);
                // Cuts the response to start two characters past this key's line end. Later
                // lookups on the same string therefore only see text after this key, so the order
                // of calls matters (status before msg, webUrl before fileUrl).
                response = response.Substring(nextReturnLine + 2);
                return value;
            }
        }

        #endregion
    }
}

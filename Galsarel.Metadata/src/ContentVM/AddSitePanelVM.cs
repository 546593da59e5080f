namespace Galsarel.Metadata.ContentVM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Input;
    using General;
    using General.Interfaces;
    using General.Interfaces.Enums;
    using Hermes;
    using Hermes.Interfaces;
    using Interfaces;
    using ZenvoLin;
    using UI.Annotations;
    using Diagnostics.Client;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Interop;
    using Galsarel.Metadata.TypeVM;

    /// <summary>
    /// View Model for Adding Sites to Panels.
    /// </summary>
    public class AddSitePanelVM : ContentVM
    {
        private Window _view;
        private TContentType _contentType;
        private TProvider _provider;
        private bool m_HasErrors;

        //This string is what a SharePoint URL contains when the user has navigated to list or library.
        private const string c_libraryIndicator = "/forms";
        //This string is what a SharePoint URL contains when the user has navigated to a site.
        private const string c_siteIndicator = "/sitepages";
        //This string is what a SharePoint URL contains when the user has navigated to a list.
        private const string c_listsIndicator = "/lists";
        //This string is what a SharePoint URL contains when the URL is valid as per one of the above.
        private const string c_finalTokenValidator = ".aspx";
        //This indicator is set when SharePoint renames it's default.aspx pages to <queryname>.aspx.
        private const string c_altSiteIndicator = "/default.aspx";

        /// <summary>
        /// The constructor takes a <see cref="TContentType"/> and a <see cref="TProvider"/> and instantiates all the relative properties.
        /// </summary>
        public AddSitePanelVM([NotNull] TContentType contentType, [NotNull] TProvider provider)
        {
            ContentType = contentType;
            Provider = provider;

            // The view is created and bound before LoadContentType adds controls to Fields. The
            // base constructor has already scanned for handlers.
            ViewSetup();
            ButtonSetup();

            LoadContentType(ContentType);
        }

        /// <summary>
        /// Gets the displayed <see cref="TContentType"/>.
        /// </summary>
        public TContentType ContentType
        {
            get { return _contentType; }
            private set
            {
                _contentType = value;
                OnPropertyChanged("ContentType");
            }
        }

        /// <summary>
        /// Gets the displayed <see cref="TProvider"/>.
        /// </summary>
        public TProvider Provider
        {
            get { return _provider; }
            private set
            {
                _provider = value;
                OnPropertyChanged("Provider");
            }
        }

        /// <summary>
        /// Returns the View
        /// </summary>
        public Window View
        {
            get { return _view; }
            set
            {
                _view = value;
                OnPropertyChanged("View");
            }
        }

        /// <summary>
        /// A boolean value indicator if error is present
        /// </summary>
        public bool HasErrors
        {
            get { return m_HasErrors; }
            set
            {
                m_HasErrors = value;
                OnPropertyChanged("HasErrors");
            }
        }

        //The string that describes the encountered error.
        private string m_HasErrorsText = string.Empty;
        /// <summary>
        /// Has Errors Text
        /// </summary>
        public string HasErrorsText
        {
            get { return m_HasErrorsText; }
            set
            {
                m_HasErrorsText = value;
                OnPropertyChanged("HasErrorsText");
            }
        }

        /// <summary>
        /// Configure the View.
        /// </summary>
        private void ViewSetup()
        {
            _view = new UI.AddSitePanel();
            _view.DataContext = this;
            _view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Setting the Win32 owner lets CenterOwner centre the dialog over the window whose
            // handle comes from HermesManager.
            WindowInteropHelper owner = new WindowInteropHelper(_view);
            owner.Owner = HermesManager.Instance.ParentWindowHandle;
        }

        /// <summary>
        /// Setup the Labels and Delegates of the Buttons.
        /// </summary>
        private void ButtonSetup()
        {
            Button1Label = Galsarel.General.Resources.Strings.Cancel_Label;
            Button2Label = Galsarel.General.Resources.Strings.OK_Label;

            Button1Command = new CommandHandler(true, null, Button1_OnClick);
            Button2Command = new CommandHandler(true, null, Button2_OnClick);
        }

        /// <summary>
        /// Returns a Uri representing the provider icon.
        /// </summary>
        public string ProviderIconUri
        {
            get
            {
                if (Provider != null)
                {
                    return Provider.Image.Url;
                }

                return "";
            }
        }

        /// <summary>
        /// Returns the provider name.
        /// </summary>
        public string ProviderName
        {
            get
            {
                if (Provider != null)
                {
                    return Provider.Name;
                }

                return "";
            }
        }

        #region ContentVM Methods
        public override void SaveValues()
        {
            if (_contentType == null)
            {
                return;
            }

            // Fields with no entry in _fieldDict are left unchanged. Each matched value is parsed
            // before it is committed.
            foreach (KeyValuePair<string, ITField> field in _contentType.Fields)
            {
                if (_fieldDict.ContainsKey(field.Key))
                {
                    IMetadataType metadataType = _fieldDict[field.Key];
                    field.Value.Parse(metadataType.Value);
                    field.Value.Commit();
                }
            }
        }

        private Dictionary<string, IMetadataType> _fieldDict = new Dictionary<string, IMetadataType>();

        public override void LoadContentType(TContentType contentType)
        {
            if (contentType == null)
            {
                return;
            }

            foreach (KeyValuePair<string, ITField> field in contentType.Fields)
            {
                string key = field.Value.DisplayName;
                IMetadataType md = GetHandler( field.Value) as IMetadataType;
                if(md != null)
                { 
                    if(md is IMDString)
                    {
                        (md as MDStringVM).IsMultiLine = false;
                    }
                    // Keyed by display name, the first control per name is kept. GetHandler has
                    // already added every control to Fields, duplicates included.
                    if (!_fieldDict.ContainsKey(key))
                    {
                        _fieldDict.Add(key, md);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Resets the error state, then normalises every string field in place. HasErrorsText ends
        /// up holding the last error found. Non-string fields skip these checks but still get
        /// CheckValidity below.
        /// </summary>
        public void Validate()
        {
            HasErrors = false;
            HasErrorsText = string.Empty;

            foreach (UserControl field in Fields)
            {
                MDTypeBase metadata = field.DataContext as MDTypeBase;
                if (metadata.Value is string)
                {
                    string stringUrl = metadata.Value as string;

                    if (string.IsNullOrWhiteSpace(stringUrl))
                    {
                        HasErrors = true;
                        HasErrorsText = Galsarel.General.Resources.Strings.Error_Invalid_Site_Url;
                    }
                    else
                    {
                        CleanUri(ref stringUrl);
                        
                        if (!TryAddHttpProtocol(ref stringUrl))
                        {
                            HasErrors = true;
                            HasErrorsText = Galsarel.General.Resources.Strings.Error_Invalid_Site_Url;
                        }
                        else
                        {
                            HttpStatusCode statusCode;
                            TryGetCompleteUrl(ref stringUrl, out statusCode);

                            // Any other status, such as 401 or 403 from a site needing sign-in, is
                            // accepted.
                            if (statusCode == HttpStatusCode.NotFound || statusCode == HttpStatusCode.BadRequest)
                            {
                                HasErrors = true;
                                HasErrorsText = Galsarel.General.Resources.Strings.Error_Invalid_Site_Url;
                            }
                            else
                            {
                                // On a match, url is replaced with the stored site's own address,
                                // so the field shows the existing entry.
                                if (IsSiteAlreadyAdded(ref stringUrl))
                                {
                                    HasErrors = true;
                                    HasErrorsText = Galsarel.General.Resources.Strings.Error_Site_Already_Exists;
                                    metadata.Value = stringUrl;
                                }
                                else
                                {
                                    //Let's check to see if the URL points to SharePoint with certain indicators that it has navigated into something else. If so - we return a URL minus that token.
                                    stringUrl = TrimSharePointUrl(stringUrl);
                                    metadata.Value = stringUrl;
                                }
                            }
                        }
                    }
                }
            }

            foreach (UserControl field in Fields)
            {
                MDTypeBase metadata = field.DataContext as MDTypeBase;
                metadata.CheckValidity();
            }

            if (View is UI.AddSitePanel)
            {
                ((UI.AddSitePanel) View).ClearConnectionIndicator();
            }
        }

        /// <summary>
        /// Returns false only for a null or malformed address, or when the request throws a
        /// WebException. The status code is what Validate checks, not the return value.
        /// </summary>
        private bool TryGetCompleteUrl(ref string completeURL, out HttpStatusCode statusCode)
        {
            statusCode = HttpStatusCode.OK;
            if (completeURL == null)
            {
                statusCode = HttpStatusCode.NotFound;
                return false;
            }
            completeURL = completeURL.Trim().Replace(" ", "%20");

            if (!Uri.IsWellFormedUriString(completeURL, UriKind.Absolute))
            {
                statusCode = HttpStatusCode.NotFound;
                return false;
            }

            bool returnVal = true;
            //The task executed fetch the response URI from the server. The reason for doing this is that site entries can point to various SharePoint artifacts. If they do, we expect some form and return us a trimmed
            //required URI (to the site). This is not required for other sync'able types.
            string taskCompleteUrl = completeURL;
            // Lambdas cannot capture ref or out parameters, so the request works on these locals,
            // and they are copied back after Wait.
            HttpStatusCode taskStatusCode = statusCode;

            // Wait blocks the calling thread until the HEAD request finishes. The request has an
            // 8000 ms timeout, so with the 30 ms delay, Validate can hold the dialog for over 8
            // seconds.
            Task.Delay(30).ContinueWith(_ =>
            {
                try
                {
                    HttpWebRequest request = WebRequest.Create(taskCompleteUrl) as HttpWebRequest;
                    request.Method = "HEAD";
                    request.UseDefaultCredentials = true;
                    request.AllowAutoRedirect = true;//SharePoint can supply response URIs that point to various artifacts and we will use it to extract the base URL.
                    request.Timeout = 8000;

                    IWebProxy proxy = WebRequest.DefaultWebProxy;
                    // The default proxy is used, with the user's network credentials, only for
                    // addresses it does not bypass.
                    if (!proxy.IsBypassed(new Uri(taskCompleteUrl)))
                    {
                        request.Proxy = proxy;
                        request.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }

                    using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response.ResponseUri.Host == request.RequestUri.Host)
                        {
                            taskCompleteUrl = response.ResponseUri.AbsoluteUri;
                        }
                    }
                }
                catch (WebException wex)
                {
                    // With no HTTP response (timeout, DNS failure, refused connection) the status
                    // is set to 400. Validate treats BadRequest like NotFound, so an unreachable
                    // host is rejected as an invalid address.
                    taskStatusCode = (wex.Response != null)
                        ? ((HttpWebResponse) wex.Response).StatusCode
                        : HttpStatusCode.BadRequest;

                    LoggingManager.Instance.Debug("Unable to establish a connection to \"{0}\" - {1}.",
                        taskCompleteUrl, wex.Status);
                    returnVal = false;
                }
            }).Wait();

            completeURL = taskCompleteUrl;
            statusCode = taskStatusCode;

            return returnVal;
        }

        private void CleanUri(ref string url)
        {
            if (url != null)
            {
                url = url.Trim().ToLowerInvariant();

                while (url.EndsWith("/"))
                {
                    url = url.TrimEnd('/').Trim();
                }
            }
            else
            {
                url = string.Empty;
            }
        }

        private string TrimSharePointUrl(string url)
        {
            // Lowercases everything, so the result is compared and stored in lower case.
            url = url.ToLower();

            //Do not trim unless we verify that this is a SharePoint URL. We'll check if it's a site, list or library by verifying that it begins with KnownSharePointURLIndication strings.
            bool isListOrLib = false;
            bool isSite = false;
            int indexOfSiteIndicator = 0;
            int indexOfLibIndicator = 0;
            //Extract the last part of the URL. If it doesn't have a .aspx extension it can't be SharePoint.
            var urlTokens = url.Split("/".ToCharArray());
            // Uses Contains, so a last segment such as "allitems.aspx?id=1" still counts as an
            // .aspx page.
            bool endsWithAspxExtension(string token) { return token.Contains(c_finalTokenValidator); }
            var endsWithExtension = endsWithAspxExtension(urlTokens.GetValue(urlTokens.Length - 1) as string);

            if (url.Contains("/_layouts/"))
            {
                int indexOfLayouts = url.IndexOf("/_layouts/");
                url = url.Substring(0, indexOfLayouts);
            }
            else if (url.Contains(c_libraryIndicator) || url.Contains(c_siteIndicator) || url.Contains(c_listsIndicator))
            {
                //Try to determine the base URI as we know it.
                indexOfSiteIndicator = url.LastIndexOf(c_siteIndicator);
                indexOfLibIndicator = url.LastIndexOf(c_libraryIndicator);

                //Go deeper with the analysis if the URL provided contains the sitepages or lists indicators - as it can contain both as well as forms
                //Consider the following example (last one from left) 
                //SharePoint/sitepages/forms/defaults.aspx and SharePoint/forms/lists/announcements.aspx

                if (Array.LastIndexOf(urlTokens, "lists") == urlTokens.Length - 3)
                {
                    //At this position we should always be presented with URLs that contain (/lists/<name>/<view>.aspx) at the end, so the site ends before the lists indicator.
                    
                    isSite = true;
                    indexOfSiteIndicator = url.LastIndexOf(c_listsIndicator);
                }
                else if (indexOfSiteIndicator > indexOfLibIndicator)
                {
                    //The site indicator exists closer to the right-end of the URL - so whatever comes after it is a query.
                    isSite = true;
                }
                else
                {
                    //The library indicator exists closer to the right end of the URL - so whatever comes after it is a query.
                    isListOrLib = true;
                }
            }
            else if (url.EndsWith(c_altSiteIndicator))
            {
                isSite = true;
                indexOfSiteIndicator = url.LastIndexOf(c_altSiteIndicator);
            }

            // Without .aspx in the last segment, the only trimming is the "_layouts" cut and
            // trailing slashes.
            bool valid = endsWithExtension;
            // An index of 0 would mean the indicator starts the string. That leaves no site part,
            // so the URL is kept.
            if ((isSite && indexOfSiteIndicator > 0) && valid)
            {
                url = url.Substring(0, indexOfSiteIndicator);
            }
            else if ((isListOrLib && indexOfLibIndicator > 0) && valid)
            {
                int indexOfFormsSegment = Array.LastIndexOf(urlTokens, "forms");
                if (indexOfFormsSegment == urlTokens.Length - 2)
                {
                    url = string.Empty;
                    for (int i = 0; i < indexOfFormsSegment - 1; i++)
                    {
                        url += urlTokens.GetValue(i) + "/";
                    }
                }
            }

            //Always trim any trailing slashes.
            return url.TrimEnd("/".ToCharArray());
        }

        private bool TryAddHttpProtocol(ref string url)
        {
            if (url != null)
            {
                Uri uriResult;
                if (Uri.TryCreate(url, UriKind.Absolute, out uriResult))
                {
                    return uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps;
                }

                url = "http://" + url;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether the site is already added in Outlook
        /// </summary>
        /// <returns>Site already added or not</returns>
        public bool IsSiteAlreadyAdded(ref string url)
        {
            if (url == null || string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            bool siteAlreadyExist = false;

            // With no sites root, nothing is a duplicate.
            IContentItem rootFolder = ContentManager.Instance[(int)TContentRoot.SitesRoot];
            if (rootFolder != null)
            {
                foreach (IContentItem site in rootFolder.ChildFolders)
                {
                    string siteUrl = String.Empty;

                    if (site.Contains(StorageTypes.Store))
                    {
                        ISyncEngineItem syncEngineItem = site[StorageTypes.Store] as ISyncEngineItem;
                        TItem storeItem = syncEngineItem.StoreItem;
                        
                        if (storeItem != null)
                        {
                            IItem regularItem = storeItem.Field;
                            SupportsCanBeViewedAsWebPage supportsViewType = HermesManager.Instance.BehaviorConsultant.supportsCanBeViewedAsWebPage(regularItem);
                            if (supportsViewType.first && supportsViewType.second != null)
                            {
                                try
                                {
                                    siteUrl = supportsViewType.second.getURIToViewableWebPage().getUrl().std_str();
                                    // Both sides are lowercased, stripped of trailing slashes and
                                    // trimmed the same way. This lets a list or page address match
                                    // the site it belongs to.
                                    string modifyingSite = TrimSharePointUrl(url.ToLowerInvariant().TrimEnd("/".ToCharArray()));
                                    string existingSite = TrimSharePointUrl(siteUrl.ToLowerInvariant().TrimEnd("/".ToCharArray()));

                                    if (String.Compare(modifyingSite, existingSite) == 0)
                                    {
                                        siteAlreadyExist = true;
                                        url = siteUrl;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {
                                    LoggingManager.Instance.Error("Failed to find url for site " + site.Name);
                                }
                            }
                            syncEngineItem.Release(false);
                        }
                        else
                        {
                            LoggingManager.Instance.Error("Failed to find store item for site " + site.Name);
                        }
                    }
                }
            }

            return siteAlreadyExist;
        }

        public ICommand Button1Command { get; set; }

        public ICommand Button2Command { get; set; }

        private string _button1Label;
        public string Button1Label
        {
            get { return _button1Label; }
            set
            {
                _button1Label = value;
                OnPropertyChanged("Button1Label");
            }
        }

        private string _button2Label;
        public string Button2Label
        {
            get { return _button2Label; }
            set
            {
                _button2Label = value;
                OnPropertyChanged("Button2Label");
            }
        }

        private void Button1_OnClick(object parameter)
        {
            View.DialogResult = false;
            View.Close();
        }

        private void Button2_OnClick(object parameter)
        {
            Validate();

            // Values are saved and the dialog closed only when every field passed Validate.
            if (!HasErrors)
            {
                View.DialogResult = true;

                //Populate the content type fields from the entered values.
                SaveValues();
                View.Close();
            }
        }
    }
}

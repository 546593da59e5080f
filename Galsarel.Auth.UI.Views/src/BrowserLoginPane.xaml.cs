/*
 * Hosts a WPF WebBrowser login dialog that closes with DialogResult true once the hints in _hints
 * are met by the current URL and the host's HTTP-only cookies. Before the browser is created, the
 * constructor writes the supplied cookies into the WinINet store. Each Navigating event re-hooks
 * NavigateError on the underlying ActiveX control, where a certificate error saves the failing URL
 * for the next Navigated event to reload. Each Navigated event re-hooks DownloadComplete, which
 * injects a script that swallows page script errors, and then runs the success check.
 * Window_Closing cancels every close until DialogResult has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Galsarel.General.Configuration;
using Galsarel.General;
using mshtml;
using Galsarel.General.Licensing;
using System.Windows.Navigation;
using Galsarel.General.Utilities;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;

namespace Galsarel.Auth.UI.Views
{
    public partial class BrowserLoginPane : Window
    {
        private string m_ReloadUrl = string.Empty;
        private bool _isCecLogin;
        /// <summary>
        /// Checked against the URL and cookies by AuthUtility.AreHintsSatisfiedForSuccessfulAuth on
        /// every Navigated event to decide whether login succeeded.
        /// </summary>
        private List<AuthHint> _hints;
        /// <summary>
        /// Target URL under which SetCookie writes every entry of _cookieCollection.
        /// </summary>
        private string _cookieUrl;
        private Dictionary<string, string> _cookieCollection;
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x00080000;
        private CancellationTokenSource _waitForTimeoutToken;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        /// <summary>
        /// WinINet flag that lets InternetGetCookieEx return HTTP-only cookies, which the
        /// document's cookie property never exposes.
        /// </summary>
        const int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetCookieEx(
            string pchURL,
            string pchCookieName,
            StringBuilder pchCookieData,
            ref System.UInt32 pcchCookieData,
            int dwFlags,
            IntPtr lpReserved);
        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetSetCookieEx(string url, string cookieName, StringBuilder cookieData, int dwFlags, IntPtr lpReserved);
        /// <summary>
        /// Order matters: cookies are set before InitializeComponent so they are already in the
        /// WinINet store when the browser control is created, and the DownloadComplete delegate is
        /// stored before any Navigated event can attach it.
        /// </summary>
        public BrowserLoginPane(string cookieUrl, Dictionary<string, string> cookieCollection, bool isCecLogin, List<AuthHint> hints)
        {
            ViewMessenger.Register(ViewTarget.BrowserLoginPane, MessageReceived, ViewMessage.AdalOAuthCodeVerifierCreated);
            WebBrowserUtility.AppendUserAgent(EnvironmentInfo.AdminClientUserAgent, " [", "]");
            _isCecLogin = isCecLogin;
            _hints = hints;
            _cookieUrl = cookieUrl;
            _cookieCollection = cookieCollection;
            SetCookie();
            DownloadCompleteHandler = OnDownloadComplete;
            InitializeComponent();
            SetBrowserVisibility(true);
        }

        /// <summary>
        /// Tries a 512-character buffer first; if the call fails, datasize has been updated with
        /// the required size and one retry is made with a buffer of that size. Returns null if both
        /// calls fail. With a null cookieName, as used here, the result is every cookie for the URL
        /// in one "name=value; name2=value2" string.
        /// </summary>
        private string GetHttpOnlyCookie(string url, string cookieName)
        {
            System.UInt32 datasize = 512;
            StringBuilder cookieData = new StringBuilder((int)datasize);
            if (!InternetGetCookieEx(url, cookieName, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
            {
                if (datasize < 0)
                {
                    return null;
                }
                // Allocate stringbuilder large enough to hold the cookie
                cookieData = new StringBuilder((int)datasize);
                if (!InternetGetCookieEx(url, cookieName, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                {
                    return null;
                }
            }
            var res = cookieData.ToString();
            // A result equal to the requested name counts as no cookie; with a null name this
            // never matches, because ToString never returns null.
            if (cookieName == res)
                return null;
            return res;
        }



        /// <summary>
        /// Writes each key/value pair as a separate cookie for _cookieUrl with no flags; a null
        /// collection writes nothing.
        /// </summary>
        private void SetCookie()
        {
            if (_cookieCollection != null)
            {
                foreach (KeyValuePair<string, string> kp in _cookieCollection)
                {
                    InternetSetCookieEx(_cookieUrl, kp.Key, new StringBuilder(kp.Value), 0, IntPtr.Zero);
                }
            }
        }
        private string GetHostUrl(Uri uri)
        {
            return uri.Scheme + "://" + uri.Host.TrimEnd('/') + "/";
        }
        /// <summary>
        /// Navigates the control named webBrowser to the URL carried in e.Data; if Data is not a
        /// string, the as-cast passes null.
        /// </summary>
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            var message = e.Message;
            switch (message)
            {
                case ViewMessage.AdalOAuthCodeVerifierCreated:
                var wb = this.FindName("webBrowser");
                if (wb != null && wb is WebBrowser)
                {
                    (wb as WebBrowser).Navigate(e.Data as string);
                }
                   break;
            }
        }
        private void SetBrowserVisibility(bool visible)
        {
            // The spinner and the scroll body are always shown opposite to each other.
            waitingSpin.Visibility = visible ? Visibility.Collapsed : Visibility.Visible;
            svBody.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
        private void WebBrowser_OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            WebBrowser wb = (WebBrowser)sender;

            // Detaching before attaching keeps at most one NavigateError handler on the control
            // across repeated navigations, since delegates built from the same method and target
            // compare equal.
            DetachNavigateErrorHandler(wb);
            AttachNavigateErrorHandler(wb);

            // Only authorize pages are shown while loading; other pages stay behind the spinner
            // until Navigated shows the body again.
            if (e.Uri.AbsoluteUri.Contains("/oauth2/authorize"))
            {
                SetBrowserVisibility(true);
            }
            else
            {
                SetBrowserVisibility(false);
            }

            if (e.Uri.Query.Contains("email="))
            {
                try
                {
                    string email = string.Empty;
                    int startIndex = e.Uri.Query.IndexOf("email=") + "email=".Length;
                    int endIndex = e.Uri.Query.IndexOf("&", startIndex);
                    if (endIndex > 0)
                    {
                        email = e.Uri.Query.Substring(startIndex, endIndex - startIndex);
                    }
                    else
                    {
                        email = e.Uri.Query.Substring(startIndex);
                    }

                    if (!string.IsNullOrEmpty(email))
                    {
                        ViewMessenger.Broadcast(ViewMessage.UserName_Changed, email);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Set by NavigateErrorHandler on a certificate error and consumed once by the next
        /// Navigated event.
        /// </summary>
        private string ReloadUrl { get; set; }

        private void WebBrowser_OnNavigated(object sender, NavigationEventArgs e)
        {
            var url = LocalSettings.Instance["EngageUrl"].Value.TrimEnd(new[] { '/' }) + "/";
            string webUrl = GetHostUrl(e.Uri);
            SetBrowserVisibility(true);
            var wb = (WebBrowser)sender;

            if (!string.IsNullOrEmpty(ReloadUrl))
            {
                // Cleared before navigating, so the Navigated event raised by the reload does not
                // reload again.
                var reloadUrl = ReloadUrl;
                ReloadUrl = string.Empty;
                wb.Navigate(reloadUrl);
            }
            DetachDownloadCompleteEventHandler(wb);
            AttachDownloadCompleteEventHandler(wb);

            var doc = wb.Document as IHTMLDocument2;
            if (doc != null)
            {

                // Hidden for non-CEC logins, and for CEC logins whose URL lacks "?email=" and
                // whose host URL starts with the Engage URL (case-insensitive); visible in every
                // other case.
                var resetButton = this.FindName("resetButton");
                if (resetButton != null && resetButton is Button)
                {
                    (resetButton as Button).Visibility = (!_isCecLogin || (!e.Uri.ToString().Contains(
                        "?email=") && webUrl.ToLowerInvariant().StartsWith(url.ToLowerInvariant())) 
                        ? Visibility.Hidden : Visibility.Visible);

                }
                string cookieString = doc.cookie;
                // The HTTP-only cookies for the host root, parsed into a container for the hint
                // check and also passed on in the success args.
                var httpCookie = GetHttpOnlyCookie(webUrl, null);

                CookieContainer cookieContainer = new CookieContainer();
                HttpUtility.ParseCookies(webUrl, httpCookie, ref cookieContainer);

                // Status 200 and an empty string are passed as fixed arguments; the browser's real
                // response status is not used.
                if (AuthUtility.AreHintsSatisfiedForSuccessfulAuth(_hints, 200, e.Uri.ToString(), cookieContainer, ""))
                {
                    bool cecLoginSucceeded = true;
                    // The extra direct check runs only for a CEC login with no SharePoint
                    // administrator URL, no extended provider and no activated license key;
                    // otherwise satisfied hints alone mean success.
                    if (_isCecLogin
                        && string.IsNullOrEmpty(AppSettings.SharePointAdministratorUrl)
                        && string.IsNullOrEmpty(AppSettings.ExtendedProvider)
                        && !LicenseKeyManager.Instance.IsCurrentLicenseKeyActivated())
                    {
                        LocalLogger.Instance.Info("Logging into CEC (hints satisfied), do direct check...");
                        cecLoginSucceeded = CecLoginUtility.DirectCheck_IsCecLoginSequenceComplete(url, e.Uri.Fragment, cookieContainer);
                        if (cecLoginSucceeded)
                        {
                            LocalLogger.Instance.Info("Logged into CEC - hints and direct check satisfied.");
                        }
                        else
                        {
                            LocalLogger.Instance.Error("Logged into CEC - hints satisfied, but direct check failed.");
                        }
                    }
                    
                    if (cecLoginSucceeded)
                    {
                        // Receivers of the success message get the HTTP-only cookie string and the
                        // final URL.
                        WebAuthenticationSuccessArgs args = new WebAuthenticationSuccessArgs();
                        args.Cookie = httpCookie;
                        args.Url = e.Uri.ToString();
                        args.StatusCode = 200;
                        SetBrowserVisibility(true);

                        ViewMessenger.BroadcastAndWait(ViewMessage.BrowserLoginPane_AuthenticationSuccess, args);

                        // DialogResult is set only while the window is loaded. Setting
                        // it is what lets Window_Closing allow the close.
                        if (IsLoaded)
                        {
                            this.DialogResult = true;
                            DetachDownloadCompleteEventHandler(wb);
                            DetachNavigateErrorHandler(wb);
                            // Setting the ActiveX Silent property suppresses dialog boxes from the
                            // browser control while it closes.
                            var ie = GetActiveXInstance(wb);
                            ie.GetType().InvokeMember("Silent",BindingFlags.Public | BindingFlags.SetProperty,null, ie, new object[] {true});
                            Close();
                        }
                    }
                }
            }
        }

        #region NavigateError
        /// <summary>
        /// Parsed as hexadecimal when compared, then matched against the NavigateError status code.
        /// </summary>
        const string c_invalidCertificateStatusCode = "0x800C0019";
        //Declare Event Handlers 
        SHDocVw.DWebBrowserEvents2_DownloadCompleteEventHandler m_DownloadCompleteHandler;

        /// <summary>
        /// On a certificate error, stores the failing URL for WebBrowser_OnNavigated to reload and
        /// stops the current navigation; other status codes are ignored.
        /// </summary>
        private void NavigateErrorHandler(Object pDisp, ref Object URL, ref Object Frame, ref Object StatusCode, ref Boolean Cancel)
        {
            if (Convert.ToInt32(c_invalidCertificateStatusCode, 16) == (int)StatusCode)
            {
                ReloadUrl = URL as string;
                (pDisp as SHDocVw.WebBrowser).Stop();
            }
        }
        /// <summary>
        /// Write-only store for the DownloadComplete delegate. Attach and detach both use this one
        /// stored instance, so the removal matches the earlier addition.
        /// </summary>
        SHDocVw.DWebBrowserEvents2_DownloadCompleteEventHandler DownloadCompleteHandler
        {
            set
            {
                if (m_DownloadCompleteHandler != value)
                    m_DownloadCompleteHandler = value;
            }
        }
        void AttachDownloadCompleteEventHandler(WebBrowser webBrowser)
        {
            SHDocVw.WebBrowser activeX = GetActiveXInstance(webBrowser);

            // ComAwareEventInfo hooks events of the COM source interface on the ActiveX object,
            // which the WPF WebBrowser does not expose.
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(typeof(SHDocVw.DWebBrowserEvents2_Event), "DownloadComplete");
            eventInfo.AddEventHandler(activeX, m_DownloadCompleteHandler);
        }

        void DetachDownloadCompleteEventHandler(WebBrowser webBrowser)
        {
            SHDocVw.WebBrowser activeX = GetActiveXInstance(webBrowser);

            ComAwareEventInfo eventInfo = new ComAwareEventInfo(typeof(SHDocVw.DWebBrowserEvents2_Event), "DownloadComplete");
            eventInfo.RemoveEventHandler(activeX, m_DownloadCompleteHandler);
        }

        void AttachNavigateErrorHandler(WebBrowser webBrowser)
        {
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(typeof(SHDocVw.DWebBrowserEvents2_Event), "NavigateError");
            eventInfo.AddEventHandler(GetActiveXInstance(webBrowser), new SHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(NavigateErrorHandler));
        }

        void DetachNavigateErrorHandler(WebBrowser webBrowser)
        {
            ComAwareEventInfo eventInfo = new ComAwareEventInfo(typeof(SHDocVw.DWebBrowserEvents2_Event), "NavigateError");
            eventInfo.RemoveEventHandler(GetActiveXInstance(webBrowser), new SHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(NavigateErrorHandler));
        }
        #endregion
        /// <summary>
        /// Runs only once the document reports a loaded, interactive or complete ready state. It
        /// appends a script setting window.onerror to return true, which stops the page's script
        /// errors from being reported. If no HEAD element is found, nothing is inserted.
        /// </summary>
        private void SuppressScriptErrors(WebBrowser webBrowser)
        {
            if (webBrowser != null && webBrowser.Document != null)
            {
                IHTMLDocument2 htmlDoc = webBrowser.Document as IHTMLDocument2;
                string readyState = htmlDoc.readyState;
                if (!(readyState == "loaded"
                    ^ readyState == "interactive"
                    ^ readyState == "complete"))
                {
                    return;
                }
                else
                {
                    // Create a script element with the client-side script.
                    HTMLScriptElement scriptObject = htmlDoc.createElement("script") as HTMLScriptElement;
                    scriptObject.type = "text/javascript";
                    scriptObject.text = "window.onerror = function(msg,url,line){return true;}";

                    // Get the HEAD element.
                    IHTMLDOMNode head = null;

                    // Walks every element in document order and stops at the first HEAD node.
                    foreach (IHTMLDOMNode node in htmlDoc.all)
                    {
                        if (node.nodeName == "HEAD")
                        {
                            head = node;
                            break;
                        }
                    }
                    // Insert the new element as the last child of the HEAD.
                    if (head != null)
                    {
                        head.appendChild(scriptObject as IHTMLDOMNode);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the non-public ActiveXInstance property by reflection; the result is null if the
        /// object is not an SHDocVw.WebBrowser.
        /// </summary>
        SHDocVw.WebBrowser GetActiveXInstance(WebBrowser webBrowser)
        {
            return webBrowser.GetType().InvokeMember("ActiveXInstance",  BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty, null, webBrowser, new object[] { }) as SHDocVw.WebBrowser;
        }
        
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Pins the size to the initial size from the markup, so the window cannot be resized.
            this.MaxHeight = this.Height;
            this.MinHeight = this.Height;
            this.MaxWidth = this.Width;
            this.MinWidth = this.Width;
            _waitForTimeoutToken = DialogUtils.CloseWindowAfterTimeout(this, TimeSpan.FromMinutes(20));
        }


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_waitForTimeoutToken != null)
            {
                _waitForTimeoutToken.Cancel();
            }
            // The timeout token is cancelled even when the close is then refused; closing goes
            // ahead only after DialogResult has been set.
            e.Cancel = !this.DialogResult.HasValue;
        }

        private void OnDownloadComplete()
        {
            // Uses the named webBrowser field rather than the sender of the COM event.
            SuppressScriptErrors(webBrowser);
        }
    }

}

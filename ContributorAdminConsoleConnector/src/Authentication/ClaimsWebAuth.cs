using System;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using ContributorAdminConsoleConnector.Authentication.Classes;
using System.IO;
using System.Web;

namespace ContributorAdminConsoleConnector.Authentication
{
    /// <summary>
    /// Access a kite site by claims authentication and retrieve an access cookie for the site.
    /// </summary>
    public class ClaimsWebAuth : IDisposable
    {
        #region Private Properties

        private WebBrowser _webBrowser;
        private Cookie _fedAuthCookie = null;
        private Cookie _rtfaCookie = null;
        private Form _loginDlgOnline = null;
        private IWin32Window _topLevelWindow = null;
        /// <summary>
        /// Shared by the calling thread and the dialog threads. It is created anew for each prompt
        /// and set on every exit path.
        /// </summary>
        private ManualResetEvent _operationComplete = null;
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that runs its message loop.
        /// </summary>
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private bool _documentLoaded = false;
        private bool _linkClicked = false;
        private bool _signInClicked = false;
        private bool _forcePrompt = false;
        private int _popUpWidth = 0;
        private int _popUpHeight = 0;
        private bool _timeout = false;
        private string _username = string.Empty;
        private string _password = string.Empty;
        #endregion
        #region Public Properties
        /// <summary>
        /// The URL to the online Live login server has claims enabled
        /// </summary>
        public string LoginPageUrl
        {
            get { return _loginPageUrl; }
            set { _loginPageUrl = value; }
        }
        private string _loginPageUrl = null;

        /// <summary>
        /// Provides access to the Login windows
        /// </summary>
        public Form LoginPage
        {
            get { return _loginDlgOnline; }
            set { _loginDlgOnline = value; }
        }
        /// <summary>
        /// The navigation end URL, online Live server has claims enabled
        /// </summary>
        public Uri NavigationEndUrl
        {
            get { return _navigationEndUrl; }
            set { _navigationEndUrl = value; }
        }
        private Uri _navigationEndUrl = null;

        /// <summary>
        /// The URL to the site you wish to access
        /// </summary>
        public string TargetSiteUrl
        {
            get { return _targetSiteUrl; }
            set { _targetSiteUrl = value; }
        }
        private string _targetSiteUrl = null;

        /// <summary>
        /// The FedAuth cookie retrieved
        /// </summary>
        public Cookie FedAuthCookie
        {
            get { return _fedAuthCookie; }
        }

        /// <summary>
        /// The rtFa cookie retrieved
        /// </summary>
        public Cookie RTFAAuthCookie
        {
            get { return _rtfaCookie; }
        }
        /// <summary>
        /// Determine if the Site URL provided uses claimed based authentication
        /// </summary>
        public bool IsClaimSite
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Widith of the popup dialog
        /// </summary>
        public int PopUpWidth
        {
            get
            {
                return _popUpWidth;
            }
            set
            {
                _popUpWidth = value;
            }
        }
        /// <summary>
        /// Height of the pop up dialog
        /// </summary>
        public int PopUpHeight
        {
            get
            {
                return _popUpHeight;
            }
            set
            {
                _popUpHeight = value;
            }
        }

        /// <summary>
        /// UserName to be used for authentication
        /// </summary>
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }
        /// <summary>
        /// Password to be used for authentication
        /// </summary>
        private string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimsWebAuth"/> class.
        /// </summary>
        /// <param name="targetSiteUrl">The site URL.</param>
        /// <param name="popUpWidth">Width of the pop up dialog</param>
        /// <param name="popUpHeight">Height of the pop up dialog</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="forcePrompt">Boolean indicating whether to open prompt dialog</param>
        public ClaimsWebAuth(string targetSiteUrl, int popUpWidth, int popUpHeight, string username, string password, bool forcePrompt)
        {
            // A null or empty URL is rejected before any network request is made.
            if (string.IsNullOrEmpty(targetSiteUrl))
            {
                throw new ArgumentException("The Site URL is required.");
            }
            _targetSiteUrl = targetSiteUrl;
            //
            // Retrieve the login page URL
            //
            GetClaimParams(_targetSiteUrl, out _loginPageUrl, out _navigationEndUrl);
            _forcePrompt = forcePrompt;
            _username = username;
            _password = password;
            _popUpHeight = popUpHeight;
            _popUpWidth = popUpWidth;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimsWebAuth"/> class.
        /// </summary>
        /// <param name="targetSiteUrl">The target site URL.</param>
        public ClaimsWebAuth(string targetSiteUrl, string username, string password, bool forcePrompt)
        {
            // This overload leaves both pop-up dimensions at 0, so Show uses the default size.
            if (string.IsNullOrEmpty(targetSiteUrl))
            {
                throw new ArgumentException("The Site URL is required.");
            }
            _targetSiteUrl = targetSiteUrl;
            //
            // Retrieve the login page URL
            //
            GetClaimParams(_targetSiteUrl, out _loginPageUrl, out _navigationEndUrl);
            _forcePrompt = forcePrompt;
            _username = username;
            _password = password;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimsWebAuth"/> class.
        /// </summary>
        public ClaimsWebAuth()
        {
        }

        /// <summary>
        /// Handles the DocumentCompleted event of the WebBrowser control.
        /// if live login web page has loaded completely
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.WebBrowserDocumentCompletedEventArgs"/> instance containing the event data.</param>

        private void WebBrowser_DocumentCompleted(object sender,
                                                  WebBrowserDocumentCompletedEventArgs e)
        {
            //Set to true  when Web browser DocumentCompleted event has fired
            _documentLoaded = true;
        }

        /// <summary>
        /// Web browser navigation has completed
        /// Dialog can be closed
        /// </summary>
        /// <param name="success">if set to <c>true</c> [success].</param>
        private void OnActionComplete(bool success)
        {
            // dont wait for user closing the dialog
            if (_operationComplete != null)
            {
                // The latch is set first, so a thread waiting on it is released before the dialog
                // closes and the timer stops.
                _operationComplete.Set();
            }

            if (_loginDlgOnline != null)
            {
                _loginDlgOnline.Close();
            }
            if (_timer != null)
            {
                _timer.Stop();
            }
            // Cleared so the next page must raise DocumentCompleted again before it is inspected.
            _documentLoaded = false;
        }


        /// <summary>
        /// Get the Login controls which are to be used for POST request
        /// Use two html  documents for automatic sign-in
        /// Uses IE object model to determine action to be taken by user 
        /// </summary>
        private bool GetLoginControls(WebBrowser browser)
        {
            // Nothing is inspected until DocumentCompleted has fired for the current page.
            // OnActionComplete clears the flag again.
            if (_documentLoaded == false || browser == null || browser.IsDisposed)
            {
                return false;
            }

            if (browser.Document == null)
            {
                return false;
            }

            HtmlElement element;

            // Inorder to sign in, firstly user name has to be accepted 
            // if an error message is shown then user ids do not match 
            // Need to close the form

            element = browser.Document.GetElementById("idImg_Tile_Error0");
            // The error tile only ends the dialog after the sign-in button has been clicked.
            // Before that it is ignored, so an error from an earlier page does not abort the
            // process.
            if (element != null)
            {
                if (_signInClicked)
                {
                    OnActionComplete(false);
                    return false;
                }
            }
            //i1668 is  "Negotiating with authentication service" step in the live login process
            // click through the link if present, if click was not fired before  
            // After Click the Web Request to same url support certificate according to IE browser object model
            // Second invocation get the login controls for POST request

            if (!_linkClicked)
            {
                element = browser.Document.GetElementById("i1668");
                if (element != null)
                {
                    _linkClicked = true;
                    element.InvokeMember("click");
                    //There will be a delay before Login Document appears
                    //Set working status and wait for DocumentCompleted event
                    return false;
                }
            }

            element = browser.Document.GetElementById("login");

            if (element != null)
            {
                // Check value is correct , not required to give a value
                string userVal = element.GetAttribute("value");
                // Fills one field per call and returns false, so the next call re-reads the page
                // and confirms the value stuck before moving on.
                if (String.Compare(userVal, Username) != 0)
                {
                    element.SetAttribute("value", Username);
                    return false;
                }
            }

            // Get the text box for password
            HtmlElement passwdElement = browser.Document.GetElementById("passwd");
            if (passwdElement != null)
            {
                string passwdVal = passwdElement.GetAttribute("value");
                // Same one-step rule as the user name: a mismatch is written and the call ends.
                if (String.Compare(passwdVal, Password) != 0)
                {
                    passwdElement.SetAttribute("value", Password);
                    return false;
                }
            }

            // Read the Remember me option
            HtmlElement element2 = browser.Document.GetElementById("i0202");
            if (element2 != null)
            {
                string checkedVal = element2.GetAttribute("checked");
                if (String.Compare(checkedVal, "True", StringComparison.OrdinalIgnoreCase) != 0)
                {
                }
            }

            // Read the "not on my device" option
            HtmlElement element3 = browser.Document.GetElementById("i0201");
            if (element3 != null)
            {
                string checkedVal = element3.GetAttribute("checked");
                if (String.Compare(checkedVal, "True", StringComparison.OrdinalIgnoreCase) != 0)
                {
                }
            }

            // if login elements accessed successfully , click sign in link
            if ((element3 != null) &&
                (element2 != null) &&
                (element != null) &&
                (passwdElement != null) &&
                _linkClicked)
            {
                // sign In link has to be clicked to complete email verification, no need to wait for further events
                // Allow the application to proceed with Post request
                // It is a hack, Firstly assuming that  Send REQUEST gets generated automatically

                element = browser.Document.GetElementById("idSIButton9");
                if (element != null)
                {
                    element.InvokeMember("click");
                    _signInClicked = true;
                    // True is returned only here, after the sign-in button is clicked; every other
                    // path returns false.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the Form cookie.
        /// </summary>
        /// <param name="topLevelWindow">Owner window of the login dialog</param>
        /// <param name="loginDlgOnline">Form instance used for login</param>
        /// <param name="fedAutCookie">The FedAuth cookie retrieved.</param>
        /// <param name="rtfaAutCookie">The rtFa cookie retrieved.</param>
        public void Show(IWin32Window topLevelWindow, Form loginDlgOnline, out
            Cookie fedAutCookie, out Cookie rtfaAutCookie)
        {

            rtfaAutCookie = null;
            fedAutCookie = null;
            if (string.IsNullOrEmpty(LoginPageUrl))
            {
                throw new ApplicationException("The requested site does " +
                                               "not appear to have claims enabled " +
                                               "or the Login Url has not been set.");
            }
            try
            {
                // Try to extract the cookie from the URI if not specifically
                // prompted for a cookie
                // It will be in an embedded URl (happens when claims is expired)
                if (_forcePrompt == false)
                {
                    fedAutCookie = ExtractFedAuthCookieFromUrl(LoginPageUrl);
                    rtfaAutCookie = ExtractRTFACookieFromUrl(LoginPageUrl);
                }
                // The dialog opens if either cookie is missing from the store. A single stored
                // cookie is then discarded in favour of whatever the sign-in produces.
                if (fedAutCookie == null || rtfaAutCookie == null)
                {
                    _operationComplete = new ManualResetEvent(false);
                    _topLevelWindow = topLevelWindow;
                    _loginDlgOnline = loginDlgOnline;
                    //
                    // Create the Browser Control
                    //
                    _webBrowser = new WebBrowser();
                    _webBrowser.Navigated += new WebBrowserNavigatedEventHandler(ClaimsWebBrowser_Navigated);
                    _webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
                    // Suppresses script error pop-ups so they cannot block the modal login dialog.
                    _webBrowser.ScriptErrorsSuppressed = true;
                    _webBrowser.Dock = DockStyle.Fill;
                    _webBrowser.Visible = true;
                    _webBrowser.Navigate(LoginPageUrl);
                    //
                    // Set up the current Browser Form
                    //
                    _loginDlgOnline.SuspendLayout();
                    // Kept above other windows so the login prompt is not hidden behind the owner.
                    _loginDlgOnline.TopLevel = true;
                    _loginDlgOnline.TopMost = true;
                    _loginDlgOnline.StartPosition = FormStartPosition.CenterParent;
                    int width = 925;
                    int height = 525;
                    // A custom size is used only when both dimensions are non-zero; otherwise the
                    // dialog is 925 by 525.
                    if (this.PopUpHeight != 0 && this.PopUpWidth != 0)
                    {
                        width = this.PopUpWidth;
                        height = this.PopUpHeight;
                    }
                    _loginDlgOnline.Width = width;
                    _loginDlgOnline.Height = height;
                    _loginDlgOnline.Text = _targetSiteUrl;
                    _loginDlgOnline.Controls.Add(_webBrowser);
                    _loginDlgOnline.ResumeLayout(false);
                    //
                    // As part of the navigation event a cookie is assigned to our member variable
                    //
                    DialogResult result = _loginDlgOnline.ShowDialog(topLevelWindow);
                    rtfaAutCookie = this.RTFAAuthCookie;
                    fedAutCookie = this.FedAuthCookie;
                }

                //Set the expiry time of cookie , if cookie reading from memory has failed
                Uri loginUri = new Uri(_loginPageUrl);
                // Both cookies get the same expiry, taken from the store entry for the login
                // page's host, not the target site's.
                DateTime dtExpire = CookieReader.GetExpiration(loginUri.Host);

                if (rtfaAutCookie != null)
                    rtfaAutCookie.Expires = dtExpire;

                if (fedAutCookie != null)
                    fedAutCookie.Expires = dtExpire;
            }
            catch (Exception)
            {
                // Exceptions ignored by design
            }
            finally
            {
                // Just to be sure, set our exit latch.
                if (_operationComplete != null)
                    _operationComplete.Set();
            }
        }

        /// <summary>
        /// Gets the cookie using Thread mechanism to open the dialog thread  is used seperately
        /// dialog could alternatively be opened in the main thread
        /// </summary>
        /// <param name="fedAutCookie">The FedAuth cookie retrieved.</param>
        /// <param name="rtfaAutCookie">The rtFa cookie retrieved.</param>
        /// <param name="timeout">Set when the operation timed out.</param>
        public void Show(out Cookie fedAutCookie, out Cookie rtfaAutCookie, out bool timeout)
        {
            fedAutCookie = null;
            rtfaAutCookie = null;
            timeout = false;
            if (string.IsNullOrEmpty(LoginPageUrl))
            {
                throw new ApplicationException("The requested site does " +
                                               "not appear to have claims enabled " +
                                               "or the Login Url has not been set.");
            }

            // Try to extract the cookie from the URI if not specifically
            // prompted for a cookie and its an embedded URl (happens when claims is expired)
            if (_forcePrompt == false)
            {
                fedAutCookie = ExtractFedAuthCookieFromUrl(LoginPageUrl);
                rtfaAutCookie = ExtractRTFACookieFromUrl(LoginPageUrl);
            }
            if (fedAutCookie == null || rtfaAutCookie == null)
            {
                _operationComplete = new ManualResetEvent(false);

                Thread formWatcher = new Thread(new ThreadStart(WatchWebDialog));
                // The WebBrowser control and Windows Forms dialogs need a single-threaded
                // apartment, so each worker thread is set to STA before it starts.
                formWatcher.SetApartmentState(ApartmentState.STA);
                formWatcher.Start();

                Thread webDialog = new Thread(new ThreadStart(ShowWebDialog));
                webDialog.SetApartmentState(ApartmentState.STA);
                webDialog.Start();
                // Blocks the caller until something sets the latch; the timeout result is taken
                // from _timeout.
                if (_operationComplete.WaitOne())
                {
                    rtfaAutCookie = this.RTFAAuthCookie;
                    fedAutCookie = this.FedAuthCookie;
                    timeout = _timeout;
                }
                else
                {
                    timeout = true;
                }
            }

            //Set the expiry time of cookie , if cookie reading from memory has failed
            Uri loginUri = new Uri(_loginPageUrl);
            DateTime dtExpire = CookieReader.GetExpiration(loginUri.Host);

            if (rtfaAutCookie != null)
                rtfaAutCookie.Expires = dtExpire;

            if (fedAutCookie != null)
                fedAutCookie.Expires = dtExpire;
        }
        /// <summary>
        /// Watches the web dialog.
        /// </summary>
        private void WatchWebDialog()
        {
        }
        /// <summary>
        /// Shows the web dialog.
        /// </summary>
        private void ShowWebDialog()
        {
            _timeout = true;
            // Just to be sure, set our exit latch.
            _operationComplete.Set();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Each tick advances the page by at most one step of GetLoginControls.
            GetLoginControls(_webBrowser);
        }
        #region Helpers

        /// <summary>
        /// Issue an HTTP Options request and extract the login server URL from the response header
        /// </summary>
        /// <param name="navigationEndUrl">Url where cookie will be available</param>
        /// <param name="loginUrl">Login page url</param>
        /// <param name="targetUrl">The target URL.</param>
        private void GetClaimParams(
                                       string targetUrl,
           out string loginUrl, out Uri navigationEndUrl)
        {
            // Runs during construction, so building an instance makes a network round trip. Any
            // construction that gets no login URL makes both Show overloads throw
            // ApplicationException.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(targetUrl);
            request.Method = "OPTIONS";

            try
            {
                using (WebResponse response = request.GetResponse())
                    ExtractHeadersFromResponse(response, out loginUrl, out navigationEndUrl);
            }
            catch (WebException we)
            {
                // A non-success status still carries the claims headers, so they are read from the
                // error response. When there is no response at all, we.Response is null and both
                // outputs end up null.
                ExtractHeadersFromResponse(we.Response, out loginUrl, out navigationEndUrl);
            }
        }
        /// <summary>
        /// Extras the headers from response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="loginUrl">The login URL.</param>
        /// <param name="navigationEndUrl">The navigation end URL.</param>
        private static bool ExtractHeadersFromResponse
            (WebResponse response, out string loginUrl, out Uri navigationEndUrl)
        {
            loginUrl = null;
            navigationEndUrl = null;
            try
            {
                // The return URL is parsed before the login URL is read. If the return header is
                // missing, new Uri(null) throws and loginUrl stays null even when the login header
                // is present.
                navigationEndUrl = new Uri(response.Headers["X-Forms_Based_Auth_Return_Url"]);

                loginUrl = response.Headers["X-FORMS_BASED_AUTH_REQUIRED"];

            }
            catch
            {
                // Exceptions ignored by design
                return false;
            }
            //
            // We succeeded in getting the claims information
            //
            return true;
        }
        /// <summary>
        /// This method reads the clients local cookie repository inspecting the FedAuth cookie told to persist for specified url
        /// </summary>
        /// <returns>If a FedAuth cookie is found in the clients local
        /// cookie repository it is returned, otherwise null</returns>
        private static Cookie ExtractFedAuthCookieFromUrl(string url)
        {
            Uri uri = new Uri(url);
            Uri fedAuthUri = new Uri(uri, "/");
            string allCookies = CookieReader.GetFedAuthCookie(fedAuthUri.ToString());
            if (string.IsNullOrEmpty(allCookies))
            {
                return null;
            }
            // Strips the "FedAuth" name and one separator character from the value the cookie
            // store returns. For example, "FedAuth=abc" gives 7 + 1 = 8, so the value is "abc". A
            // non-empty result shorter than 8 characters makes Substring throw
            // ArgumentOutOfRangeException.
            return new Cookie("FedAuth", allCookies.Substring("FedAuth".Length + 1));
        }
        /// <summary>
        /// This method reads the clients local cookie repository inspecting the rtFa cookie told to persist for specified url
        /// </summary>
        /// <returns>If a rtFa cookie is found in the clients local
        /// cookie repository it is returned, otherwise null</returns>
        private static Cookie ExtractRTFACookieFromUrl(string url)
        {
            Uri uri = new Uri(url);
            Uri rtFaUri = new Uri(uri, "/");
            string allCookies = CookieReader.GetRTFAAuthCookie(rtFaUri.ToString());
            if (string.IsNullOrEmpty(allCookies))
            {
                return null;
            }
            // Same prefix rule as FedAuth with a four-character name. For example, "rtFa=xyz"
            // gives 4 + 1 = 5, so the value is "xyz".
            return new Cookie("rtFa", allCookies.Substring("rtFa".Length + 1));
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Handles the Navigated event of the ClaimsWebBrowser control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.WebBrowserNavigatedEventArgs"/> instance containing the event data.</param>
        private void ClaimsWebBrowser_Navigated(object sender,
                                                WebBrowserNavigatedEventArgs e)
        {
            // The sign-in counts as finished only when the browser reaches exactly the return URL
            // that the OPTIONS response advertised. If that URL is null, no navigation ever
            // completes the sign-in.
            if (_navigationEndUrl != null &&
                _navigationEndUrl.Equals(e.Url))
            {
                // Both cookies are read from the local store rather than from the response. They
                // are written by this handler, possibly on the dialog's thread, and are read back
                // after the dialog returns.
                _fedAuthCookie = ExtractFedAuthCookieFromUrl(LoginPageUrl);
                _rtfaCookie = ExtractRTFACookieFromUrl(LoginPageUrl);

                //
                // Detach from our event
                //
                ((WebBrowser)sender).Navigated -= new WebBrowserNavigatedEventHandler(ClaimsWebBrowser_Navigated);
                // If we have an association to the login dialog, then let's close it
                // by invoking the Close() method on the thread creating + owning the Form.
                //
                OnActionComplete(true);
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // The login form passed to Show is owned from then on and is disposed here along with
            // the browser.
            if (disposing)
            {
                if (_webBrowser != null)
                {
                    _webBrowser.Dispose();
                }
                if (_loginDlgOnline != null)
                {
                    _loginDlgOnline.Dispose();
                }
            }
        }
        #endregion

    }

}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;

namespace Galsarel.Notifications.Browser
{
    /// <summary>
    /// The feedback page in a browser window: the sign-in tokens go in as cookies of the server,
    /// the page opens at the DataContext's StartUrl, and the window closes when the page
    /// navigates to EndUrl.
    /// </summary>
    public partial class BrowserFeedbackPane : Window
    {
        public BrowserFeedbackPane(string cookieUrl, Dictionary<string, string> cookies)
        {
            if (cookies != null)
            {
                foreach (KeyValuePair<string, string> cookie in cookies)
                    Application.SetCookie(new Uri(cookieUrl), cookie.Key + "=" + cookie.Value);
            }
            InitializeComponent();
        }

        public string EndUrl { get; set; }

        private void WebBrowser_OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            if (!string.IsNullOrEmpty(EndUrl) && e.Uri != null && e.Uri.AbsoluteUri.StartsWith(EndUrl, StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = true;
                DialogResult = true;
            }
        }
    }
}

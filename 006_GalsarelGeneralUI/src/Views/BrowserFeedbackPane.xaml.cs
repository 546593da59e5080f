using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;
using Galsarel.General.UI.Classes;

namespace Galsarel.General.UI.Views
{
    /// <summary>
    /// Feedback page in a browser window: the sign-in tokens are set as cookies of the service
    /// URL, the page at the view model's StartUrl opens, and the window closes when the browser
    /// is sent to EndUrl.
    /// </summary>
    public partial class BrowserFeedbackPane : Window
    {
        public BrowserFeedbackPane(string serviceUrl, Dictionary<string, string> tokens)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(serviceUrl) && tokens != null)
            {
                foreach (KeyValuePair<string, string> token in tokens)
                {
                    Application.SetCookie(new Uri(serviceUrl), token.Key + "=" + token.Value);
                }
            }
        }

        public string EndUrl { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FeedbackNavigationViewModel vm = DataContext as FeedbackNavigationViewModel;
            if (vm != null && !string.IsNullOrEmpty(vm.StartUrl))
            {
                browser.Navigate(new Uri(vm.StartUrl));
            }
        }

        private void Browser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (!string.IsNullOrEmpty(EndUrl) && e.Uri != null && e.Uri.AbsoluteUri.StartsWith(EndUrl, StringComparison.OrdinalIgnoreCase))
            {
                e.Cancel = true;
                Close();
            }
        }
    }
}

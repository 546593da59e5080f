using System;
using System.Windows;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;

namespace Galsarel.Outlook.LoadingIndicator
{
    /// <summary>
    /// The indicator shown while a location's contents are being retrieved; it stays up until the
    /// location is loaded or another folder is chosen.
    /// </summary>
    public class LoadingWindowVM
    {
        private readonly int m_locationID;
        private Window m_window;

        /// <summary>
        /// The add-in asks the data file's loading window to hide (to the Outlook controller) as the
        /// items of its location arrive, and before a dialog that must not be covered.
        /// </summary>
        static LoadingWindowVM()
        {
            ViewMessenger.Register(ViewTarget.OutlookController, HideRequested, ViewMessage.BeforeAddNewItems, ViewMessage.RequestHideLoadingDialog);
        }

        public LoadingWindowVM(int locationID)
        {
            m_locationID = locationID;
        }

        private static void HideRequested(object sender, ViewMessageEventArgs e)
        {
            var shown = PSTManager.Instance.loadingWindowVM;
            if (shown != null && (e.Message == ViewMessage.RequestHideLoadingDialog || Equals(e.Data, shown.m_locationID)))
            {
                PSTManager.Instance.loadingWindowVM = null;
                shown.CloseWindow();
            }
        }

        public int getLocationID()
        {
            return m_locationID;
        }

        public void ShowWindow()
        {
            m_window = new Window
            {
                Content = Strings.Label_NotificationRetrievingInformationForSite,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                DataContext = this
            };
            m_window.Show();
        }

        /// <summary>Closes the window on its own thread.</summary>
        public void CloseWindow()
        {
            var window = m_window;
            m_window = null;
            window?.Dispatcher.BeginInvoke(new Action(() => window.Close()));
        }
    }
}

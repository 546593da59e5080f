using System.Windows;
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

        public LoadingWindowVM(int locationID)
        {
            m_locationID = locationID;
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

        public void CloseWindow()
        {
            m_window?.Close();
            m_window = null;
        }
    }
}

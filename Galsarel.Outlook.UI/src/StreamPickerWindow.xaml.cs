/*
 * Dialog code-behind that restores its saved window state on load and saves it on closing through
 * DialogUtils. OK ends the dialog with a true result. The add button does not act itself; it
 * broadcasts a help request to the Copilot target.
 */
using System.Windows;
using System.Windows.Controls;
using Galsarel.General.UI;
using Galsarel.General.UI.Controls;
using Galsarel.General.UI.Attributes;
using Galsarel.General;
using Galsarel.General.Messenger;

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// Interaction logic for StreamPickerWindow.xaml
    /// </summary>
    public partial class StreamPickerWindow : Window
    {
        #region constructor...
        public StreamPickerWindow()
        {
            InitializeComponent();
        }
        #endregion constructor...

        #region control event handlers...
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DialogUtils.LoadWindowState(this);
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DialogUtils.SaveWindowState(this);
        }

        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog also closes it, so no Close call
        /// is needed.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        private void btnADD_Click(object sender, RoutedEventArgs e)
        {
            ViewMessenger.Broadcast(ViewMessage.LaunchExternalHelp, ViewTarget.Copilot);
        }
        #endregion control event handlers...
    }
}

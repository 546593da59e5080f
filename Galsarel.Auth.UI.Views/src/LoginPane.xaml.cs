/*
 * Simple sign-in prompt that records whether to show an error, fixes its width once loaded and
 * starts a twenty-minute timeout. The sign-in button sets DialogResult true and closes the window.
 */
using Galsarel.General;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace Galsarel.Auth.UI.Views
{
    /// <summary>
    /// Interaction logic for LoginPane.xaml
    /// </summary>
    public partial class LoginPane : Window
    {
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x00080000;
        private CancellationTokenSource _waitForTimeoutToken;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// showError is stored before InitializeComponent, so it is already set when the markup is
        /// built.
        /// </summary>
        public LoginPane(bool showError = false)
        {
            this.ShowErrorMessage = showError;
            InitializeComponent();
        }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the width is pinned to its initial value; the height stays resizable.
            this.MaxWidth = this.Width;
            this.MinWidth = this.Width;
            _waitForTimeoutToken = DialogUtils.CloseWindowAfterTimeout(this, TimeSpan.FromMinutes(20));

        }

        public bool ShowErrorMessage { get; private set; }

        private void SignInButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_waitForTimeoutToken != null)
            {
                _waitForTimeoutToken.Cancel();
            }
            // Any close without a DialogResult, such as the title-bar close, is cancelled,
            // although the timeout token has already been cancelled by then.
            e.Cancel = !this.DialogResult.HasValue;
        }
    }



}

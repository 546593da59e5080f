using System;
using System.Threading;
using Galsarel.General;

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// Interaction logic for NamePromptWindow.xaml
    /// </summary>
    public partial class NamePromptWindow
    {
        /// <summary>
        /// Null until Loaded runs; cancelling it stops the pending two-hour auto-close.
        /// </summary>
        private CancellationTokenSource _waitForTimeoutToken;

        public NamePromptWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window state is restored before the auto-close timer is started.
        /// </summary>
        public void Window_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogUtils.LoadWindowState(this);

            //Change focus to the name text box
            NameTextBox.Focus();

            //Start the timer to close the window in case the window is left open
            _waitForTimeoutToken = DialogUtils.CloseWindowAfterTimeout(this, TimeSpan.FromHours(2));
        }

        public void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //In case the window is closed using the X
            if (_waitForTimeoutToken != null)
            {
                _waitForTimeoutToken.Cancel();
            }

            DialogUtils.SaveWindowState(this);
        }

        /// <summary>
        /// Closing still raises Window_Closing, so the timeout is cancelled and the window state is
        /// saved on every path.
        /// </summary>
        public void OnCancel(object sender, EventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public void OnOK(object sender, EventArgs e)
        {
            DialogResult = true;
            Close();
        }


    }
}

/*
 * A toast window that closes itself after a short delay, or when a close or cancel message reaches
 * it through ViewMessenger. The constructor registers the message handler, sizes the window to a
 * third of the height of the screen under the cursor, and arms a timer. Once the window is loaded,
 * it strips the system menu from the window style and starts the timer. Both the timer and the
 * message handler close the window through CloseWindow, which guards against running twice.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Galsarel.Outlook.UI;
using Galsarel.Outlook.Interfaces;
using System.Windows.Controls;
using System.Linq;

namespace Galsarel.Outlook.UI.Upload
{
    /// <summary>
    /// Interaction logic for ToastWindow.xaml
    /// </summary>
    public partial class ToastWindow : Window
    {
        #region globals...

        private DispatcherTimer _timer;

        // Window style index and the WS_SYSMENU style, used to remove the window menu from the window style
        private const int GWL_STYLE = -0x0010;

        private const int WS_SYSMENU = 0x80000;
        private bool _isClosed;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        #endregion globals...

        #region constructor...
        /// <summary>
        /// Constructor
        /// </summary>
        public ToastWindow()
        {
            ViewMessenger.Register(ViewTarget.ToastWindow, MessageHandler, ViewMessage.CancelWindow, ViewMessage.CloseWindow);
            // Uses the screen that holds the mouse cursor, so the height follows that monitor; for
            // example, a 1080-pixel-high screen gives a Height of 360.
            var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
            Height = (screen.Bounds.Height / 3.0);
            Width = 300;
            _timer = new DispatcherTimer();
            // With MetadataEditingRestricted on, the toast stays 1.5 seconds, otherwise 5 seconds;
            // the setting defaults to false.
            if (LocalSettings.Value<bool>("MetadataEditingRestricted", false))
            {
                _timer.Interval = TimeSpan.FromSeconds(1.5);
            }
            else
            {
                _timer.Interval = TimeSpan.FromSeconds(5);
            }
            _timer.Tick += TimerTick;
            // Each Loaded handler removes itself after running, so each acts only on the first
            // load.
            Loaded += MainWindow_Loaded;
            Loaded += StartCloseTimer;

            //Initialize Components
            InitializeComponent();
        }

        #endregion constructor...

        #region private methods
        private void CloseWindow()
        {
            // The _isClosed flag makes this run only once, even if a timer tick and a message both
            // arrive; stopping the timer and deregistering keep further ticks and messages away.
            if (!_isClosed)
            {
                _isClosed = true;
                _timer.Stop();
                _timer.Tick -= TimerTick;
                ViewMessenger.Deregister(ViewTarget.ToastWindow);
                // Runs Close on the HostAddIn dispatcher's thread, whatever thread called
                // CloseWindow.
                HostAddIn.Dispatcher.Invoke(() => Close());
            }
        }

        #endregion

        #region event handlers

        private void MessageHandler(object sender, ViewMessageEventArgs e)
        {
            //Get the message from the event args
            ViewMessage msg = e.Message;

            if (msg == ViewMessage.CancelWindow || msg == ViewMessage.CloseWindow)
            {
                CloseWindow();
            }
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Reads the current style and clears only the WS_SYSMENU bit, which removes the window
            // menu and close button; the handle exists by the time Loaded fires.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            Loaded -= MainWindow_Loaded;
        }

        private void StartCloseTimer(object sender, RoutedEventArgs e)
        {
            _timer.Start();
            Loaded -= StartCloseTimer;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            CloseWindow();
        }

        #endregion
    }
}

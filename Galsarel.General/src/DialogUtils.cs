/*
 * Closes a WPF window after a delay unless cancelled, and restores and saves a window's size
 * through LocalSettings. LoadWindowState records the window's current size in static fields before
 * applying any stored values. SaveWindowState falls back to those recorded sizes when the window
 * is larger than its screen, so Load should run before Save. Because the fields are static, the
 * most recent Load supplies the fallback for every window. Settings keys are the window's type
 * name, or its content's type name for a plain Window, plus "-width" or "-height".
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;
using Galsarel.General.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Controls;
using Galsarel.General.Configuration;
using System.Windows.Threading;

namespace Galsarel.General
{
    public class DialogUtils
    {
        /// <summary>
        /// Size captured by the most recent LoadWindowState call; shared across all windows.
        /// </summary>
        private static double defaultWindowWidth;
        private static double defaultWindowHeight;

        /// <summary>
        /// Returns the token source so the caller can cancel the pending close.
        /// </summary>
        public static CancellationTokenSource CloseWindowAfterTimeout(Window window, TimeSpan timeout)
        {
            var cts = new CancellationTokenSource();
            
            // Cancelling the token makes Task.Delay finish as cancelled, and ContinueWith still
            // runs; a cancelled delay leaves the window open, otherwise it closes if still loaded.
            Task.Delay((int)timeout.TotalMilliseconds, cts.Token).ContinueWith(task =>
            {
                if (task.IsCanceled)
                    return;
                window.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // Skips the close if the window has already been closed or unloaded in the
                    // meantime.
                    if (window.IsLoaded)
                    {
                        window.Hide();
                        window.Close();
                    }
                }));
            });
            return cts;
        }


        public static void LoadWindowState(Window wnd)
        {
            DialogUtils.defaultWindowWidth = wnd.Width;
            DialogUtils.defaultWindowHeight = wnd.Height;

            Screen monitiorScreen = Screen.FromHandle(new WindowInteropHelper(wnd).Handle);
            double width = 0;
            double height = 0;
            string wndName = string.Empty;

            // Plain Window instances all share the type name "Window", so the content's type tells
            // them apart.
            if (wnd.GetType().Name.Equals("Window"))
            {
                wndName = wnd.Content.GetType().Name;
            }
            else
            {
                wndName = wnd.GetType().Name;
            }

            if (LocalSettings.Instance.Exists(wndName + "-width"))
            {
                width = LocalSettings.Value<double>(wndName + "-width");
                // A stored width of 2500 on a 1920-wide screen is discarded, and the current width
                // is kept.
                if (width > monitiorScreen.Bounds.Width)
                    width = wnd.Width;
            }
            else
            {
                width = wnd.Width;
            }
            wnd.Width = width;

            if (LocalSettings.Instance.Exists(wndName + "-height"))
            {
                height = LocalSettings.Value<double>(wndName + "-height");
                if (height > monitiorScreen.Bounds.Height)
                    height = wnd.Height;
            }
            else
            {
                height = wnd.Height;
                
            }
            wnd.Height = height;
          
        }

        public static void SaveWindowState(Window wnd)
        {
            Screen monitiorScreen = Screen.FromHandle(new WindowInteropHelper(wnd).Handle);

            double width = 0;
            double height = 0;

            // If either dimension is too large, both are replaced by the sizes recorded at load.
            if ((wnd.Width > monitiorScreen.Bounds.Width) || (wnd.Height > monitiorScreen.Bounds.Height))
            {
                width = DialogUtils.defaultWindowWidth;
                height = DialogUtils.defaultWindowHeight;
            }
            else
            {
                width = wnd.Width;
                height = wnd.Height;
            }

            string wndName = string.Empty;
            if (wnd.GetType().Name.Equals("Window"))
            {
                wndName = wnd.Content.GetType().Name;
            }
            else
            {
                wndName = wnd.GetType().Name;
            }

            // The first save registers the key, with MinWidth as its minimum. The update below
            // then writes the value on every save.
            if (!LocalSettings.Instance.Exists(wndName + "-width"))
            {
                LocalSettings.Instance.AddSetting(wndName + "-width", "General", false, width, wnd.MinWidth,
                            string.Format("{0} window {1}", wndName, "width"), false);
            }

            if (!LocalSettings.Instance.Exists(wndName + "-height"))
            {
                LocalSettings.Instance.AddSetting(wndName + "-height", "General", false, height, wnd.MinHeight,
                            string.Format("{0} window {1}", wndName, "height"), false);
            }

            LocalSettings.Instance.UpdateSetting(wndName + "-width", width, false, false);
            LocalSettings.Instance.UpdateSetting(wndName + "-height", height, false, false);

        }

    }
}

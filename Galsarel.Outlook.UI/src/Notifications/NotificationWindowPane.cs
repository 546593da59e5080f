/*
 * Hosts a view in a WPF window created on demand, either modeless (Host().Show() when the pane
 * becomes visible) or as a modal dialog through ShowAsDialog. Host() builds the window once, and
 * its Closed handler frees the view, drops the window and marks the pane hidden. m_isDialog tells
 * SetHostVisible whether ShowDialog is running, so that hiding ends the dialog with a result
 * instead of closing the window.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Notifications
{
    /// <summary>
    /// A notification pane in a window of its own, shown as a dialog when Modal. The dialog closes
    /// when the pane hides, as it does when its last tile closes if HideWhenEmpty; tiles still open
    /// when the user closes the window count as cancelled.
    /// </summary>
    public class NotificationWindowPane : NotificationPaneBase, INotificationPane, INotificationWindowPane
    {
        /// <summary>
        /// Null whenever no window is open; the Closed handler resets it so the next Host() call
        /// builds a fresh window.
        /// </summary>
        Window m_window;
        /// <summary>
        /// True only while ShowDialog blocks inside ShowAsDialog.
        /// </summary>
        bool m_isDialog;

        public NotificationWindowPane(UIElement view)
        {
            ViewPane = view;
            ((FrameworkElement)view).DataContext = this;
        }

        public UIElement ViewPane { get; }

        public Orientation Orientation { get; set; }

        public bool Results { get; private set; }

        public bool? ShowAsDialog()
        {
            // Invoke runs synchronously on the view's thread and hands the dialog result back to
            // the caller.
            return ViewPane.Dispatcher.Invoke(() =>
            {
                m_isDialog = true;
                // m_isDialog is set first so that making the pane visible does not call Show,
                // since ShowDialog throws on a window already shown.
                Visible = true;
                bool? result = Host().ShowDialog();
                m_isDialog = false;
                // A copy of Tiles is iterated, so the loop does not enumerate the collection while
                // Close runs.
                foreach (var tile in Tiles.OfType<NotificationTileBase>().ToArray())
                    tile.Close(true);
                // Only a true DialogResult counts; false, or null from the user closing the
                // window, gives false.
                Results = result == true;
                return result;
            });
        }

        public override void AdjustPane()
        {
            if (m_window != null)
            {
                m_window.Title = Title;
                m_window.Height = Height;
                m_window.Width = Width;
            }
        }

        public override void Pulse()
        {
            m_window?.Activate();
        }

        protected override void SetHostVisible(bool visible)
        {
            if (visible && !m_isDialog)
                Host().Show();
            else if (!visible && m_window != null)
            {
                // Setting DialogResult closes the dialog and makes ShowDialog return true.
                if (m_isDialog)
                    m_window.DialogResult = true;
                else
                    m_window.Close();
            }
        }

        Window Host()
        {
            if (m_window == null)
            {
                m_window = new Window { Content = ViewPane, WindowStartupLocation = WindowStartupLocation.CenterScreen, ShowInTaskbar = false };
                m_window.Closed += (sender, e) =>
                {
                    // Clearing Content detaches the view so it can become the content of the next
                    // window, since a WPF element has only one logical parent.
                    m_window.Content = null;
                    m_window = null;
                    Visible = false;
                };
                // Copies Title, Height and Width now that m_window exists.
                AdjustPane();
            }
            return m_window;
        }
    }
}

using System;
using System.Windows.Threading;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Tools;

namespace Galsarel.Notifications
{
    /// <summary>
    /// Holds the add-in's notification panes (the docked sync pane and the modal dialog window)
    /// and shows tiles in them.
    /// </summary>
    public class NotificationManager
    {
        public static NotificationManager Instance { get; } = new NotificationManager();

        public INotificationPanes Notifications { get; } = new NotificationPanes();

        /// <summary>
        /// Outlook's task pane collection, handed on at start-up; the sync pane docks into it.
        /// </summary>
        public CustomTaskPaneCollection TaskPanes { get; set; }

        public void AddPane(INotificationPane pane)
        {
            Notifications.Add(pane);
        }

        public void ShowPane(PaneType type)
        {
            Notifications.Show(type);
        }

        public void HidePane(PaneType type)
        {
            Notifications.Hide(type);
        }

        /// <summary>
        /// Adds the tile to the pane of that type and shows the pane. A modal pane is shown as a
        /// dialog, and the call returns when the tile has closed; another returns at once, the tile
        /// still open (true). It returns !tile.IsCancelled: true when a button closed the tile as
        /// answered (OK, a question's confirming button, the preparing tile's Cancel, which gives
        /// the upload up), false when it closed as cancelled (a question's Cancel, its ShowFor
        /// running out, as the preparing tile's does once the prepare has ended, or its dialog
        /// window closing). False too when there is no pane of that type.
        /// </summary>
        public bool ShowPaneWithTile(PaneType type, INotificationTile tile)
        {
            INotificationPane pane = Notifications[type];
            if (pane == null)
                return false;
            pane.Add(tile);
            INotificationWindowPane window = pane as INotificationWindowPane;
            if (window == null || !pane.Modal)
                pane.Visible = true;
            else if (!pane.Visible)
                window.ShowAsDialog();
            else
                WaitUntilClosed(tile as NotificationTileBase);
            return !tile.IsCancelled;
        }

        /// <summary>
        /// A tile added to a dialog already open keeps the caller until it closes.
        /// </summary>
        static void WaitUntilClosed(NotificationTileBase tile)
        {
            if (tile == null || tile.IsClosed)
                return;
            var frame = new DispatcherFrame();
            tile.Closed += (sender, e) => frame.Continue = false;
            Dispatcher.PushFrame(frame);
        }
    }
}

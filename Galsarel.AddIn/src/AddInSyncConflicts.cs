using System;
using System.Windows.Threading;
using Galsarel.General.Commands;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.SyncConflicts;
using Galsarel.Notifications;
using Galsarel.Outlook.Interfaces;
using Galsarel.Notifications.Interfaces.Enums;
using Galsarel.Notifications.Interfaces;


namespace Galsarel.AddIn
{
    /// <summary>
    /// Keeps one "syncConflict" tile at the top of the Sync pane while conflicts exist, and raises
    /// or lowers the pane urgency along with it.
    /// </summary>
    public class AddInSyncConflicts
    {
        public delegate void ResolveConflictHandler(object sender, EventArgs e);

        public event ResolveConflictHandler OnResolveConflicts;
        public event EventHandler OnRenamedRedownloadMenuClickEvent;

        /// <summary>
        /// Takes the conflict tile messages and the request to show the conflicts, on the
        /// dispatcher of the constructing thread (Outlook's UI thread), as the tile is a WPF object.
        /// </summary>
        public AddInSyncConflicts()
        {
            ViewMessenger.Register(ViewTarget.SyncConflict, MessageReceived, Dispatcher.CurrentDispatcher, ViewMessage.SyncConflictTileAdded, ViewMessage.SyncConflictTileResolved, ViewMessage.ShowSyncConflict);
        }

        /// <summary>The redownload menu item of a renamed item was clicked: the conflict goes to be resolved.</summary>
        public void RedownloadMenuActionHandler(object sender, EventArgs e)
        {
            OnResolveConflicts?.Invoke(sender, e);
        }

        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.SyncConflictTileAdded:
                    SyncConflictTileAdded(e);
                    break;

                case ViewMessage.SyncConflictTileResolved:
                    SyncConflictTileResolved(e);
                    break;
                case ViewMessage.ShowSyncConflict:
                    // Show the sync conflict dialog.  Initially set show conflict to true.
                    HermesManager.Instance.ShowConflictDialog = true;
                    HermesManager.Instance.SyncConflictManager.resolveConflicts();
                    break;
            }
        }

        /// <summary>
        /// The tile stays while any conflict remains. Only when the count reaches zero and the tile
        /// is found is it removed and the pane urgency set back to Normal.
        /// </summary>
        private void SyncConflictTileResolved(ViewMessageEventArgs e)
        {
            // Remove the conflict tile.
            if (HermesManager.Instance.Conflicts.Count == 0)
            {
                INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                string sourceId = "syncConflict";
                if (sps.ContainsSourceID(sourceId))
                {
                    INotificationTile tile = sps[sourceId];
                    if (tile != null)
                    {
                        sps.Remove(tile);

                        // Notify the notification pane that there are no high urgency items.
                        ViewMessenger.Broadcast(ViewMessage.PaneHighUrgencyStatus, NoteUrgency.Normal);
                    }
                }
            }
        }

        public void SyncConflictTileAdded(ViewMessageEventArgs e)
        {
            if (e.Data is SyncConflictMessage)
            {
                SyncConflictMessage message = e.Data as SyncConflictMessage;

                INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                string sourceId = "syncConflict";
                // The count check keeps the tile from appearing with zero conflicts. An existing
                // tile is not changed, so its count text keeps the value from when it was added.
                if (sps != null && HermesManager.Instance.Conflicts.Count > 0 && !sps.ContainsSourceID(sourceId))
                {
                    // The button broadcasts ShowSyncConflict with no targets, and MessageReceived
                    // in this class handles that by opening the conflict dialog.
                    sps.AddToTop(new NoteSyncIssuesVM
                    {
                        Name = sourceId,
                        SourceID = sourceId,
                        Icon = ImageResources.Resource("Graphics/png/warn-32.png"),
                        Status = string.Format(Strings.Label_SyncIssues, HermesManager.Instance.Conflicts.Count),
                        ShowFor = 0,
                        Urgency = NoteUrgency.High,
                        Button1Command = new SimpleCommand((arg) => ViewMessenger.Broadcast(ViewMessage.ShowSyncConflict, (ViewTarget[])null))
                    });
                    // Notify the notification pane that there are high urgency items.
                    ViewMessenger.Broadcast(ViewMessage.PaneHighUrgencyStatus, NoteUrgency.High);
                }
            }
        }
    }
}

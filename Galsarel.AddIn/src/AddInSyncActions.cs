/*
 * Turns sync-status and data-migration messages into tiles in the Sync notification pane. A start
 * message adds a progress tile keyed by the stream ID. An update sets that tile's counts, adding
 * the tile first if it is missing. An end or cancel message removes the tile. A threshold error
 * adds its own tile under "ERROR" plus the stream ID, and migration uses one tile under the fixed
 * key "migration". The creating methods share one lock, so a tile is checked for and added as one
 * step.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Notifications;
using Galsarel.Outlook.Interfaces;
using Galsarel.Notifications.TileVM;
using Galsarel.Notifications.Interfaces;

namespace Galsarel.AddIn
{
    /// <summary>
    /// Only reacts to messenger traffic and owns no tiles itself; the pane from NotificationManager
    /// is looked up again on every call, so a missing pane just makes each method do nothing.
    /// </summary>
    public class AddInSyncActions
    {
        /// <summary>
        /// Guards the check-then-add sequence in each create method, so two callers cannot both see
        /// no tile for a source ID and add two. Monitor locks are re-entrant, so SyncTileCreate may
        /// also be reached from SyncTileUpdate without deadlock.
        /// </summary>
        private object m_tileLock = new object();

        public event EventHandler OnDownloadFile;
        public event EventHandler OnDownloadFolder;
        public event EventHandler OnUploadFile;
        public event EventHandler OnRedownloadFile;
        public event EventHandler OnRedownloadFolder;
        public event EventHandler OnRestoreFolder;
        public event EventHandler OnPSTDownloadAll;
        public event EventHandler OnPSTDownloadInbox;
        public event EventHandler OnUpdateStatusBubble;

        /// <summary>
        /// Takes the sync status and data migration messages handled below, on the dispatcher of
        /// the constructing thread (Outlook's UI thread), as the tiles are WPF objects.
        /// </summary>
        public AddInSyncActions()
        {
            ViewMessenger.Register(ViewTarget.SyncAction, MessageReceived, Dispatcher.CurrentDispatcher, ViewMessage.SyncStatusStart, ViewMessage.SyncStatusUpdate,
                ViewMessage.SyncStatusEnd, ViewMessage.SyncStatusCancelled, ViewMessage.SyncStatusError, ViewMessage.DataMigrationStart, ViewMessage.DataMigrationEnd);
        }

        /// <summary>
        /// Routes each registered message to its tile method. A message kind not listed here falls
        /// out of the switch with no effect.
        /// </summary>
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.SyncStatusStart :
                    string streamId = (e.Data as SyncStatusMessage).StreamID;
                    SyncTileCreate(e);
                    break;
                case ViewMessage.SyncStatusUpdate :  
                    SyncTileUpdate(e); 
                    break;
                // A finished stream and a cancelled stream are treated alike: the progress tile
                // simply disappears.
                case ViewMessage.SyncStatusEnd :
                case ViewMessage.SyncStatusCancelled :
                    SyncTileRemove(e);
                    break;
                // Only threshold errors produce a tile; TimedErrorTileCreate filters on the
                // message text.
                case ViewMessage.SyncStatusError :
                    TimedErrorTileCreate(e);
                    break;

                case ViewMessage.DataMigrationStart:
                    MigrationTileCreate(e);
                    break;
                case ViewMessage.DataMigrationEnd:
                    MigrationTileRemove(e);
                    break;
            }
        }

        /// <summary>
        /// Data that is not a SyncStatusMessage is ignored. A repeated start for the same stream is
        /// a no-op, because the stream ID is the tile's lookup key. The Name is built from the
        /// stream name, so stream "Sales" gives "status-Sales".
        /// </summary>
        public void SyncTileCreate(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                // Avoid threading issues.
                lock (m_tileLock)
                {
                    SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                    string streamName = syncStatusMessage.StreamName;
                    string name = "status-" + streamName;
                    string streamId = syncStatusMessage.StreamID;

                    // The stream ID is the unique Source ID.
                    string sourceId = streamId;

                    // Look for an existing tile.
                    INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                    string message = Strings.Label_NotificationRetrievingInformationForSite;
                    // The existence test happens inside the lock, so this check and the Add below
                    // cannot interleave with another create.
                    if (sps != null && !sps.ContainsSourceID(sourceId))
                    {
                        // The tile starts as an empty 0 to 100 bar. The first update replaces that
                        // range with real item counts. The cancel button is configured but
                        // collapsed.
                        sps.Add(new NoteStatus
                        {
                            Name = name,
                            SourceID = sourceId,
                            Icon = ImageResources.Resource("Graphics/png/sync-32.png"),
                            Title = string.Format("{0}", streamName),
                            Body = message,
                            ShowFor = 0,
                            Button1Visible = Visibility.Collapsed,
                            Button1Label = General.Resources.Strings.Common_Button_Cancel,
                            ProgressBarVisible = Visibility.Visible,
                            Minimum = 0,
                            Maximum = 100,
                            Value = 0
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Lets an update arrive before its start message and still show progress, by creating the
        /// tile on demand. Any exception in the lookup or the property sets is swallowed, which
        /// leaves the tile as it was.
        /// </summary>
        public void SyncTileUpdate(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                try
                {
                    SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                    string streamName = syncStatusMessage.StreamName;
                    string name = "status-" + streamName;
                    string streamId = syncStatusMessage.StreamID;

                    // The stream ID is the unique Source ID.
                    string sourceId = streamId;

                    INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                    if (sps != null)
                    {
                        // This quick check runs outside the lock. SyncTileCreate repeats it under
                        // the lock, so a racing start message still yields only one tile.
                        if (!sps.ContainsSourceID(sourceId))
                        {
                            SyncTileCreate(e);
                        }

                        // The pane indexer finds the tile by source ID. A tile that is not a
                        // NoteStatus is left untouched.
                        INotificationTile tile = sps[sourceId];
                        if (tile != null)
                        {
                            NoteStatus noteStatus = tile as NoteStatus;
                            if (noteStatus != null)
                            {
                                // The bar's range becomes the item counts. For ItemsSync 40 and
                                // ItemsTotal 200, the bar stands at 40 of 200, which is one fifth
                                // full. Sync_ProgressStatus is formatted with 40 and 200.
                                noteStatus.Minimum = 0;
                                noteStatus.Value = syncStatusMessage.ItemsSync;
                                noteStatus.Maximum = syncStatusMessage.ItemsTotal;
                                noteStatus.Body = General.Resources.Strings.Label_NotificationRetrievingInformationForSite;
                                noteStatus.ProgressText = string.Format(General.Resources.Strings.Sync_ProgressStatus, syncStatusMessage.ItemsSync, syncStatusMessage.ItemsTotal);
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Removes the stream's progress tile by stream ID without taking the lock. An end for a
        /// stream that has no tile does nothing.
        /// </summary>
        public void SyncTileRemove(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                string streamName = syncStatusMessage.StreamName;
                string name = "status-" + streamName;
                string streamId = syncStatusMessage.StreamID;

                // The stream ID is the unique Source ID.
                string sourceId = streamId;

                // Look for an existing tile
                INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                if (sps != null && sps.ContainsSourceID(sourceId))
                {
                    INotificationTile tile = sps[sourceId];
                    if (tile != null)
                    {
                        sps.Remove(tile);
                    }
                }
            }
        }

        /// <summary>
        /// Every migration shares the one key "migration", so at most one migration tile exists,
        /// however many start messages arrive. Beyond the type check the payload is not read.
        /// </summary>
        public void MigrationTileCreate(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                // Avoid threading issues.
                lock (m_tileLock)
                {
                    SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                    string name = "migration";
                    string sourceId = "migration";

                    // Look for an existing tile.
                    INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                    string message = Strings.Label_NotificationDataMigrationInProgress;
                    if (sps != null && !sps.ContainsSourceID(sourceId))
                    {
                        // There is no progress bar here: migration shows only a header and an
                        // in-progress message.
                        sps.Add(new NoteStatus
                        {
                            Name = name,
                            SourceID = sourceId,
                            Icon = ImageResources.Resource("Graphics/png/sync-32.png"),
                            Title = Strings.Label_NotificationDataMigrationHeader,
                            Body = message,
                            ShowFor = 0,
                            Button1Visible = Visibility.Collapsed,
                            Button1Label = General.Resources.Strings.Common_Button_Cancel,
                            ProgressBarVisible = Visibility.Collapsed,
                            Minimum = 0,
                            Maximum = 100,
                            Value = 0
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Any DataMigrationEnd carrying a SyncStatusMessage removes the single migration tile,
        /// whichever migration it refers to.
        /// </summary>
        public void MigrationTileRemove(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                string sourceId = "migration";

                // Look for an existing tile
                INotificationPane sps = NotificationManager.Instance.Notifications[PaneType.Sync];
                if (sps != null && sps.ContainsSourceID(sourceId))
                {
                    INotificationTile tile = sps[sourceId];
                    if (tile != null)
                    {
                        sps.Remove(tile);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a time around 6 seconds, at most 2 seconds either way. A fraction in [0, 2) is
        /// picked and then added or subtracted. So the result lies in (4, 6] when subtracted and
        /// [6, 8) when added. For example, NextDouble 0.25 gives a delta of 0.5, and with the minus
        /// sign the result is 5.5.
        /// </summary>
        public double GetRandomSecondsForSendingPartOfSync()
        {
            Random r = new Random();
            double midPoint = 6;
            double deltaToTestRange = 2; // This measures in seconds.
            double chosenDelta = r.NextDouble() * deltaToTestRange;
            double addOrSubtract = r.Next(0, 2) == 0 ? -1 : 1;
            double testTime = midPoint + (addOrSubtract * chosenDelta);
            return testTime;
        }

        /// <summary>
        /// Non-threshold error messages are ignored entirely, and so is any data that is not a
        /// SyncStatusMessage.
        /// </summary>
        public void TimedErrorTileCreate(ViewMessageEventArgs e)
        {
            if (e.Data is SyncStatusMessage)
            {
                // Avoid threading issues.
                lock (m_tileLock)
                {
                    SyncStatusMessage syncStatusMessage = e.Data as SyncStatusMessage;
                    if (syncStatusMessage.Text.StartsWith("Threshold error has been encountered."))
                    {
                        string streamName = syncStatusMessage.StreamName;
                        // The name uses its own prefix, so it differs from the progress tile's
                        // "status-" name for the same stream.
                        string name = "statusnaverror-" + streamName;
                        string streamId = syncStatusMessage.StreamID;

                        // The stream ID is the unique Source ID.
                        string sourceId = streamId;

                        // Look for an existing tile.
                        INotificationPane snaps = NotificationManager.Instance.Notifications[PaneType.Sync];
                        // The "ERROR" prefix keeps this tile's key apart from the progress tile's
                        // key. For stream ID "42" the keys are "42" and "ERROR42", so both tiles
                        // can sit in the pane together. A second threshold error adds nothing
                        // while the first tile is still present.
                        if (snaps != null && !snaps.ContainsSourceID("ERROR" + sourceId))
                        {
                            // This tile has ShowFor 5, where every other tile here uses 0. It has
                            // no progress bar and shows only the threshold-exceeded text.
                            snaps.Add(new NoteStatus
                            {
                                Name = name,
                                SourceID = "ERROR" + sourceId,
                                Icon = ImageResources.Resource("Graphics/png/sync-32.png"),
                                Title = string.Format("{0}", streamName),
                                Body = Strings.Message_ThresholdExceeded,
                                ShowFor = 5,
                                Button1Visible = Visibility.Collapsed,
                                Button1Label = General.Resources.Strings.Common_Button_Cancel,
                                ProgressBarVisible = Visibility.Collapsed,
                                Minimum = 0,
                                Maximum = 100,
                                Value = 0
                            });
                        }
                    }
                }
            }
        }
    }
}

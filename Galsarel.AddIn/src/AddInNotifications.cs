using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.Hermes;
using Galsarel.Notifications;
using Galsarel.Notifications.Interface;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications.UI;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MSG = Galsarel.General.Messenger.ViewMessenger;
namespace Galsarel.AddIn
{
    public class AddInNotifications
    {
        bool _isChosenToShowPane;

        bool _isChangedToAutoWhenSyncingUnderShowSyncPaneMode;

        /// <summary>
        /// Takes the sync and task pane messages handled below, one after another on the dispatcher
        /// of the constructing thread (Outlook's UI thread), where the pane is shown.
        /// </summary>
        public AddInNotifications()
        {
            MSG.Register(ViewTarget.AddInNotification, MessageReceived, Dispatcher.CurrentDispatcher, ViewMessage.HandleSyncStart, ViewMessage.HandleSyncEnd, ViewMessage.HandleSyncProgressEnd,
                ViewMessage.BringUpTaskPane, ViewMessage.BringUpTaskPaneShowRecovery, ViewMessage.CloseSyncingTaskPane, ViewMessage.ConflictsChanged);
        }

        /// <summary>
        /// Message handler for taskpane shows/hides.
        /// </summary>
        /// <param name="sender">The object raising this event.</param>
        /// <param name="e">Event arguments.</param>
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            // Message may be null here; the sync handlers return early on null, and the other
            // cases do not use it.
            SyncStatusMessage message = e.Data as SyncStatusMessage;//already null check
            switch (e.Message)
            {
                case ViewMessage.HandleSyncStart:
                    HandleSyncStart(message);
                    break;
                case ViewMessage.HandleSyncEnd:
                case ViewMessage.HandleSyncProgressEnd:
                    HandleSyncEnd(message);
                    break;
                case ViewMessage.BringUpTaskPane:
                case ViewMessage.BringUpTaskPaneShowRecovery:
                    TryAndOpenSyncPane();
                    break;
                case ViewMessage.CloseSyncingTaskPane:
                    TryAndCloseSyncPane();
                    break;
                case ViewMessage.ConflictsChanged:
                    // Opening then closing re-evaluates the pane against the new conflict count:
                    // it opens when conflicts appear and, after the delay, hides once none remain
                    // and no sync is in progress.
                    TryAndOpenSyncPane();
                    TryAndCloseSyncPane();
                    break;
            }
        }
        /// <summary>
        /// Shows dialog on alert tile being shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ShowAlertTile_Handler(object sender, AlertEventArgs e)
        {
            var tile = Notifications.Dialogs.ErrorMessageDialogWithoutTryAgainLater(e.PaneTitle, e.Body);
            NotificationManager.Instance.ShowPaneWithTile(PaneType.AlertDialog, tile);
        }
        public void SetupAlertDialog()
        {
            var alertDialogPane = new NotificationWindowPane(new NotificationPaneUI())
            {
                Name = "Dialog",
                Type = PaneType.AlertDialog,
                Orientation = Orientation.Vertical,
                SingleTile = true,
                HideWhenEmpty = true,
                Height = 200,
                Width = 500,
                Modal = true
            };
            NotificationManager.Instance.AddPane(alertDialogPane);
        }
        //SyncPane
        public void SetupSyncPanel()
        {
            var taskPane = new NotificationTaskPane(new NotificationPaneUI())
            {
                Name = "Syncing",
                Type = PaneType.Syncing,
                Title = AppStrings.Format("Title_SyncPane"),
                Docking = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight,
                Orientation = Orientation.Vertical,
                SingleTile = false,
                HideWhenEmpty = false,
                Width = 200,
            };

            NotificationManager.Instance.Notifications.Add(taskPane);
            taskPane.Closed += SyncPane_Closed;
            // Reading as bool with a default of false treats a missing setting as not yet run.
            var hasDoneFirstTimeRun = LocalSettings.Value<bool>("HasDoneFirstTimeRun", false);//note: hasDoneFirstTimeRun here using 'dynamic' can crash app if it's not bool cast

            // On a first run, or in either show mode, the pane is shown at startup; otherwise the
            // delayed close check runs.
            if (!hasDoneFirstTimeRun || IsCurrentSyncPaneMode(SyncPaneModeType.ShowSyncPane) || IsCurrentSyncPaneMode(SyncPaneModeType.ShowOnFolderSelect))
                NotificationManager.Instance.ShowPane(PaneType.Syncing);
            else
                TryAndCloseSyncPane();
        }
        private void HandleSyncEnd(SyncStatusMessage syncStatus)
        {
            if (syncStatus == null)
                return;
            var operationId = syncStatus.OperationID;
            // All operations sharing the ID are removed, not just the first, so duplicates cannot
            // keep the in-progress count above zero.
            var ops = HermesManager.Instance.SyncOperationsInProgress.FindAll((operation) => { return operation.getId() == operationId; });
            if (ops.Count > 0)
            {
                ops.ForEach((operation) =>
                {
                    HermesManager.Instance.SyncOperationsInProgress.Remove(operation);
                });
            }
            TryAndCloseSyncPane();
        }
        private void HandleSyncStart(SyncStatusMessage syncStatus)
        {
            if (syncStatus == null)
                return;
            var operationId = syncStatus.OperationID;
            var ops = HermesManager.Instance.SyncOperationsToTrack.FindAll((operation) => { return operation.getId() == operationId; });
            if (ops.Count > 0)
            {
                // Matching operations move from the tracked list to the in-progress list, so the
                // pane stays open until HandleSyncEnd removes every operation with this ID.
                HermesManager.Instance.SyncOperationsInProgress.AddRange(ops);
                ops.ForEach((operation) =>
                {
                    HermesManager.Instance.SyncOperationsToTrack.Remove(operation);
                });
            }
            TryAndOpenSyncPane();
        }

        private void TryAndOpenSyncPane()
        {
            // We may need to internally override the user's preference for pane display
            // as we shouldn't allow them to not see the sync results
            if (!IsAutoShowSyncPaneMode() && IsCurrentSyncPaneMode(SyncPaneModeType.ShowSyncPane))
            {
                // Marks that the stored ShowSyncPane preference is being treated as auto so the
                // later close can hide the pane; this only happens when auto-show is off, so the
                // block below does not open anything in that case.
                _isChangedToAutoWhenSyncingUnderShowSyncPaneMode = true;
            }

            if (IsAutoShowSyncPaneMode())
            {
                if (HermesManager.Instance.SyncOperationsInProgress.Count > 0 ||
                    // Under auto show mode, when there are conflicts to handle, we should open up the sync pane,
                    // until all conflicts are resolved later.
                    HermesManager.Instance.Conflicts.Count > 0)
                {
                    if (IsCurrentSyncPaneMode(SyncPaneModeType.ShowOnFolderSelect))
                    {
                        _isChosenToShowPane = true;
                    }

                    NotificationManager.Instance.ShowPane(PaneType.Syncing);
                    // Opening under auto-show persists ShowSyncPane; TryAndCloseSyncPane puts
                    // ShowOnFolderSelect back once syncs and conflicts are cleared.
                    LocalSettings.Instance.UpdateSetting("SyncPaneMode", SyncPaneModeType.ShowSyncPane.ToString());
                }
            }
        }

        private void TryAndCloseSyncPane()
        {
            // The close decision runs on a worker thread after a one-second delay, so a sync start
            // arriving in that second keeps the pane open; the flags below are read and cleared
            // off the calling thread.
            Task.Run(() =>
            {
                // let things settle out incase more sync progress events happen, we don't want the taskPane flickering
                Thread.Sleep(1000);

                var canCloseSyncPane = IsAutoShowSyncPaneMode()
                    && HermesManager.Instance.SyncOperationsInProgress != null
                    && HermesManager.Instance.SyncOperationsInProgress.Count == 0
                    // When there are conflicts to handle, we should open up the sync pane,
                    // until all conflicts are resolved later.
                    && HermesManager.Instance.Conflicts.Count == 0;

                // The pane is hidden only when this class itself forced it open, either from
                // ShowOnFolderSelect or from ShowSyncPane; a pane the user opened under
                // ShowSyncPane with no sync in flight stays open.
                if ((_isChosenToShowPane && canCloseSyncPane) || (_isChangedToAutoWhenSyncingUnderShowSyncPaneMode && canCloseSyncPane))
                {
                    NotificationManager.Instance.HidePane(PaneType.Syncing);
                    // Closing always restores ShowOnFolderSelect, even when the flag came from
                    // ShowSyncPane mode, so a forced open does not keep the pane up across later
                    // sessions.
                    LocalSettings.Instance.UpdateSetting("SyncPaneMode", SyncPaneModeType.ShowOnFolderSelect.ToString());
                    _isChosenToShowPane = false;
                    _isChangedToAutoWhenSyncingUnderShowSyncPaneMode = false;
                }
            });
        }

        private bool IsCurrentSyncPaneMode(SyncPaneModeType mode)
        {
            // A missing SyncPaneMode setting counts as ShowSyncPane.
            return LocalSettings.Value("SyncPaneMode", SyncPaneModeType.ShowSyncPane.ToString())
                                .Equals(mode.ToString());
        }

        private bool IsAutoShowSyncPaneMode()
        {
            return LocalSettings.Value<bool>("AutoShowSyncPane");
        }

        /// <summary>
        /// Handles the sync taskpane being closed.
        /// Updates the user's sync pane preference when the user closes the pane.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SyncPane_Closed(object sender, EventArgs e)
        {
            var pane = NotificationManager.Instance.Notifications[PaneType.Syncing] as INotificationTaskPane;
            if (pane != null)
            {
                // Only a close made by the user outside shutdown changes the preference; closes
                // made by the add-in itself or during shutdown leave it as is.
                if (!MSG.IsShuttingDown && !pane.WasClosedInternally)
                    LocalSettings.Instance.UpdateSetting("SyncPaneMode", SyncPaneModeType.ShowOnFolderSelect.ToString());
            }
        }
    }
}

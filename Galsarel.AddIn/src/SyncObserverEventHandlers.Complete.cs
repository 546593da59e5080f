using System;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.Hermes;
using ZenvoLin;

namespace Galsarel.AddIn
{
    public partial class SyncObserverEventHandlers
    {
        /// <summary>
        /// An account's sync finished: its status and operation are cleared as on cancel, and the
        /// end of the sync is broadcast for an account in the content tree (SyncDone, which the sync
        /// tiles and pane take as the end).
        /// </summary>
        void SyncObserver_SyncAccountCompleteNotification(object sender, ZenvoLin.ISyncAccountCompleteNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountCompleteNotification");
            IAccount account = e.getAccount();
            IOperation op = e.getOperation();
            int operationId = op != null ? op.getId() : 0;
            try
            {
                int accountId = account.getId();
                string accountName = account.getDisplayName().std_str();
                string provider = account.getProvider().getDisplayName().std_str().ToLowerInvariant();
                if (HermesManager.Instance.IsSyncOperationAnAccountOrBackgroundSync(operationId) || provider == "galsarel content server" || provider == "sharepointadministrator")
                {
                    HermesManager.Instance.ChangeAccountSyncStatusInSyncStatusList(accountId, false);
                }
                if (provider == "galsarel content server" || provider == "sharepointadministrator")
                {
                    accountName = "Galsarel Server";
                }
                HermesManager.Instance.RemoveFromActiveSyncOperations(operationId);
                IContentItem contentItem = ContentManager.Instance.Contains(accountId) ? ContentManager.Instance[accountId] : null;
                // As the start and progress, the end is told only for an account in the content tree: its receivers read the stream.
                if (contentItem != null)
                {
                    ViewMessenger.Broadcast(ViewMessage.SyncDone, new SyncStatusMessage() { Stream = contentItem, StreamName = accountName, StreamID = accountId.ToString(), ItemsSync = 100, ItemsTotal = 100, OperationID = operationId, Text = "" });
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex, "SyncObserver_SyncAccountCompleteNotification");
            }
        }
    }
}

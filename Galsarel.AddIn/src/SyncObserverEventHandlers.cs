/*
 * Relays sync engine notifications from HermesManager's SyncObserver to the add-in; Connect
 * attaches the handlers and Disconnect detaches the same ones, so the two calls are meant to be
 * paired. The start, progress and cancel handlers read the account and look up its content item in
 * ContentManager by account id. They then broadcast a SyncStatusMessage through ViewMessenger.
 * Accounts whose provider display name is "galsarel content server" or "sharepointadministrator"
 * are shown as "Galsarel Server". Start and cancel also set or clear the account's entry in
 * HermesManager's sync status list, and cancel removes the operation from the active sync
 * operations.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

using Galsarel.Diagnostics.Client;
using Galsarel.Direct.Hermes;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.UI.Classes;
using Galsarel.General.UI.Views;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.ConcreteFieldVisitors;
using Galsarel.Notifications;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Upload;
using ZenvoLin;
using ZenvoLin.Client;
using Galsarel.Hermes.Interfaces;

namespace Galsarel.AddIn
{
    public partial class SyncObserverEventHandlers : ObserverEventHandlers
    {

        #region Events




        #endregion
        #region Methods

		#region Connect/Disconnect
		/// <summary>
		/// Calling Connect twice without an intervening Disconnect subscribes every handler twice,
		/// so each notification would then be handled twice.
		/// </summary>
		public override void Connect()
		{
            //Sync notifications
            HermesManager.Instance.SyncObserver.SyncAccountCancelledNotification += new EventHandler<ISyncAccountCancelledNotification>(SyncObserver_SyncAccountCancelledNotification);
            HermesManager.Instance.SyncObserver.SyncAccountCompleteNotification += new EventHandler<ISyncAccountCompleteNotification>(SyncObserver_SyncAccountCompleteNotification);
            HermesManager.Instance.SyncObserver.SyncAccountProgressChangeNotification += new EventHandler<ISyncAccountProgressChangeNotification>(SyncObserver_SyncAccountProgressChangeNotification);
            HermesManager.Instance.SyncObserver.SyncAccountStartNotification += new EventHandler<ISyncAccountStartedNotification>(SyncObserver_SyncAccountStartNotification);
            HermesManager.Instance.SyncObserver.SyncAccountStateNotification += new EventHandler<ISyncAccountStateNotification>(SyncObserver_SyncAccountStateNotification);
            HermesManager.Instance.SyncObserver.SyncCleanCompleteNotification += new EventHandler<ISyncCleanCompleteNotification>(SyncObserver_SyncCleanCompleteNotification);
            HermesManager.Instance.SyncObserver.SyncCleanErrorNotification += new EventHandler<ISyncCleanErrorNotification>(SyncObserver_SyncCleanErrorNotification);
            HermesManager.Instance.SyncObserver.SyncItemErrorNotification += new EventHandler<ISyncItemErrorNotification>(SyncObserver_SyncItemErrorNotification);
            HermesManager.Instance.SyncObserver.SyncUploadErrorNotification += new EventHandler<ISyncUploadErrorNotification>(SyncObserver_SyncUploadErrorNotification);
            HermesManager.Instance.SyncObserver.SyncAccountErrorNotification += new EventHandler<ISyncAccountErrorNotification>(SyncObserver_SyncAccountErrorNotification);
  
        }
        /// <summary>
        /// Each -= builds a new delegate, but delegate removal matches on target and method, so
        /// these calls detach the subscriptions made in Connect.
        /// </summary>
        public override void Disconnect()
		{
            //Sync notifications
            HermesManager.Instance.SyncObserver.SyncAccountCancelledNotification -= new EventHandler<ISyncAccountCancelledNotification>(SyncObserver_SyncAccountCancelledNotification);
            HermesManager.Instance.SyncObserver.SyncAccountCompleteNotification -= new EventHandler<ISyncAccountCompleteNotification>(SyncObserver_SyncAccountCompleteNotification);
            HermesManager.Instance.SyncObserver.SyncAccountProgressChangeNotification -= new EventHandler<ISyncAccountProgressChangeNotification>(SyncObserver_SyncAccountProgressChangeNotification);
            HermesManager.Instance.SyncObserver.SyncAccountStartNotification -= new EventHandler<ISyncAccountStartedNotification>(SyncObserver_SyncAccountStartNotification);
            HermesManager.Instance.SyncObserver.SyncAccountStateNotification -= new EventHandler<ISyncAccountStateNotification>(SyncObserver_SyncAccountStateNotification);
            HermesManager.Instance.SyncObserver.SyncCleanCompleteNotification -= new EventHandler<ISyncCleanCompleteNotification>(SyncObserver_SyncCleanCompleteNotification);
            HermesManager.Instance.SyncObserver.SyncCleanErrorNotification -= new EventHandler<ISyncCleanErrorNotification>(SyncObserver_SyncCleanErrorNotification);
            HermesManager.Instance.SyncObserver.SyncItemErrorNotification -= new EventHandler<ISyncItemErrorNotification>(SyncObserver_SyncItemErrorNotification);
            HermesManager.Instance.SyncObserver.SyncUploadErrorNotification -= new EventHandler<ISyncUploadErrorNotification>(SyncObserver_SyncUploadErrorNotification);
            HermesManager.Instance.SyncObserver.SyncAccountErrorNotification -= new EventHandler<ISyncAccountErrorNotification>(SyncObserver_SyncAccountErrorNotification);
		}
		#endregion

		#region Events

		void SyncObserver_SyncAccountStartNotification(object sender, ZenvoLin.ISyncAccountStartedNotification e)
		{
			IAccount account = e.getAccount();
			IOperation op = e.getOperation();
			// operationId stays 0 when the notification carries no operation, and that 0 is still
			// passed to IsSyncOperationAnAccountOrBackgroundSync and placed in the broadcast
			// message.
			int operationId = 0;
			if (op != null)
				operationId = op.getId();

			string accountName = account.getDisplayName().std_str();
			// ToLowerInvariant makes the match case-insensitive, so a provider named "Galsarel
			// Content Server" matches the first string.
			if ((account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server") || (account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator"))
			{
                // These server accounts are marked as syncing whatever kind of operation this is,
                // unlike other accounts, which are handled by the check below.
                HermesManager.Instance.ChangeAccountSyncStatusInSyncStatusList(account.getId(), true);
				
				accountName = "Galsarel Server";
                // Task.Run starts the policy update on the thread pool without awaiting it, so
                // this handler returns at once and an exception from the update stays on that
                // task.
                Task.Run(()=>AddIn.UpdateCECPolicySettings(HermesManager.Instance.CcsAuthenticationTokens));
			}
            LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountStartNotification {0} - OperationID {1}", accountName, operationId);
			int accountId = account.getId();
            // For other accounts, the status is set only when the operation is an account or
            // background sync.
            if (HermesManager.Instance.IsSyncOperationAnAccountOrBackgroundSync(operationId))
            {
                HermesManager.Instance.ChangeAccountSyncStatusInSyncStatusList(accountId, true);
            }

			IContentItem contentItem = null;
			if (ContentManager.Instance.Contains(accountId))
			{
				contentItem = ContentManager.Instance[accountId];
			}
			// No message is broadcast for an account without a content item; the start message
			// reports 0 of 100 items before any counts arrive from progress notifications.
			if (contentItem != null)
			{
				ViewMessenger.Broadcast(ViewMessage.SyncStarted, new SyncStatusMessage() { Stream = contentItem, StreamName = accountName, StreamID = accountId.ToString(), ItemsSync = 0, ItemsTotal = 100, OperationID = operationId, Text = "" });
			}
		}
		void SyncObserver_SyncAccountProgressChangeNotification(object sender, ZenvoLin.ISyncAccountProgressChangeNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountProgressChangeNotification");
			IAccount account = e.getAccount();
			// The counts are copied into the message unchanged, for example 25 of 200, and no
			// percentage is computed here; OperationID is left at its default.
			uint syncedItems = e.getSyncedItems();
			uint total = e.getTotalItems();
			// Failures in the account calls or the broadcast are caught and logged, so a failing
			// call does not propagate back to the observer.
			try
			{
				int accountId = account.getId();
				string accountName = account.getDisplayName().std_str();
				if ((account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server") || (account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator"))
				{
					accountName = "Galsarel Server";
				}
				IContentItem contentItem = null;
				if (ContentManager.Instance.Contains(accountId))
				{
					contentItem = ContentManager.Instance[accountId];
				}
				if (contentItem != null)
				{
					ViewMessenger.Broadcast(ViewMessage.SyncProgress, new SyncStatusMessage() { Stream = contentItem, StreamName = accountName, StreamID = accountId.ToString(), ItemsSync = syncedItems, ItemsTotal = total, Text = "" });
				}
			}
			catch (Exception ex)
			{
				LoggingManager.Instance.Error(ex, "SyncObserver_SyncAccountProgressChangeNotification");
			}
		}
		void SyncObserver_SyncAccountCancelledNotification(object sender, ZenvoLin.ISyncAccountCancelledNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountCancelledNotification");
			IAccount account = e.getAccount();
			IOperation op = e.getOperation();
			int operationId = 0;
			if (op != null)
				operationId = op.getId();
			try
			{
				int accountId = account.getId();

                /***Forward Notification- Shared Team Space Conflict Resolution***/
                if (HermesManager.Instance.IsSyncOperationAnAccountOrBackgroundSync(operationId))
                {
                    // Clears the syncing flag that the start handler set for account or background
                    // sync operations.
                    HermesManager.Instance.ChangeAccountSyncStatusInSyncStatusList(accountId, false);
                }
				// The operation is removed from the active operations whatever its type, including
				// when operationId is 0.
				HermesManager.Instance.RemoveFromActiveSyncOperations(operationId);
				string accountName = account.getDisplayName().std_str();
				// CCS and SPA
				if ((account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server") || (account.getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator"))
				{
					accountName = "Galsarel Server";
                    // Server accounts are cleared regardless of operation type, which matches how
                    // the start handler sets them.
                    HermesManager.Instance.ChangeAccountSyncStatusInSyncStatusList(accountId, false);
                    
				}
				IContentItem contentItem = null;
				if (ContentManager.Instance.Contains(accountId))
				{
					contentItem = ContentManager.Instance[accountId];
				}
				// Cancellation is broadcast even when no content item exists, in which case Stream
				// is null; ItemsSync and ItemsTotal are both reported as 100.
				ViewMessenger.Broadcast(ViewMessage.SyncCancelled, new SyncStatusMessage() { Stream = contentItem, StreamName = accountName, StreamID = accountId.ToString(), ItemsSync = 100, ItemsTotal = 100, OperationID = operationId, Text = "" });
			}
			catch (Exception ex)
			{
				LoggingManager.Instance.Error(ex, "SyncObserver_SyncAccountCancelledNotification");
			}
		}

		/// <summary>
		/// The item, upload, account, clean and state handlers only log the notification name and
		/// never read the payload.
		/// </summary>
		void SyncObserver_SyncItemErrorNotification(object sender, ZenvoLin.ISyncItemErrorNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncItemErrorNotification");
		}
		void SyncObserver_SyncUploadErrorNotification(object sender, ZenvoLin.ISyncUploadErrorNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncUploadErrorNotification");
		}
		void SyncObserver_SyncAccountErrorNotification(object sender, ZenvoLin.ISyncAccountErrorNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountErrorNotification");
		}

		void SyncObserver_SyncCleanErrorNotification(object sender, ZenvoLin.ISyncCleanErrorNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncCleanErrorNotification");
		}
		void SyncObserver_SyncCleanCompleteNotification(object sender, ZenvoLin.ISyncCleanCompleteNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncCleanCompleteNotification");
		}
		void SyncObserver_SyncAccountStateNotification(object sender, ZenvoLin.ISyncAccountStateNotification e)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_DETAILED, "SyncObserver_SyncAccountStateNotification");
		}

		#endregion

        #endregion
	}
}

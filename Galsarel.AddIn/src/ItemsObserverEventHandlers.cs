/*
 * Mirrors the sync engine's item notifications, received through
 * HermesManager.Instance.ItemsObserver, into the ContentManager tree of content items that back
 * Outlook folders and documents. Connect must run before any handler can fire, and Disconnect
 * detaches the same handlers. Many handlers read the event data on the raising thread and then
 * hand the work to SyncEngineManager.QueueTaskForSequentialProcessing, so adds, updates and
 * removals apply one after another; each queued task first checks IsShuttingDown. Child lists
 * travel from the GetChildren and GetChildrenByPage events through GetChildrenHandler into
 * AddNewItemsToContentManager. That method can request further pages, whose operation ids are kept
 * on HermesManager's current-get list, and data for an id no longer on that list is dropped.
 * Rename, naming-conflict and sync-conflict challenges are each answered by resolving or
 * cancelling them.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.Direct.Hermes;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Configuration;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using Galsarel.Outlook;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.PST;
using Galsarel.Outlook.Upload;
using ZenvoLin.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PSync = ZenvoLin;

namespace Galsarel.AddIn
{
    /// <summary>
    /// Event Handlers for any IItemsObserver based notifications.
    /// </summary>
    public class ItemsObserverEventHandlers : ObserverEventHandlers
        {
        #region Member Variables

        /// <summary>
        /// Holds the cap on child documents read lazily by
        /// IsDocumentCountBelowMaxDocumentsToDisplayOnNavigate. The value -1 means the setting has
        /// not been read yet. After a read that throws it becomes 0, and any value of 0 or less
        /// means no limit. Because only -1 triggers a read, a setting that itself holds -1 is read
        /// again on every call.
        /// </summary>
        private int _maxDocumentsToDisplayOnNavigate = -1;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemsObserverEventHandlers()
            {
            }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Subscribe event handlers.
        /// </summary>
        public override void Connect()
            {
            // Each += adds one more subscription, so every Connect needs exactly one matching
            // Disconnect. Calling Connect twice would make each event run its handler twice. Each
            // handler is registered against the event of the same family, for example
            // GetChildrenNotification to ItemsObserver_GetChildrenNotification, so adding a
            // handler here means adding the same pair to Disconnect.
            HermesManager.Instance.ItemsObserver.AddErrorNotification += ItemsObserver_AddErrorNotification;
            HermesManager.Instance.ItemsObserver.AddNotification += ItemsObserver_AddNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenCancelNotification += ItemsObserver_GetChildrenCancelNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenErrorNotification += ItemsObserver_GetChildrenErrorNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenNotification += ItemsObserver_GetChildrenNotification;
            HermesManager.Instance.ItemsObserver.GetItemsNotification += ItemsObserver_GetItemsNotification;
            HermesManager.Instance.ItemsObserver.GetParentErrorNotification += ItemsObserver_GetParentErrorNotification;
            HermesManager.Instance.ItemsObserver.GetParentNotification += ItemsObserver_GetParentNotification;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataChallenge += ItemsObserver_ItemsMetaDataChallenge;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataErrorNotification += ItemsObserver_ItemsMetaDataErrorNotification;
            HermesManager.Instance.ItemsObserver.MetaDataNotification += ItemsObserver_MetaDataNotification;
            HermesManager.Instance.ItemsObserver.NamingConflictChallenge += ItemsObserver_NamingConflictChallengeNotification;
            HermesManager.Instance.ItemsObserver.OpenCancelNotification += ItemsObserver_OpenCancelNotification;
            HermesManager.Instance.ItemsObserver.OpenErrorNotification += ItemsObserver_OpenErrorNotification;
            HermesManager.Instance.ItemsObserver.OpenNotification += ItemsObserver_OpenNotification;
            HermesManager.Instance.ItemsObserver.RemoveNotification += ItemsObserver_RemoveNotification;
            HermesManager.Instance.ItemsObserver.RenameChallenge += ItemsObserver_RenameChallenge;
            HermesManager.Instance.ItemsObserver.RenameErrorNotification += ItemsObserver_RenameErrorNotification;
            HermesManager.Instance.ItemsObserver.SyncConflictsChallenge += ItemsObserver_SyncConflictsChallenge;
            HermesManager.Instance.ItemsObserver.SyncErrorNotification += ItemsObserver_SyncErrorNotification;
            HermesManager.Instance.ItemsObserver.UpdateNotification += ItemsObserver_UpdateNotification;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataCancelNotification += ItemsObserver_ItemsMetaDataCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataCancelNotification += ItemsObserver_ItemsPrepareMetaDataCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataErrorNotification += ItemsObserver_ItemsPrepareMetaDataErrorNotification;
            HermesManager.Instance.ItemsObserver.PrepareAddItemsToCancelNotification += ItemsObserver_PrepareAddItemsToCancelNotification;
            HermesManager.Instance.ItemsObserver.PrepareAddItemsToErrorNotification += ItemsObserver_PrepareAddItemsToErrorNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenCancelNotification += ItemsObserver_PrepareOpenCancelNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenErrorNotification += ItemsObserver_PrepareOpenErrorNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataCompleteNotification += ItemsObserver_ItemsPrepareMetaDataCompleteNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenCompleteNotification += ItemsObserver_PrepareOpenCompleteNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenByPageNotification += ItemsObserver_GetChildrenByPageNotification;
            HermesManager.Instance.ItemsObserver.GetItemFromStringNotification += ItemsObserver_GetItemFromStringNotification;
            HermesManager.Instance.ItemsObserver.GetItemFromStringErrorNotification += ItemsObserver_GetItemFromStringErrorNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsCancelNotification += ItemsObserver_ItemsPrepareViewsCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsCompleteNotification += ItemsObserver_ItemsPrepareViewsCompleteNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsErrorNotification += ItemsObserver_ItemsPrepareViewsErrorNotification;
            HermesManager.Instance.ItemsObserver.ViewsNotification += ItemsObserver_ViewsNotification;
            }


        /// <summary>
        /// Unsubscribe event handlers.
        /// </summary>
        public override void Disconnect()
            {
            // Detaches exactly the method groups attached in Connect. Removing a handler that is
            // not attached is a no-op for C# events. Tasks that handlers have already queued or
            // started still run after this, so each of them relies on its own IsShuttingDown check
            // rather than on being disconnected.
            HermesManager.Instance.ItemsObserver.AddErrorNotification -= ItemsObserver_AddErrorNotification;
            HermesManager.Instance.ItemsObserver.AddNotification -= ItemsObserver_AddNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenCancelNotification -= ItemsObserver_GetChildrenCancelNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenErrorNotification -= ItemsObserver_GetChildrenErrorNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenNotification -= ItemsObserver_GetChildrenNotification;
            HermesManager.Instance.ItemsObserver.GetItemsNotification -= ItemsObserver_GetItemsNotification;
            HermesManager.Instance.ItemsObserver.GetParentErrorNotification -= ItemsObserver_GetParentErrorNotification;
            HermesManager.Instance.ItemsObserver.GetParentNotification -= ItemsObserver_GetParentNotification;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataChallenge -= ItemsObserver_ItemsMetaDataChallenge;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataErrorNotification -= ItemsObserver_ItemsMetaDataErrorNotification;
            HermesManager.Instance.ItemsObserver.MetaDataNotification -= ItemsObserver_MetaDataNotification;
            HermesManager.Instance.ItemsObserver.NamingConflictChallenge -= ItemsObserver_NamingConflictChallengeNotification;
            HermesManager.Instance.ItemsObserver.OpenCancelNotification -= ItemsObserver_OpenCancelNotification;
            HermesManager.Instance.ItemsObserver.OpenErrorNotification -= ItemsObserver_OpenErrorNotification;
            HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
            HermesManager.Instance.ItemsObserver.RemoveNotification -= ItemsObserver_RemoveNotification;
            HermesManager.Instance.ItemsObserver.RenameChallenge -= ItemsObserver_RenameChallenge;
            HermesManager.Instance.ItemsObserver.RenameErrorNotification -= ItemsObserver_RenameErrorNotification;
            HermesManager.Instance.ItemsObserver.SyncConflictsChallenge -= ItemsObserver_SyncConflictsChallenge;
            HermesManager.Instance.ItemsObserver.SyncErrorNotification -= ItemsObserver_SyncErrorNotification;
            HermesManager.Instance.ItemsObserver.UpdateNotification -= ItemsObserver_UpdateNotification;
            HermesManager.Instance.ItemsObserver.ItemsMetaDataCancelNotification -= ItemsObserver_ItemsMetaDataCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataCancelNotification -= ItemsObserver_ItemsPrepareMetaDataCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataErrorNotification -= ItemsObserver_ItemsPrepareMetaDataErrorNotification;
            HermesManager.Instance.ItemsObserver.PrepareAddItemsToCancelNotification -= ItemsObserver_PrepareAddItemsToCancelNotification;
            HermesManager.Instance.ItemsObserver.PrepareAddItemsToErrorNotification -= ItemsObserver_PrepareAddItemsToErrorNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenCancelNotification -= ItemsObserver_PrepareOpenCancelNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenErrorNotification -= ItemsObserver_PrepareOpenErrorNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareMetaDataCompleteNotification -= ItemsObserver_ItemsPrepareMetaDataCompleteNotification;
            HermesManager.Instance.ItemsObserver.PrepareOpenCompleteNotification -= ItemsObserver_PrepareOpenCompleteNotification;
            HermesManager.Instance.ItemsObserver.GetChildrenByPageNotification -= ItemsObserver_GetChildrenByPageNotification;
            HermesManager.Instance.ItemsObserver.GetItemFromStringNotification -= ItemsObserver_GetItemFromStringNotification;
            HermesManager.Instance.ItemsObserver.GetItemFromStringErrorNotification -= ItemsObserver_GetItemFromStringErrorNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsCancelNotification -= ItemsObserver_ItemsPrepareViewsCancelNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsCompleteNotification -= ItemsObserver_ItemsPrepareViewsCompleteNotification;
            HermesManager.Instance.ItemsObserver.ItemsPrepareViewsErrorNotification -= ItemsObserver_ItemsPrepareViewsErrorNotification;
			HermesManager.Instance.ItemsObserver.ViewsNotification -= ItemsObserver_ViewsNotification;
			}

		#endregion Overrides

		#region Event Handlers

		private void ItemsObserver_RenameErrorNotification(object sender, PSync.IItemRenameErrorNotification e)
            {
			// Only logs the event. No content item or pending state changes when a rename fails.
			LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_RenameErrorNotification");
		}

        private void ItemsObserver_RenameChallenge(object sender, PSync.IItemRenameChallengeMessage e)
            {
            // Answers a rename challenge with a name that was stored earlier in HermesManager.
            // When no name is available, the challenge is cancelled instead.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_RenameChallenge");
            PSync.IItemRenameChallenge challenge = e.getChallenge();

            // Reads a pending document name through PopNewDocumentName. A null or empty result
            // means no rename was requested, and the code falls through to cancelling.
            String newName = HermesManager.Instance.PopNewDocumentName();
            if (!String.IsNullOrEmpty(newName))
                {
                // The new name is set on the challenge before resolve, so the engine resolves with
                // that name.
                challenge.setNewName(new PSync.SyncString(newName));
                challenge.resolve();
                // Returning here keeps a resolved challenge from also being cancelled by the final
                // call.
                return;
                }
            e.getChallenge().cancel();
            }

        private void ItemsObserver_OpenErrorNotification(object sender, PSync.IItemOpenErrorNotification e)
            {
            // Only logs. A failed open does not touch the attachment that
            // ItemsObserver_OpenNotification would have set.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_OpenErrorNotification");
            }

        private void ItemsObserver_OpenCancelNotification(object sender, PSync.IItemOpenCancelNotification e)
            {
            // Only logs a cancelled open. The IsSendingAttachments flag is not changed here.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_OpenCancelNotification");
            }

        private void ItemsObserver_GetParentNotification(object sender, PSync.IItemsGetParentNotification e)
            {
            // Only logs. The parent result is not copied into the content manager.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetParentNotification");
            }

        private void ItemsObserver_GetParentErrorNotification(object sender, PSync.IItemsGetParentErrorNotification e)
            {
            // Only logs a failed parent lookup.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetParentErrorNotification");
            }

        private void ItemsObserver_GetChildrenErrorNotification(object sender, PSync.IItemsGetChildrenErrorNotification e)
            {
            // Handles a failed child listing. It hides the loading window for this parent when
            // that window is shown, reports a threshold error as a gesture and an error log,
            // broadcasts the error for a known parent, and always takes the operation off the
            // current-get list unless it returns early for another provider.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetChildrenErrorNotification");

            PSync.IItemStream stream = e.getStream();
            PSync.IItem parent_item = e.getItem();
            int parentID = parent_item.getId();
            PSync.IAccount account = parent_item.getAccount();
            string providerName = account.getProvider().getDisplayName().std_str();

            // Runs before the provider check, so the loading window for this location is dismissed
            // whatever the provider.
            this.WarnDialogsAddingNewItems(parentID);

            //If this is not Sharepoint, there is no display to be done
            if (providerName.ToLowerInvariant() != "sharepoint")
                return;

            string errorMessage = e.getErrorMessage().std_str();
            // Only messages that start with this exact, case-sensitive prefix count as a threshold
            // error. Those get a SearchFolderLimit gesture and an error log that names the parent
            // folder; all errors still reach the broadcast that follows.
            if (errorMessage.StartsWith("Threshold error has been encountered."))
                {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SearchFolderLimit, -1));

                // The localized threshold message is followed by the parent's display name in
                // quotes, so the log shows which folder hit the limit.
                string text = Strings.Message_ThresholdExceeded + string.Format(" Location = \"{0}\"", parent_item.getDisplayName().std_str());

                LoggingManager.Instance.Error(text);
                }

            PSync.IOperation operation = e.getOperation();
            // opId stays 0 when the event carries no operation, and 0 is then what gets broadcast
            // and removed from the current-get list.
            Int32 opId = 0;
            if (operation != null) // should exist from SyncEngine instance
                opId = operation.getId();
            Int32 accountID = account.getId();
            string accountName = account.getDisplayName().std_str();
            IContentItem accItem = null;
            // The parent's store id doubles as the content manager key. A parent that was never
            // added produces no broadcast, but its operation id is still removed.
            if (ContentManager.Instance.Contains(parentID))
                accItem = ContentManager.Instance[parentID];
            if (accItem != null)
                Galsarel.General.Messenger.ViewMessenger.Broadcast(Galsarel.General.Messenger.ViewMessage.GetChildrenErrorNotification, new Galsarel.General.Interfaces.SyncStatusMessage { Stream = accItem, StreamName = accountName, StreamID = accountID.ToString(), ItemsSync = 0, ItemsTotal = 100, OperationID = opId, Text = errorMessage });

            // Clears the failed operation so later page results for it count as stale in
            // GetChildrenHandler and AddNewItemsToContentManager.
            HermesManager.Instance.RemoveOperationIdFromCurrentGetList(opId);
            }

        private void ItemsObserver_GetChildrenCancelNotification(object sender, PSync.IItemsGetChildrenCancelNotification e)
            {
            // A cancelled child listing only removes its operation id from the current-get list,
            // or 0 when the event has no operation. No content items change.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetChildrenCancelNotification");
            Int32 opId = 0;
            PSync.IOperation operation = e.getOperation();
            if (operation != null) // may not exist from OS no longer caring whether it returns
                opId = operation.getId();
            HermesManager.Instance.RemoveOperationIdFromCurrentGetList(opId);
            }

        private void ItemsObserver_GetItemsNotification(object sender, PSync.IItemsGetItemsNotification e)
            {
            // Adds the top-level items the engine returns. Folder-like items become a content item
            // with a SyncEngineItem and a PSTFolder, and may trigger a child get. Items that
            // cannot have children become document content items. Items already in the content
            // manager are skipped.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetItemsNotification");

            PSync.IItemStream stream = e.getStream();
            // AccountsFolder is a fixed key used as the parent of top-level items. The queued task does
            // nothing unless a content item exists under it.
            var parentID = (int)SpecialItemId.AccountsFolder;
            // The item list is read now, on the raising thread. The queued task uses this captured
            // list, not the event object.
            var items = e.getItems();
            // Runs after earlier queued adds, updates and removals. Nothing happens if the
            // AccountsFolder content item is missing or the add-in is shutting down.
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                if (HermesManager.Instance.IsShuttingDown)
                    return;

                IContentItem acctItem = ContentManager.Instance[parentID];
                if (acctItem != null)
                    {
                    try
                        {
                        // A single try wraps the whole loop, so an exception on one item stops the
                        // remaining items of this batch and is logged by the catch.
                        foreach (var item in items)
                        {
                            var itemDisplayName = String.Empty;
                            bool isFolder = false;
                            // An item that never supports adding items to it is shown under its
                            // account's display name, and that account's entry in the sync status
                            // list is renamed to match. Every other item keeps its own name and
                            // counts as an uploadable folder, which sets EverCanUploadTo.
                            if (!HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(item))
                            {
                                PSync.IAccount account = item.getAccount();
                                Int32 accountID = account.getId();
                                itemDisplayName = CheckName(account.getDisplayName().std_str());
                                HermesManager.Instance.ChangeAccountNameInSyncStatusList(accountID, itemDisplayName);
                            }
                            else
                            {
                                itemDisplayName = CheckName(item.getDisplayName().std_str());
                                isFolder = true;
                            }
                            var childID = item.getId();
                            // Only new ids are added. An existing content item with the same store
                            // id is left as it is; it is neither renamed nor shown.
                            if (!ContentManager.Instance.Contains(childID))
                                {
                                var supportsCanHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(item);
                                // first tells whether the item can have children and second holds
                                // the query used to list them. When first is true but second is
                                // null, no content item is created for this item at all.
                                if (supportsCanHaveChildren.first)
                                    {
                                    if (supportsCanHaveChildren.second != null)
                                        {
                                        LoggingManager.Instance.Debug(DebugTags.Internals, ">>>IO_GetItems Folder ({0:00000}:{1:00000}) {2}", parentID, childID, itemDisplayName);

                                        string folderPrefix = string.Empty;
                                        // The prefix depends on where the parent sits. A parent
                                        // with an empty ParentID gives the site prefix, an item
                                        // that is a subsite gives the subsite prefix, and anything
                                        // else gets the folder prefix. Each one is picked through
                                        // AppStrings.SelectByWindowsVersion.
                                        if (acctItem.ParentID == Guid.Empty)
                                            folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Site);
                                        else if (this.IsSubsite(item))
                                            folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Subsite);
                                        else
                                            folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder);

                                        // The folder is placed under the AccountsFolder content
                                        // item. It is hidden when its display name appears on the
                                        // folder blacklist checked by IsFolderBlocked.
                                        var contentItem = new Galsarel.General.Content.ContentItem
                                            {
                                            Name = itemDisplayName,
                                            ParentID = acctItem.ID,
                                            IsInvisible = this.IsFolderBlocked(itemDisplayName)
                                            };
                                        // StoreItemID and StoreParentID link this content item
                                        // back to the engine's item ids, the parent being
                                        // AccountsFolder. Later lookups such as
                                        // ContentManager.Instance[childID] depend on StoreItemID.
                                        var oneSyncStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                                            {
                                            Name = itemDisplayName,
                                            EverCanUploadTo = isFolder,
                                            StoreItemID = childID,
                                            StoreParentID = parentID
                                            };
                                        var baseImageID = oneSyncStorageItem.BaseImageID;
                                        contentItem.Add(oneSyncStorageItem);
                                        // A subsite's page always shows the SiteHomePage setting.
                                        // Any other folder shows its own web page URL, and only
                                        // when the UseWebView setting is true; that setting
                                        // defaults to false.
                                        if (this.IsSubsite(item))
                                            {
                                            // Add a separate page for this subsite
                                            contentItem.Add(new Galsarel.Outlook.Content.PSTFolder
                                                {
                                                Name = itemDisplayName,
                                                Prefix = folderPrefix,
                                                // Set Home page to URL of Root Site View
                                                HomePage = Galsarel.General.Configuration.LocalSettings.Value<string>("SiteHomePage"),
                                                ShowHomePage = true,
                                                AlwaysShowHomePage = true
                                                });
                                            }
                                        else
                                            {
                                            contentItem.Add(new Galsarel.Outlook.Content.PSTFolder
                                                {
                                                Name = itemDisplayName,
                                                Prefix = folderPrefix,
                                                HomePage = HermesManager.Instance.GetFolderWebPageUrl(item),
                                                ShowHomePage = LocalSettings.Value<Boolean>("UseWebView", false),
                                                AlwaysShowHomePage = false
                                                });
                                            }
                                        // When the parent has no ParentID, the new folder is a
                                        // root. It gets a RootAttribute that points to its
                                        // account's content item, and its id is added to that
                                        // account's AssociatedRoots. Nothing is linked when the
                                        // account has no content item.
                                        if (acctItem.ParentID == System.Guid.Empty)
                                            {
                                            // Root item, set account assoc.
                                            int accountID = item.getAccount().getId();
                                            if (ContentManager.Instance.Contains(accountID))
                                                {
                                                IContentItem accCItem = ContentManager.Instance[accountID];
                                                if (accCItem != null)
                                                    {
                                                    contentItem.Attributes.Add(new Galsarel.General.Content.Attributes.RootAttribute
                                                        {
                                                        Account = accCItem.ID
                                                        });
                                                    (accCItem.Attributes[AttributeTypes.Account] as Galsarel.General.Content.Attributes.AccountAttribute).AssociatedRoots.Add(contentItem.ID);
                                                    }
                                                }
                                            }
                                        // The content item must be added before the navigation and
                                        // page get that follow, so that the child results they
                                        // bring back can find this parent.
                                        ContentManager.Instance.Add(contentItem);

                                        // Only folders on the path to an existing or pending
                                        // stream location are navigated automatically. Any other
                                        // folder waits until the user opens it.
                                        bool isInStreamLocationPath = HermesDirect.Instance.IsItemInThePathOfAnExistingOrPendingStreamLocation(childID);
                                        if (isInStreamLocationPath)
                                            HermesManager.Instance.MarkNodeNavigated(childID);
                                        if (isInStreamLocationPath)
                                            {
                                            // The view is chosen in this order: the application
                                            // default view loaded by id, then through GetViews the
                                            // default view, then the first non-default view, and
                                            // finally DefaultChildQuery when there is no view at
                                            // all. Every get is added to the current-get list as
                                            // persistent.
                                            int applicationDefaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(item);
                                            var view = HermesManager.Instance.LoadViewById(applicationDefaultViewId);
                                            if (view != null)
                                                {
                                                LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined (retrieved by id) as part of a recursive folder get from database.");
                                                HermesManager.Instance.MarkNodeNavigated(childID);
                                                var items_operation = stream.getChildItemsByPage(supportsCanHaveChildren.second, view);
                                                HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), true);
                                                }
                                            else
                                                {
                                                // The continuation runs only after GetViews
                                                // completes, outside the sequential queue. If that
                                                // task faults, reading tsk.Result throws inside the
                                                // continuation and no page get is issued.
                                                item.GetViews(HermesManager.Instance.BehaviorConsultant, HermesManager.Instance.ItemsObserver).ContinueWith((tsk) => {
                                                    PSync.IView candidateView = tsk.Result?.Item1;
                                                    IEnumerable<PSync.IView> nonDefaultAsyncViews = tsk.Result?.Item2;
                                                    if (candidateView == null && nonDefaultAsyncViews != null && nonDefaultAsyncViews.Count() > 0)
                                                        candidateView = nonDefaultAsyncViews.First();
                                                    if (candidateView != null)
                                                        {
                                                        // An application default view id of 0 means none is
                                                        // set. Otherwise a view returned by the service with
                                                        // that id replaces the candidate. For example, with
                                                        // id 12 and service views 5 and 12, view 12 is used
                                                        // even when the service names 5 as its default.
                                                        if (applicationDefaultViewId != 0)
                                                            {
                                                            // We need to match the default view id because it exists outside (not returned by) the 'views' call
                                                            var appDefaultViewReturnedByService = tsk.Result?.Item2.FirstOrDefault(vw => vw.getId() == applicationDefaultViewId);
                                                            if (appDefaultViewReturnedByService != null)
                                                                candidateView = appDefaultViewReturnedByService;
                                                            }
                                                        LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined as part of a recursive folder get from database.");
                                                        HermesManager.Instance.MarkNodeNavigated(childID);
                                                        var items_operation = stream.getChildItemsByPage(supportsCanHaveChildren.second, candidateView);
                                                        HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), true);
                                                        }
                                                    else
                                                        {
                                                        LoggingManager.Instance.Info("GetChildItemsByPage called WITHOUT a view defined as part of a recursive folder get from database.");
                                                        HermesManager.Instance.MarkNodeNavigated(childID);
                                                        var items_operation = stream.getChildItemsByPage(supportsCanHaveChildren.second, HermesManager.Instance.DefaultChildQuery);
                                                        HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), true);
                                                        }
                                                    });
                                                }
                                            }
                                        }
                                    }
                                else
                                    {
                                    // Document branch, taken when the item cannot have children.
                                    // If the parent is a special root folder, the document takes
                                    // the name of its account's content item rather than its own
                                    // display name.
                                    int accountID = item.getAccount().getId();
                                    IContentItem accCItem = null;
                                    if (ContentManager.Instance.Contains(accountID))
                                        {
                                        accCItem = ContentManager.Instance[accountID];
                                        if (IsRoot(acctItem.ID))
                                            itemDisplayName = accCItem.Name;
                                        }

                                    var contentItem = new Galsarel.General.Content.ContentItem
                                        {
                                        Name = itemDisplayName,
                                        ParentID = acctItem.ID,
                                        IsInvisible = false
                                        };
                                    var oneSyncStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                                        {
                                        Name = itemDisplayName,
                                        EverCanUploadTo = false,
                                        StoreItemID = childID,
                                        StoreParentID = parentID
                                        };
                                    // The document gets a SyncEngineItem that cannot be uploaded
                                    // to, plus a PSTDocument. Its ParentID and StoreParentID are
                                    // the same AccountsFolder pair the folder branch uses.
                                    var baseImageID = oneSyncStorageItem.BaseImageID;
                                    contentItem.Add(oneSyncStorageItem);
                                    contentItem.Add(new Galsarel.Outlook.Content.PSTDocument { Name = itemDisplayName });
                                    // Set the metadata
                                    contentItem.GeneralProperties.Tags.Add(GetTagCollectionOfFileProperties(item, parentID));
                                    // When the property tags include a file name, its Data becomes
                                    // the item's Document string. Without that tag Document is
                                    // left unset.
                                    if (contentItem.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
                                        contentItem.Document = (String)contentItem.GeneralProperties[GeneralProperties.TagFileName].Data;

                                    ContentManager.Instance.Add(contentItem);
                                    }
                                }
                            }
                        }
                    catch (Exception ex)
                        {
                        // Logs the exception that ended the batch. Items added before it stay in
                        // the content manager.
                        LoggingManager.Instance.Error(ex, "ItemsObserver_GetItemsNotification");
                        }

                    LoggingManager.Instance.Debug(DebugTags.Internals, "Ending ItemsObserver_GetItemsNotification");
                    }
                });
            }

        /// <summary>
        /// A subsite is an item that never supports <code>everCanAddItemsTo</code>.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsSubsite(PSync.IItem item)
            {
            // Returns the opposite of everSupportsCanAddItemsTo. An item that can ever receive
            // uploads is never a subsite, and the same test sets isFolder in GetItemsNotification.
            return HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(item) ? false : true;
            }

        private bool IsFolderBlocked(String itemName)
            {
            // The blacklist applies only when UseFolderBlacklist is true. The FolderBlacklist
            // setting is a ';'-separated list of names.
            if (LocalSettings.Value<Boolean>("UseFolderBlacklist"))
                {
                string blacklist = LocalSettings.Value<String>("FolderBlacklist");
                if (blacklist != null)
                    {
                    // Entries and the name are trimmed and lower-cased with the invariant culture
                    // before comparing. For example "Drafts; Archive" blocks "archive ". A
                    // trailing ';' leaves an empty entry, and that entry blocks only names that
                    // are empty or all whitespace.
                    foreach (string blockedFolderName in blacklist.Split(';'))
                        {
                        if (blockedFolderName.ToLowerInvariant().Trim() == itemName.ToLowerInvariant().Trim())
                            return true;
                        }
                    }
                }
            return false;
            }

        private void ItemsObserver_GetChildrenNotification(object sender, PSync.IItemsGetChildrenNotification e)
            {
            // Unpaged child results. These events carry no operation id and no page cursor, so
            // GetChildrenHandler gets opId -1 and a null cursor and never asks for a further page.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetChildrenNotification");
            PSync.IItemStream stream = e.getStream();
            PSync.IItem parentItem = e.getItem();
            PSync.IItem_List children = e.getChildItems();

            GetChildrenHandler(stream, parentItem, children, false);
            }

        /// <summary>
        /// Are we listening for any other children
        /// </summary>
        /// <param name="citem"></param>
        /// <returns></returns>
        private bool IsListeningForChildren(IContentItem citem)
            {
            bool ret = false;
            // True only when the Pst storage is an IPSTFolder whose IsListeningForChildDocuments
            // is set. Any other storage type, or a missing one, gives false.
            if (citem.Contains(StorageTypes.Pst))
                {
                IPSTFolder pstFolder = citem[StorageTypes.Pst] as IPSTFolder;
                if (pstFolder != null)
                    {
                    if (pstFolder.IsListeningForChildDocuments)
                        return true;
                    }
                }

            return ret;
            }

        /// <summary>
        /// Simple way to check if we have any stream locations in the children we are getting at the top level user directories.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private bool AreAnyItemsStreamLocations(PSync.IItem_List items)
            {
            bool ret = false;
            // The admin-pushed stream location URLs are read once per call and compared, ignoring
            // case, with each item's URL from GetItemUrl. The loop stops at the first match, and
            // an empty item list returns false.
            List<String> locationURLS = HermesDirect.Instance.GetAdminPushedStreamLocationUrls();

            foreach (PSync.IItem folderItem in items)
                {
                String folderUrl = HermesDirect.Instance.GetItemUrl(folderItem.getId());
                if (locationURLS.Any(s => s.Equals(folderUrl, StringComparison.InvariantCultureIgnoreCase)))
                    {
                    ret = true;
                    break;
                    }
                }

            return ret;
            }

        private void ItemsObserver_AddNotification(object sender, PSync.IItemsAddedNotification e)
            {
            // Handles items added under a parent. A parent that was never navigated and is not on
            // a stream location path is ignored straight away. Otherwise the queued task checks
            // the parent, may navigate it once, and passes the children to
            // AddNewItemsToContentManager.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_AddNotification");

            try
                {
                var parent = e.getItem();
                int parentID = parent.getId();
                PSync.IItemStream stream = e.getStream();
                // Temp ids line up by position with the added children. They link local
                // placeholder items, such as uploads in progress, to the real ids the engine
                // returns.
                PSync.Int_List tempIDs = e.getTempIds();

                // If this event is for an item we haven't navigated
                // We need to check if this item is in the path of a stream location
                if (!HermesManager.Instance.HasNavigatedNode(parentID) && !Galsarel.Direct.Hermes.HermesDirect.Instance.IsItemInThePathOfAStreamLocation(parentID))
                    return;
                PSync.IItem_List children = e.getAddedChildItems();

                // Everything that follows runs on the sequential queue. The outer catch only
                // covers the code before this call, not the queued task.
                SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                    if (HermesManager.Instance.IsShuttingDown)
                        return;

                    // The parent must already be in the content manager, because new children are
                    // attached to its content item.
                    if (!ContentManager.Instance.Contains(parentID))
                        return;

                    IContentItem cparent = ContentManager.Instance[parentID];
                    if (cparent != null)
                        {
                        // For parents other than one-time discovery nodes, adds under a site whose
                        // root is pending removal are dropped. Discovery nodes skip this root
                        // check.
                        if (!cparent.Contains(StorageTypes.Pst) || !((PSTFolder)cparent[StorageTypes.Pst]).IsOneTimeDiscoveryNode)
                            {
                            var root = ContentManager.Instance.FindRoot(cparent);
                            if (ContentManager.Instance.PendingRemovedSites.Contains(root.ID))
                                return;
                            }
                        try
                            {
                            // Children are processed if the parent is a root, the add carries temp
                            // ids, any child is a folder, or the parent's PSTFolder is listening
                            // for documents. Otherwise document-only adds under an idle folder are
                            // dropped.
                            if (cparent.IsRoot || (tempIDs != null && tempIDs.Count > 0) || GetChildFolderCount(children) > 0 || IsListeningForChildren(cparent))
                                {
                                // The first add into a location holding stream locations navigates that location once.
                                if (!HermesManager.Instance.HasCompletedAddTimeNavigateWorkaround(parentID) && AreAnyItemsStreamLocations(children))
                                    {
                                    HermesManager.Instance.MarkCompleteAddTimeNavigateWorkaround(parentID);
                                    int applicationDefaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(parent);
                                    var canHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(parent);
                                    var view = HermesManager.Instance.LoadViewById(applicationDefaultViewId);
                                    if (view != null)
                                        {
                                        LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined (retrieved by id) as part of a recursive folder get from database.");
                                        HermesManager.Instance.MarkNodeNavigated(parentID);
                                        var items_operation = stream.getChildItemsByPage(canHaveChildren.second, view);
                                        HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), true);
                                        }
                                    else
                                        {
                                        // Unlike the GetItemsNotification variant, the page get
                                        // goes to the account's default item stream, not the
                                        // event's stream. When no view can be found here, no get
                                        // is issued.
                                        parent.GetViews(HermesManager.Instance.BehaviorConsultant, HermesManager.Instance.ItemsObserver).ContinueWith((tsk) => {
                                            PSync.IView candidateView = tsk.Result?.Item1;
                                            IEnumerable<PSync.IView> nonDefaultAsyncViews = tsk.Result?.Item2;
                                            if (candidateView == null && nonDefaultAsyncViews != null && nonDefaultAsyncViews.Count() > 0)
                                                candidateView = nonDefaultAsyncViews.First();
                                            PSync.IItemStream defaultStream = parent.getAccount().getDefaultItemStream();
                                            if (candidateView != null)
                                                {
                                                if (applicationDefaultViewId != 0)
                                                    {
                                                    var appDefaultViewReturnedByService = tsk.Result?.Item2.FirstOrDefault(vw => vw.getId() == applicationDefaultViewId);
                                                    if (appDefaultViewReturnedByService != null)
                                                        candidateView = appDefaultViewReturnedByService;
                                                    }
                                                LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined as part of a recursive folder get from database.");
                                                HermesManager.Instance.MarkNodeNavigated(parentID);
                                                var items_operation = defaultStream.getChildItemsByPage(canHaveChildren.second, candidateView);
                                                HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), true);
                                                }
                                            });
                                        }
                                    }

                                // The added children go to the shared add routine with recursion
                                // off and opId -1, so with no temp ids each child must pass the
                                // current-get or refresh-exemption checks there.
                                AddNewItemsToContentManager(stream, children, parentID, cparent, false, -1, tempIDs);
                                }
                            }
                        catch (Exception ex)
                            {
                            // This catch covers only the add and navigate work. The parent and
                            // root checks before it are outside this try.
                            LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. AddNotification. ");
                            }
                        }
                    });
                }
            catch (Exception ex)
                {
                LoggingManager.Instance.Error(ex, "ItemsObserver_AddNotification");
                }
            }

        private void ItemsObserver_RemoveNotification(object sender, PSync.IItemsRemovedNotification e)
            {
            // Removes content items for ids the engine deleted, and clears a matching pending
            // Delete for each one.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_RemoveNotification");
            // The removed ids are read on the raising thread and then used in the queued task.
            PSync.Int_List children = e.getRemovedChildIds();


            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                if (HermesManager.Instance.IsShuttingDown)
                    return;

                try
                    {
                    foreach (int childId in children)
                        {
                        // Ids that are not in the content manager are skipped without a log entry.
                        if (ContentManager.Instance.Contains(childId))
                            {
                            // Take it out of the indexed collection
                            IContentItem ci = ContentManager.Instance[childId];
                            if (ci != null)
                                {
                                // The item is removed by its content manager id. The store id is
                                // only used to find it.
                                ContentManager.Instance.Remove(ci.ID);
                                if (ContentManager.Instance.PendingChanges.ContainsKey(childId))
                                    {
                                    // Only a pending Delete is cleared, because it confirms a
                                    // local delete. Any other pending action for this id stays in
                                    // PendingChanges and is only logged.
                                    if (ContentManager.Instance.PendingChanges[childId] == PendingAction.Delete)
                                        {
                                        LoggingManager.Instance.Debug(DebugTags.General, "Removing pending remove action from list {0}", childId);
                                        ContentManager.Instance.PendingChanges.Remove(childId);
                                        }
                                    else
                                        {
                                        LoggingManager.Instance.Debug(DebugTags.Internals, "IItem added without corresponding PendingAction = Remove");
                                        }
                                    }

                                LoggingManager.Instance.Debug(DebugTags.Internals, ">>>IO_Remove {0:0000}:{1}", childId, ci.Name);
                                }
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    LoggingManager.Instance.Error(ex, "ItemsObserver_RemoveNotification");
                    }
                });
            }

        private void ItemsObserver_UpdateNotification(object sender, PSync.IItemsUpdatedNotification e)
            {
            // Updates a parent and its changed children through UpdateItemsInContentManager on the
            // sequential queue. A null item ignores the event.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_UpdateNotification");

            try
                {
                PSync.IItem item = e.getItem();
                if (item != null)
                    {
                    var parentID = item.getId();
                    PSync.IItem_List children = e.getUpdatedChildItems();

                    SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                        if (HermesManager.Instance.IsShuttingDown)
                            return;

                        // If the parent lookup returns null, the update is skipped.
                        IContentItem parent = ContentManager.Instance[parentID];
                        if (parent != null)
                            {
                            // The same rule as in AddNotification: for a parent that is not a
                            // discovery node, updates under a site whose root is pending removal
                            // are dropped.
                            if (!parent.Contains(StorageTypes.Pst) || !((PSTFolder)parent[StorageTypes.Pst]).IsOneTimeDiscoveryNode)
                                {
                                var root = ContentManager.Instance.FindRoot(parent);
                                if (ContentManager.Instance.PendingRemovedSites.Contains(root.ID))
                                    return;
                                }
                            try
                                {
                                // Failures inside the update are logged through LocalLogger.
                                // UpdateItemsInContentManager also catches failures per child on
                                // its own.
                                UpdateItemsInContentManager(item, children);
                                }
                            catch (Exception ex)
                                {
                                LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. UpdateNotification. ");
                                }
                            }
                        });
                    }
                }
            catch (Exception ex)
                {
                LoggingManager.Instance.Error(ex, "ItemsObserver_UpdateNotification");
                }
            }

        /// <summary>
        /// Visitor passed to ISyncConflictsChallenge.visitConflicts. Only naming conflicts are
        /// collected into HermesManager.Conflicts, and field conflicts are ignored.
        /// </summary>
        private class SyncConflictVisitor : PSync.ISyncConflictVisitor
            {
            public override void visitFieldsConflict(PSync.ISyncFieldsConflict conflict)
                {
                }
            public override void visitNamingConflict(PSync.ISyncNamingConflict srcConflict)
                {
                // Convert to a type friendly in c#
                var conflict = new Hermes.SyncConflicts.SyncConflict(srcConflict);
                // Conflicts are keyed by ID. A repeated ID is neither added nor broadcast again.
                if (!HermesManager.Instance.Conflicts.ContainsKey(conflict.ID))
                    {
                    var message = new Hermes.SyncConflicts.SyncConflictMessage { Conflict = conflict };

                    // The Conflicts collection is changed through HostAddIn.Dispatcher. The
                    // ConflictNotification broadcast follows once the add has run.
                    HostAddIn.Dispatcher.Invoke(new Action(() =>
                            {
                            HermesManager.Instance.Conflicts.Add(conflict.ID, conflict);
                            }));

                    ViewMessenger.Broadcast(ViewMessage.ConflictNotification, message);
                    }
                }
            }

        private void ItemsObserver_SyncConflictsChallenge(object sender, PSync.ISyncConflictsChallengeMessage e)
            {
            // Rebuilds the naming conflict list, may show the conflict dialog, and resolves the
            // challenge. A resync is started only if the number of conflicts changed while the
            // dialog was open.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_SyncConflictsChallenge");

            var challenge = e.getChallenge();
            // conflicts is not read afterwards; the visitor reaches the conflicts through the
            // challenge.
            PSync.ISyncConflict_List conflicts = challenge.getConflicts();

            // Set inside the dispatcher call. The value -1 only remains if that call does not run
            // the action.
            int namingConflictCountBeforeResolutions = -1;
            List<int> itemIdsToSync = new List<int>();

            // All of this runs through HostAddIn.Dispatcher, so the clear, the refill by the
            // visitor, the count and the dialog happen in that order before resolve.
            HostAddIn.Dispatcher.Invoke(new Action(() =>
                 {
                    // We need to clear the list before the visitor fills it again because the list
                    // can be filled by other means.
                    HermesManager.Instance.Conflicts.Clear();

                    SyncConflictVisitor visitor = new SyncConflictVisitor();
                    challenge.visitConflicts(visitor);

                    // Count the number of naming conflicts that exist in the list before we
                    // resolve the issues in that list. The count is compared after resolution
                    // to determine whether we should try to re-sync.
                    namingConflictCountBeforeResolutions = HermesManager.Instance.Conflicts.Count;

                    // Collects each distinct local item id among the conflicts. Ids whose
                    // conflicts stay open in the dialog are removed from this list further on.
                    foreach (Hermes.SyncConflicts.SyncConflict oneConflict in HermesManager.Instance.Conflicts.Conflicts)
                        {
                        if (!itemIdsToSync.Contains(oneConflict.LocalItem.getId()))
                            itemIdsToSync.Add(oneConflict.LocalItem.getId());
                        }

                    // The dialog opens only when ShowConflictDialog is set and at least one
                    // conflict exists. The flag is reset to false even when there were no
                    // conflicts, so a later challenge does not open the dialog unless something
                    // sets it again.
                    if (HermesManager.Instance.ShowConflictDialog)
                        {
                        if (HermesManager.Instance.Conflicts.Count > 0)
                            {
                            SyncConflictsDialogVM syncConflictsDialogVM = new SyncConflictsDialogVM();
                            syncConflictsDialogVM.Show();

                            foreach (Hermes.SyncConflicts.SyncConflict oneConflict in syncConflictsDialogVM.Conflicts.Conflicts)
                                {
                                // Ids still listed in the dialog's conflicts are removed. What
                                // remains are the local items whose conflicts are no longer
                                // listed.
                                if (itemIdsToSync.Contains(oneConflict.LocalItem.getId()))
                                    itemIdsToSync.Remove(oneConflict.LocalItem.getId());
                                }
                            }

                        HermesManager.Instance.ShowConflictDialog = false;
                        ViewMessenger.Broadcast(ViewMessage.RenewConflictsDialog);
                        }
                 }));

            // Resolve must come before the resync check, as the existing note says. The count
            // compared there is the one taken after the dialog closed.
            challenge.resolve();

            // this must happen after resolution. The items will resync in an endless loop until they
            // are resolved because the modified == modified time check fails on the next sync.
            if (HermesManager.Instance.Conflicts.Count.Equals(namingConflictCountBeforeResolutions) == false)
                {
                // Tries each remaining id in turn until one loads. When an id fails to load, a
                // warning is logged and the next id is tried.
                foreach (int oneItemId in itemIdsToSync)
                    {
                    try
                        {
                        PSync.IItem conflictItem = HermesManager.Instance.Hermes.getItemFactory().LoadItemById(oneItemId);
                        SyncEngineManager.Instance.StartSyncingAccount(conflictItem.getAccount());
                        break; // we only need to sync one because a sync on an item syncs the whole account
                        }
                    catch (Exception)
                        {
                        LoggingManager.Instance.Warn(DebugTags.Internals, "Unable to retrieve an item to item sync after a conflict resolution. ItemId = \"{0}\".", oneItemId);
                        }
                    }

                    itemIdsToSync.Clear();
                }

            }

        private void ItemsObserver_ItemsMetaDataChallenge(object sender, PSync.IItemsMetaDataChallengeMessage e)
            {
            // Only logs to both loggers. The metadata challenge is neither resolved nor cancelled
            // here.
            LocalLogger.Instance.Debug("ItemsObserver_ItemsMetaDataChallenge received");
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_MetaDataChallenge");
            }

        private void ItemsObserver_MetaDataNotification(object sender, PSync.IItemMetaDataNotification e)
            {
            // Adds the notified content type to the item's SyncEngineItem. The work runs through
            // Task.Run instead of the sequential queue, so its order relative to queued adds is
            // not fixed.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_MetaDataNotification");

            // Metadata can be asynchronously retrieved and set onto locally stored items
            // If an item or column information requires this update, the actual item or column 
            // will notify accordingly. The client can check for empty, valid, updated or deleted 
            // entries to manage the state and visibility of data.

            PSync.IItem item = e.getItem();
            // The engine's content type is cast directly to TContentType, so the two enums must
            // share values.
            TContentType ctype = (TContentType)e.getContentType();

            Task.Run(() =>
                {
                try
                    {
                    if (item != null)
                        {
                        int itemId = item.getId();
                        string name = item.getDisplayName().std_str();
                        // Only items that have SyncEngine storage are updated. Unknown items are
                        // skipped silently.
                        if (ContentManager.Instance.Contains(itemId, StorageTypes.SyncEngine))
                            {
                            IContentItem cItem = ContentManager.Instance[itemId];
                            if (cItem != null)
                                {
                                (cItem[StorageTypes.SyncEngine] as Hermes.Content.SyncEngineItem).ContentTypes.AddContentType(ctype);
                                }
                            }
                        }
                    else
                        {
                        LoggingManager.Instance.Warn("Unable to retrieve an item in ItemsObserver_MetaDataNotification.");
                        }
                    }
                catch (Exception ex)
                    {
                    LoggingManager.Instance.Error(ex, "ItemsObserver_MetaDataNotification");
                    }
                });
            }

            private void ItemsObserver_ItemsMetaDataErrorNotification(object sender, PSync.IItemsMetaDataErrorNotification e)
            {
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_MetaDataErrorNotification");
            // Builds one warning that lists every metadata error of the batch, logged on a
            // thread-pool task.
            PSync.ItemMetadataError_List errors = e.getMetaDataErrors();

            Task.Run(() =>
                {
                string errorSummary = "Metadata retrieval errors: ";
                try
                    {
                    if (errors != null)
                        {
                        // Each error adds one ';'-terminated part. For a known item named A with
                        // message m, that part is "A - m;". For an unknown id 42 it is "m  Item
                        // with Id = 42 could not be found in Content Manager;". An error with no
                        // item adds "Unable to retrieve item;".
                        foreach (PSync.IItemMetaDataError error in errors)
                            {
                            PSync.IItem item = error.getItem();
                            if (item != null)
                                {
                                int itemId = item.getId();
                                if (ContentManager.Instance.Contains(itemId))
                                    {
                                    IContentItem cItem = ContentManager.Instance[itemId];
                                    // A known id whose lookup returns null adds nothing to the
                                    // summary.
                                    if (cItem != null)
                                        {
                                        string desc = error.getErrorMessage().std_str();
                                        errorSummary += String.Format("{0} - {1};", cItem.Name, desc);
                                        }
                                    }
                                else
                                    {
                                    errorSummary += String.Format("{0}  Item with Id = {1} could not be found in Content Manager;", error.getErrorMessage().std_str(), itemId);
                                    }
                                }
                            else
                                {
                                errorSummary += "Unable to retrieve item;";
                                }
                            }
                        }
                    else
                        {
                        errorSummary += "ItemsObserver_MetaDataErrorNotification called without actual errors;";
                        }
                    }
                catch (Exception ex)
                    {
                    // Any exception is appended to the summary text instead of escaping the task,
                    // so the warning that follows is always logged.
                    errorSummary += string.Format("Unhandled error in client handle ({0});", ex.ToString());
                    }
                LoggingManager.Instance.Warn(errorSummary);
                });
            }

        private void ItemsObserver_AddErrorNotification(object sender, PSync.IItemsAddErrorNotification e)
            {
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_AddErrorNotification");
            // Logs the add error with the item name and the engine message, then rolls back each
            // failed upload.
            LoggingManager.Instance.Warn("File Add Error '{0}': {1}", e.getItem().getDisplayName().std_str(), e.getErrorMessage().std_str());

            // Nothing was uploaded (e.g. its metadata edit was cancelled): as on a cancelled naming
            // conflict, the mail is put back and uncategorized and the pending upload dropped.
            foreach (PSync.IItem item in e.getFailedItems())
                {
                string name = item.getDisplayName().std_str();
                // PendingUploads is keyed by display name. A failed item whose name matches no
                // pending upload is left alone.
                IUploadItem uploadItem = UploadManager.Instance.PendingUploads.Get(name);
                if (uploadItem != null)
                    {
                    RecoveryManager.Instance.RestoreRecoveredItem(uploadItem.RecoveryId);
                    RecoveryManager.Instance.UncategorizeCategorizedItem(uploadItem.RecoveryId);
                    UploadManager.Instance.PendingUploads.Remove(name);
                    }
                }
            }


        private void ItemsObserver_NamingConflictChallengeNotification(object sender, PSync.IItemNamingConflictChallengeMessage e)
            {
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_NamingConflictChallengeNotification");

            // The original item is the one being uploaded and the conflicting item is the one
            // already there, so its name is logged as the existing item.
            PSync.IItem originalItem = e.getChallenge().getOriginalItem();
            PSync.IAccount account = originalItem.getAccount();
            PSync.IItem conflictingItem = e.getChallenge().getConflictingItem();
            int conflictingItemId = conflictingItem.getId();
            string originalItemName = originalItem.getDisplayName().std_str();
            string conflictingItemName = conflictingItem.getDisplayName().std_str();

            LoggingManager.Instance.Warn("New item '{0}' naming conflict with existing item '{1}'", conflictingItemName, originalItemName);

            bool remember = false;
            Galsarel.Metadata.NameConflictEditor.EditAction conflictResult = Galsarel.Metadata.NameConflictEditor.EditAction.Cancel;
            // The suggested alternative name is worked out before the editor opens, and EditName
            // can change it through ref.
            string changedLeafName = Galsarel.Metadata.NameConflictEditor.GetNextFileName(originalItemName);

            // The pending upload is looked up by the original item's name. It supplies the BatchID
            // used for remembered choices and the RecoveryId used to roll back.
            IUploadItem uploadItem = UploadManager.Instance.PendingUploads.Get(originalItemName);
            if (uploadItem == null)
                {
                // Must have already cancelled and named conflict we may get notified of
                // multiple times even when it is resolved because the upload is still ongoing.
                LoggingManager.Instance.Info("Cannot find upload item for '{0}'", originalItemName);
                e.getChallenge().cancel();
                return;
                }

            ItemPendingRemoteEdit itemPendingRemoteEdit = null;

            if (HermesManager.Instance.HasItemsPendingRemoteMetadataEdit())
            {
                // Only the first pending remote edit whose NameWithoutExtn equals the original
                // name is taken out. It is put back only on SaveWithName under the new name, so
                // for Overwrite or Cancel it stays removed.
                for (int i = 0; i < HermesManager.Instance.ItemsPendingRemoteMetadataEdit.Count; i++)
                {
                   if (HermesManager.Instance.ItemsPendingRemoteMetadataEdit[i].NameWithoutExtn == originalItemName)
                    {
                        itemPendingRemoteEdit = HermesManager.Instance.ItemsPendingRemoteMetadataEdit[i];
                        HermesManager.Instance.ItemsPendingRemoteMetadataEdit.RemoveAt(i);
                        break;
                    }
                }
            }

            // Has the user chosen an action to apply to all conflicts in this set?
            if (!SyncEngineManager.Instance.SavedNameConflictActions.ContainsKey(uploadItem.BatchID))
                {
                // The loading dialog is hidden on the application dispatcher, with
                // BroadcastAndWait, before the name editor opens so it does not cover the editor.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ViewMessenger.BroadcastAndWait(ViewMessage.RequestHideLoadingDialog, ViewTarget.OutlookController);
                    }));

                Galsarel.Metadata.NameConflictEditor.EditName(originalItemName, out conflictResult, out remember, ref changedLeafName);

                // With remember set, the chosen action is stored under the batch id, so later
                // conflicts in the same batch take it without opening the editor.
                if (remember)
                    {
                    LoggingManager.Instance.Info("Saving selected naming conflict challenge action...");
                    SyncEngineManager.Instance.SavedNameConflictActions.Add(uploadItem.BatchID, conflictResult);
                    }
                }
            else
                {
                conflictResult = SyncEngineManager.Instance.SavedNameConflictActions[uploadItem.BatchID];
                }

            // Overwrite tells the challenge to replace the existing item and then updates the
            // pending upload entry. If that update returns false, the challenge is cancelled and
            // no sync starts.
            if (conflictResult == Galsarel.Metadata.NameConflictEditor.EditAction.Overwrite)
                {
                e.getChallenge().overwriteOriginalItem();
                LoggingManager.Instance.Debug(DebugTags.Internals, "Overwrite existing file with name '{0}'", originalItemName);
                if (UploadManager.Instance.PendingUploads.UpdateItem(originalItemName) == false)
                    {
                    e.getChallenge().cancel();
                    return;
                    }
                }
            else if (conflictResult == Galsarel.Metadata.NameConflictEditor.EditAction.SaveWithName)
                {
                // SaveWithName renames the incoming item to changedLeafName and renames the
                // pending upload to match. If that update fails, the challenge is cancelled even
                // though the rename was already requested.
                e.getChallenge().renameConflictingItem(new PSync.SyncString(changedLeafName));
                LoggingManager.Instance.Debug(DebugTags.Internals, "Rename file to '{0}'", changedLeafName);
                if (UploadManager.Instance.PendingUploads.UpdateItem(originalItemName, changedLeafName) == false)
                    {
                    // Just cancel the challenge even though we already started
                    // the rename process.
                    e.getChallenge().cancel();
                    return;
                    }

                //Change the name in the ItemPendingRemoteEdit item Name field, because the item name will change now
                if (itemPendingRemoteEdit != null)
                {
                    // The pending remote edit is re-added under the new name so a later match by
                    // NameWithoutExtn can still find it.
                    itemPendingRemoteEdit.NameWithoutExtn = changedLeafName;
                    HermesManager.Instance.ItemsPendingRemoteMetadataEdit.Add(itemPendingRemoteEdit);
                }
            }
            else  //conflictResult == Galsarel.Metadata.NameConflictEditor.EditAction.Cancel
                {
                // The saved choice for the batch is removed on Cancel. With remember set, Cancel
                // is added and then removed in the same call, so the next conflict in the batch
                // opens the editor again.
                SyncEngineManager.Instance.SavedNameConflictActions.Remove(uploadItem.BatchID);
                e.getChallenge().cancel();
                // Cancelling restores the recovered item, removes its category and drops the
                // pending upload, the same steps ItemsObserver_AddErrorNotification performs.
                RecoveryManager.Instance.RestoreRecoveredItem(uploadItem.RecoveryId);
                RecoveryManager.Instance.UncategorizeCategorizedItem(uploadItem.RecoveryId);
                LoggingManager.Instance.Debug(DebugTags.Internals, "Cancelled upload for file '{0}'", originalItemName);
                UploadManager.Instance.PendingUploads.Remove(originalItemName);
                return;
                }

            // Only Overwrite and SaveWithName reach this point. Resolve is followed by a sync of
            // the original item's account.
            e.getChallenge().resolve();

            SyncEngineManager.Instance.StartSyncingAccount(account);
            }

        private void ItemsObserver_OpenNotification(object sender, PSync.IItemOpenNotification e)
            {
            // Attaches the preview file at the engine's item path to the item's PSTDocument.
            // Nothing happens while attachments are being sent, or when the item has no
            // PSTDocument storage.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_OpenNotification");
            PSync.IItem item = e.getItem(); //get the item whose view needs to be displayed
            int itemId = item.getId(); //item ID
            string itemPath = e.getItemPath().std_str(); //Full path to the item's preview

            if(HermesManager.Instance.IsSendingAttachments)
                return;

            // The task is created without starting so the fault continuation can be attached
            // first. Start runs only after ContinueWith.
            Task attachmentTask = new Task(() =>
                {
                if (HermesManager.Instance.IsShuttingDown)
                    return;

                try
                    {
                    if (ContentManager.Instance.Contains(itemId))
                        {
                        IContentItem cItem = ContentManager.Instance[itemId];
                        if (cItem != null && cItem.Contains(StorageTypes.PstDocument))
                            {
                            (cItem[StorageTypes.PstDocument] as IPSTDocument).SetAttachment(itemPath, false, true);
                            }
                        }
                    }
                catch (Exception)
                    {
                    // Exceptions inside the attach are caught here and logged without their
                    // details, so this task finishes normally.
                    LoggingManager.Instance.Error("Unknown error attaching preview document to a DocumentItem.");
                    }
                });

            // OnlyOnFaulted means HandleSetAttachmentTaskException runs only when the task ends
            // faulted. When the task completes or is cancelled, the continuation is cancelled.
            attachmentTask.ContinueWith(HandleSetAttachmentTaskException, TaskContinuationOptions.OnlyOnFaulted);
            attachmentTask.Start();
            }

        private void HandleSetAttachmentTaskException(Task task)
            {
            // Clears IsSendingAttachments whenever an attach task faults, so later open
            // notifications are no longer skipped.
            HermesManager.Instance.IsSendingAttachments = false;

            // Consume so the system doesn't crash when a task is abandoned in the queue.
            StringBuilder errors = new StringBuilder();

            // Reading task.Exception marks the fault as observed, which is what the existing note
            // about not crashing refers to.
            AggregateException aggEx = task.Exception;

            if (aggEx != null && aggEx.InnerExceptions.Count > 0)
                {
                foreach (Exception ex in aggEx.InnerExceptions)
                    {
                    // The messages are joined without a separator. For example, an IOException "a"
                    // and an InvalidOperationException "b" give "IOException:
                    // aInvalidOperationException: b".
                    errors.Append(String.Format("{0}: {1}", ex.GetType().Name, ex.Message));
                    }
                // Let it go silently, UI better stay stable...
                LocalLogger.Instance.Error(errors.ToString(), "Task Exception occured.");
                }
            }

        // Called when a sync error occurred.
        private void ItemsObserver_SyncErrorNotification(object sender, PSync.IItemSyncErrorNotification e)
            {
            // Only logs. The item id is read but no content item or sync state changes.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_SyncErrorNotification");
            int itemId = e.getItem().getId();
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsMetaDataCancelNotification(object sender, PSync.IItemsMetaDataCancelNotification e)
            {
            // Only logs. A cancelled metadata fetch leaves existing tags unchanged.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsMetaDataCancelNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsPrepareMetaDataCancelNotification(object sender, PSync.IItemsPrepareMetaDataCancelNotification e)
            {
            // Only logs; nothing waits on metadata preparation here.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareMetaDataCancelNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsPrepareMetaDataErrorNotification(object sender, PSync.IItemsPrepareMetaDataErrorNotification e)
            {
            // Only logs. Errors with details come through
            // ItemsObserver_ItemsMetaDataErrorNotification.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareMetaDataErrorNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_PrepareAddItemsToCancelNotification(object sender, PSync.IItemsPrepareAddItemsToCancelNotification e)
            {
            // Only logs a cancelled prepare for adding items.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_PrepareAddItemsToCancelNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_PrepareAddItemsToErrorNotification(object sender, PSync.IItemsPrepareAddItemsToErrorNotification e)
            {
            // Only logs a failed prepare for adding items.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_PrepareAddItemsToErrorNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_PrepareOpenCancelNotification(object sender, PSync.IItemPrepareOpenCancelNotification e)
            {
            // Only logs a cancelled prepare for opening.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_PrepareOpenCancelNotification");
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_PrepareOpenErrorNotification(object sender, PSync.IItemPrepareOpenErrorNotification e)
            {
            // Only logs a failed prepare for opening.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_PrepareOpenErrorNotification");
            }

        private void ItemsObserver_ItemsPrepareMetaDataCompleteNotification(object sender, PSync.IItemsPrepareMetaDataCompleteNotification e)
            {
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareMetaDataCompleteNotification");
            // Once metadata preparation completes, the right file list view is asked to re-sort
            // its columns, which can depend on the new metadata.
            ViewMessenger.Broadcast(ViewMessage.ResortColumns, ViewTarget.RightFileListView);
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_PrepareOpenCompleteNotification(object sender, PSync.IItemPrepareOpenCompleteNotification e)
            {
            // Only logs. The attachment itself comes with ItemsObserver_OpenNotification.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_PrepareOpenCompleteNotification");
            }

        private void ItemsObserver_GetItemFromStringNotification(object sender, PSync.IItemsGetItemFromStringNotification e)
            {
            // Handles an item found from a URL string in one of two cases: a match for the current
            // discovery URL becomes a one-time discovery node, and a URL that was queued as a new
            // location is added to a stream.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetItemFromStringNotification");

            // Determine whether this is a location discovery, ie, this is in response to a getItemFromString directory
            // location discovery and if so, add to the content manager and flag for navigation.
            string url = HermesManager.Instance.GetFolderWebPageUrl(e.getItem());
            int itemId = e.getItem().getId();
            string locationType = "";
            string acctUrl = HermesManager.Instance.GetAccountWebPageUrl(e.getItem().getAccount());
            string name = e.getItem().getDisplayName().std_str();

            // The URL, name and id are read before queuing. The comparison and the content changes
            // run on the sequential queue.
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() =>
                {
                try
                    {
                    // The relative URL is the lower-cased folder URL with the lower-cased account
                    // URL removed and "%20" turned into spaces. For example, a folder URL
                    // "Acct/Shared%20Docs" with account URL "Acct" gives "/shared docs".
                    string relativeUrl = url.ToLowerInvariant().Replace(acctUrl.ToLowerInvariant(), "").Replace("%20", " ");
                    if (relativeUrl.Equals(HermesManager.Instance.GetCurrentDiscoveryUrl(), StringComparison.CurrentCultureIgnoreCase))
                        {
                        // Discovery nodes sit at the top level with no content parent, and their
                        // store parent id -1 does not match any engine item.
                        Guid parentID = Guid.Empty;
                        int parentItemId = -1;

                        string folderPrefix = String.Empty;

                        // An existing item with this id is not rebuilt, but the discovered
                        // location is still recorded.
                        if (!ContentManager.Instance.Contains(itemId))
                            {
                            ContentItem discoveredItem = new ContentItem
                                {
                                Name = name,
                                ParentID = parentID,
                                IsInvisible = this.IsFolderBlocked(name)
                                };
                            var oneSyncStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                                {
                                Name = name,
                                EverCanUploadTo = true,
                                StoreItemID = itemId,
                                StoreParentID = parentItemId
                                };
                            var baseImageID = oneSyncStorageItem.BaseImageID;
                            discoveredItem.Add(oneSyncStorageItem);

                            // The folder is placed under the Outlook one-time discovery folder
                            // through its EntryID. AddNewItemsToContentManager later deletes such
                            // a node when the real item arrives from a child listing.
                            Microsoft.Office.Interop.Outlook.Folder oneTimeDiscoveryFolder = PSTManager.Instance.OneTimeDiscoveryFolder;

                            // Add a separate page for this site.
                            discoveredItem.Add(new Galsarel.Outlook.Content.PSTFolder
                                {
                                StoreParentID = oneTimeDiscoveryFolder.EntryID,
                                Name = name,
                                Prefix = folderPrefix,
                                HomePage = url,
                                ShowHomePage = LocalSettings.Value<Boolean>("UseWebView", false),
                                AlwaysShowHomePage = false,
                                IsOneTimeDiscoveryNode = true
                                });

                            ContentManager.Instance.Add(discoveredItem);
                            }
                        // Save the relationships
                        HermesManager.Instance.SetDiscoveredLocation(relativeUrl, itemId);
                        }
                    else
                        {
                        // PopNewLocationUrl gives back the queued location for this URL and sets
                        // its type. The item is added to a stream only when both values are
                        // non-empty.
                        if (!String.IsNullOrEmpty(HermesManager.Instance.PopNewLocationUrl(url, out locationType))
                            && !String.IsNullOrEmpty(locationType))
                            {
                            // Add the item to the stream.
                            PSync.IItem item = HermesManager.Instance.LoadItemById(itemId);
                            SyncEngineManager.Instance.AddItemToStream(item, locationType);
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    LoggingManager.Instance.Error(ex, "Unable to properly handle the GetItemFromStringNotification. ");
                    }
                });
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_GetItemFromStringErrorNotification(object sender, PSync.IItemsGetItemFromStringErrorNotification e)
            {
            // A failed lookup drops the queued location for this URL so it is not handled later.
            // The error message is only read.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetItemFromStringErrorNotification");
            string errorMessage = e.getErrorMessage().std_str();
            string url = HermesManager.Instance.GetFolderWebPageUrl(e.getItem());
            string locationType = "";
            HermesManager.Instance.PopNewLocationUrl(url, out locationType);
            }


        private void ItemsObserver_GetChildrenByPageNotification(object sender, PSync.IItemsGetChildrenByPageNotification e)
            {
            // Paged child results. opId stays -1 when no operation is attached, and the next-page
            // cursor is passed on so GetChildrenHandler can ask for the following page.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_GetChildrenByPageNotification");
            PSync.IItemStream stream = e.getStream();
            PSync.IItem parentItem = e.getItem();
            PSync.IItem_List children = e.getChildItems();
            Int32 opId = -1;
            var operation = e.getOperation();
            if (operation != null)
                opId = operation.getId();
            PSync.IPageCursor next = e.getNextPageCursor();

            GetChildrenHandler(stream, parentItem, children, false, opId, next);
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ViewsNotification(object sender, PSync.IItemViewsNotification e)
            {
            // The views arrived, so the node is no longer marked as preparing views.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ViewsNotification");
            HermesManager.Instance.MarkNodePreparingViews(e.getItem().getId(), false);
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsPrepareViewsErrorNotification(object sender, PSync.IItemsPrepareViewsErrorNotification e)
            {
            // On error the preparing mark is also cleared, so the node does not stay marked
            // forever.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareViewsErrorNotification");
            HermesManager.Instance.MarkNodePreparingViews(e.getItem().getId(), false);
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsPrepareViewsCompleteNotification(object sender, PSync.IItemsPrepareViewsCompleteNotification e)
            {
            // After views are prepared, the parent's own properties are refreshed. The empty child
            // list means only the parent part of UpdateItemsInContentManager runs.
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareViewsCompleteNotification");

            PSync.IItem parent = e.getItem();
            int parentID = parent.getId();
            HermesManager.Instance.MarkNodePreparingViews(parentID, false);

            // This call is not queued; it runs on the thread that raised the notification.
            UpdateItemsInContentManager(parent, new PSync.IItem_List());
            }

        // These handles are wired up, called by the sync engine as the events occur.
        private void ItemsObserver_ItemsPrepareViewsCancelNotification(object sender, PSync.IItemsPrepareViewsCancelNotification e)
            {
            LoggingManager.Instance.Debug(DebugTags.Internals, "ItemsObserver_ItemsPrepareViewsCancelNotification");
            // Cancelling also clears the preparing mark, as the complete and error handlers do.
            HermesManager.Instance.MarkNodePreparingViews(e.getItem().getId(), false);
            }


        /// <summary>
        /// Refreshes a known parent's tags, name and pending Update, then replaces each known child
        /// with an updated copy. Where the parent can receive uploads, each child is also moved
        /// when the engine reports a different parent.
        /// </summary>
        private void UpdateItemsInContentManager(PSync.IItem item, PSync.IItem_List childItemList)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            int itemId = item.getId();

            if (ContentManager.Instance.Contains(itemId))
                {
                IContentItem cItem = ContentManager.Instance[itemId];
                if (cItem != null)
                    {
                    // Tags for the parent are added without clearing the old ones first, unlike
                    // the child path, and they get the parent id -1.
                    cItem.GeneralProperties.Tags.Add(GetTagCollectionOfFileProperties(item, -1));
                    if (cItem.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
                        cItem.Document = (String)cItem.GeneralProperties[GeneralProperties.TagFileName].Data;

                    LoggingManager.Instance.Debug(DebugTags.Internals, ">>>IO_Update Parent {0:0000}:{1}", itemId, cItem.Name);
                    Hermes.Content.SyncEngineItem syncEngineItem = cItem[StorageTypes.SyncEngine] as Hermes.Content.SyncEngineItem;
                    // A root whose account has a content item with an Account attribute takes that
                    // account's name on both the content item and its SyncEngineItem. Any other
                    // item takes the engine display name when either stored name differs.
                    if (cItem.IsRoot && ContentManager.Instance.Contains(syncEngineItem.Account))
                        {
                        // Make account refreshes on windows correct
                        IContentItem iciAccount = ContentManager.Instance[syncEngineItem.Account];
                        if (iciAccount != null && iciAccount.Attributes.ContainsType(AttributeTypes.Account))
                            {
                            LoggingManager.Instance.Debug("@@@ Changing root name '{0}'/'{1}' to '{2}'", syncEngineItem.Name, cItem.Name, iciAccount.Name);
                            syncEngineItem.Name = iciAccount.Name;
                            cItem.Name = iciAccount.Name;
                            }
                        }
                    else if(item.getDisplayName().std_str() != syncEngineItem.Name || item.getDisplayName().std_str() != cItem.Name)
                        {
                        syncEngineItem.Name = item.getDisplayName().std_str();
                        cItem.Name = item.getDisplayName().std_str();
                        }

                    // Remove any pending update evidence, which must have been created if we are here.
                    if (ContentManager.Instance.PendingChanges.ContainsKey(itemId))
                        {
                        // Only a pending Update is cleared. Other pending actions for this id stay
                        // and are logged.
                        if (ContentManager.Instance.PendingChanges[itemId] == PendingAction.Update)
                            {
                            LoggingManager.Instance.Debug(DebugTags.General, "Removing pending update action from list {0}", itemId);
                            ContentManager.Instance.PendingChanges.Remove(itemId);
                            }
                        else
                            {
                            LoggingManager.Instance.Debug(DebugTags.Internals, "IItem added without corresponding PendingAction = Update");
                            }
                        }
                    }
                }

            // Update any documents we have listed in this folder. They may need these property changes before we can
            // display the document. Only items already known to the content manager are updated.
            foreach (var childItem in childItemList)
                {
                int childId = childItem.getId();

                // Only children already in the content manager with SyncEngine storage are
                // updated. New children are left to the add path.
                if (ContentManager.Instance.Contains(childId, StorageTypes.SyncEngine))
                    {
                    try 
                        {
                        // Get a copy
                        IContentItem childCItem = ContentManager.Instance[childId].Copy();

                        // Get the parent
                        int candidateParentId = 0;
                        // The parent id is looked up only when the parent can receive uploads.
                        // Otherwise candidateParentId stays 0, and that 0 is what the tag builder
                        // receives.
                        if (HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(item))
                            {
                            // Result blocks until GetItemParent finishes. The child moves only
                            // when that parent is in the content manager and its id differs from
                            // the stored StoreParentID.
                            candidateParentId = HermesManager.Instance.GetItemParent(childItem).Result.getId();
                            int itemParentStoreId = (int)childCItem[StorageTypes.SyncEngine].StoreParentID;

                            // If the returned parent differs from the stored one, move the item under it.
                            if (ContentManager.Instance.Contains(candidateParentId) && candidateParentId != itemParentStoreId)
                                {
                                IContentItem icParent = ContentManager.Instance[candidateParentId];
                                childCItem.ParentID = icParent.ID;
                                // After ParentID is changed and the copy synced, PSTFolder storage
                                // takes the parent PSTFolder's StoreParentID and every other
                                // storage takes the new parent's store id.
                                childCItem.Sync();
                                foreach (IStorageItem iStorItem in childCItem.StorageItems)
                                    {
                                    if (iStorItem is PSTFolder)
                                        {
                                        iStorItem.SetParent((icParent[StorageTypes.Pst] as PSTFolder).StoreParentID);
                                        }
                                    else
                                        iStorItem.SetParent(candidateParentId);
                                    }
                                }
                            }

                        // Set the provider name just in case we have not received this provider data in our discovery phase
                        var childName = childItem.getDisplayName().std_str();

                        childCItem.Name = childName;

                        // A PSTFolder name keeps its prefix, so with a prefix "[p]" and the name
                        // "Reports" it becomes "[p]Reports". Other storage items take the plain
                        // name.
                        foreach (IStorageItem iStorItem in childCItem.StorageItems)
                            {
                            if (iStorItem is PSTFolder)
                                {
                                (iStorItem as PSTFolder).Name = (iStorItem as PSTFolder).Prefix + childName;
                                }
                            else
                                iStorItem.Name = childName;
                            }

                        // From GetChildrenByPage, this could be the first time we've read the properties for this piece
                        // of metadata so this may need elevation to the main content item object.
                        childCItem.GeneralProperties.Tags.Clear();
                        // Tags are cleared and rebuilt, so properties the engine no longer reports
                        // do not remain.
                        childCItem.GeneralProperties.Tags.Add(GetTagCollectionOfFileProperties(childItem, candidateParentId));
                        if (childCItem.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
                            childCItem.Document = (String)childCItem.GeneralProperties[GeneralProperties.TagFileName].Data;

                        // The updated copy replaces the stored item as a whole. Changes are made
                        // on the copy and the stored item is only swapped here.
                        ContentManager.Instance[childId] = childCItem;

                        // Remove any pending update evidence, which must have been created if we are here.
                        if (ContentManager.Instance.PendingChanges.ContainsKey(childId))
                            {
                            if (ContentManager.Instance.PendingChanges[childId] == PendingAction.Update)
                                {
                                LoggingManager.Instance.Debug(DebugTags.General, "Removing pending update action (child) from list {0}", childId);
                                ContentManager.Instance.PendingChanges.Remove(childId);
                                }
                            else
                                {
                                LoggingManager.Instance.Debug(DebugTags.Internals, "IItem added without corresponding PendingAction = Update");
                                }
                            }
                        }
                    catch (Exception ex)
                        {
                        // A failure affects only this child. The loop continues with the remaining
                        // children.
                        LoggingManager.Instance.Error(ex, "Failure trying to update item. Item ID = {0}", childId);
                        }
                    }
                }
            }

        // This method determines whether the parent id is one that represents a root container in this system.
        private bool IsRoot(Guid parentID)
            {
            bool ret = false;

            if (ContentManager.Instance.Contains(parentID))
                {
                IContentItem item = ContentManager.Instance[parentID];
                if (item != null)
                    {
                    // True only for a known special folder whose id is not Guid.Empty. Unknown ids
                    // and null items give false.
                    ret = item.IsSpecialFolder && (parentID != Guid.Empty);
                    }
                }

            return ret;
            }

        /// <summary>
        /// Use the max documents setting to determine if we should get more document items after the limit has been reached.
        /// </summary>
        /// <returns></returns>
        private bool IsDocumentCountBelowMaxDocumentsToDisplayOnNavigate(PSTFolder folder)
            {
            bool ret = true;

            // The MaxDocumentsToDisplayOnNavigate setting is read once, on the first call, and
            // cached in the field.
            if (_maxDocumentsToDisplayOnNavigate == -1)
                {
                try
                    {
                    _maxDocumentsToDisplayOnNavigate = LocalSettings.Value<int>("MaxDocumentsToDisplayOnNavigate");
                    }
                catch (Exception)
                    {
                    _maxDocumentsToDisplayOnNavigate = 0; // no limit is not an error condition
                    }
                }

            // A limit of 0 or less, a null folder, or a null ChildDocuments allows more documents.
            // For example, with a limit of 200, a folder holding 150 returns true and one holding
            // 200 returns false.
            if (_maxDocumentsToDisplayOnNavigate > 0 && folder != null && folder.ChildDocuments!=null)
                {
                ret = folder.ChildDocuments.Count < _maxDocumentsToDisplayOnNavigate;
                }

            return ret;
            }

        /// <summary>
        /// The Children or child item get has been returned from a stream. We need to update the appropriate collections.
        /// </summary>
        private void GetChildrenHandler(PSync.IItemStream stream, PSync.IItem parent, PSync.IItem_List children, bool updateExistingItems, int opId = -1, PSync.IPageCursor pageCursor = null)
            {
            // Adds a returned child list under a known parent, starts syncing that parent, and may
            // request the next page. The operation id is removed from the current-get list when
            // the queued work finishes.
            try
                {
                int parentID = parent.getId();

                // Checked before queuing. A stale result broadcasts PreNodeChanges with zero
                // counts for a known parent and is then dropped entirely.
                if (!HermesManager.Instance.IsOperationIdOnCurrentGetList(opId))
                    {
                    // this means we were in a race with the UI and that the UI has moved on to something else. We can ignore this event because
                    // this blob of data isn't what the user was last looking at.

                    IContentItem affectedItem = null;
                    if (ContentManager.Instance.Contains(parentID))
                        affectedItem = ContentManager.Instance[parentID];

                    if (affectedItem != null)
                        {
                        ViewMessenger.Broadcast(ViewMessage.PreNodeChanges, new SyncStatusMessage { Stream = affectedItem, StreamName = stream.getDisplayName().std_str(), StreamID = parentID.ToString(), ItemsSync = 0, ItemsTotal = 0, OperationID = opId, Text = "" });
                        }

                    // The log line records how many children were dropped and for which parent id.
                    LoggingManager.Instance.Info("Ignoring {0} new items returned to us from the sync engine for folder with itemId={1} as the user has switched away and doesn't care anymore.", children.Count, parentID);
                    return;
                    }

                // The rest runs on the sequential queue. The outer catch covers only the code
                // before this call.
                SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() =>
                    {
                        if (HermesManager.Instance.IsShuttingDown)
                            return;

                        if (ContentManager.Instance.Contains(parentID))
                            {
                            IContentItem cparent = ContentManager.Instance[parentID];
                            if (cparent != null)
                                {
                                // Start watching this node.
                                SyncEngineManager.Instance.StartSyncingItem(parentID);

                                if (!cparent.Contains(StorageTypes.Pst) || !((PSTFolder)cparent[StorageTypes.Pst]).IsOneTimeDiscoveryNode)
                                    {
                                    var root = ContentManager.Instance.FindRoot(cparent);
                                    // This return also skips the removal of opId at the end of the
                                    // task.
                                    if (ContentManager.Instance.PendingRemovedSites.Contains(root.ID))
                                        return;
                                    }

                                if(ContentManager.Instance.Contains(parentID) == false)
                                    {
                                    LoggingManager.Instance.Error("Child request missing parent {0:0000}", parentID);
                                    }

                                IContentItem citem = ContentManager.Instance[parentID];
                                if (citem != null)
                                    {
                                    try
                                        {
                                        // Recursion is on, so child folders on a stream location
                                        // path start their own page gets. The result lists only
                                        // the ids of new folders, because documents are not added
                                        // to it.
                                        var addedItemsResults = AddNewItemsToContentManager(stream, children, parentID, citem, true, opId);


                                        if(pageCursor != null)
                                            {
                                            // If we are listening for children and paging is active, or we got a full page of children back,
                                            // get the next page.
                                            if (citem.Contains(StorageTypes.Pst))
                                                {
                                                PSTFolder pstFolder = (PSTFolder)citem[StorageTypes.Pst];
                                                // The view comes from the application default view
                                                // id, then from CurrentView. With no view, the id -1
                                                // keys the paging session.
                                                int applicationDefaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(parentID);
                                                PSync.IView defaultView = HermesManager.Instance.LoadViewById(applicationDefaultViewId);
                                                if(defaultView == null)
                                                    defaultView = HermesManager.Instance.CurrentView == null ? null : HermesManager.Instance.CurrentView.Value.Value;

                                                bool pagingSessionActive = HermesManager.Instance.IsContinuousPagingActiveInViewSession(parentID, defaultView == null ? -1 : defaultView.getId());
                                                // The cursor is stored for the parent and view even
                                                // when no continuation follows, so a later page
                                                // request can resume from it.
                                                HermesManager.Instance.SetNextPageCursorForViewSession(parentID, defaultView == null ? -1 : defaultView.getId(), pageCursor);

                                                // A flat view always continues. Otherwise the next
                                                // page is requested when the folder is listening
                                                // during an active paging session, or when exactly
                                                // 100 new folders came back, and the document cap is
                                                // not yet reached. For example, 100 new folders
                                                // triggers a continuation, but 99 folders plus many
                                                // documents does not.
                                                if ((defaultView != null && defaultView.getIsFlat())
                                                    || (((pstFolder.IsListeningForChildDocuments && pagingSessionActive) || addedItemsResults.Count == 100) && IsDocumentCountBelowMaxDocumentsToDisplayOnNavigate(pstFolder)))
                                                    {
                                                    // Only operations created by the original GetChildItemsByPage call are "current"; the continuation
                                                    // may have been deferred while the interface moved on to another location.
                                                    if (HermesManager.Instance.IsOperationIdOnCurrentGetList(opId))
                                                        {
                                                        LoggingManager.Instance.Info("GetChildItemsByPage called AS A CONTINUATION.");
                                                        // The continuation keeps the persistence flag of the
                                                        // operation that started it.
                                                        var wasOriginalCallPersistent = HermesManager.Instance.IsOperationIdPersistentOnCurrentGetList(opId);
                                                        var rtnValue = stream.getChildItemsByPageContinue(pageCursor);
                                                        HermesManager.Instance.AddOperationIdToCurrentGetList(rtnValue.getId(), wasOriginalCallPersistent);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    catch (Exception ex)
                                        {
                                        LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. GetChildrenNotification. ");
                                        }
                                    }
                                }
                            }
                        // Removed after the continuation has been registered, so the new id is on
                        // the list before the old one leaves.
                        HermesManager.Instance.RemoveOperationIdFromCurrentGetList(opId);
                        });
                }
            catch (Exception ex)
                {
                LoggingManager.Instance.Error(ex, "ItemsObserver_GetChildrenNotification");
                }
            }

        /// <summary>
        /// Counts the items in the list that can have children.
        /// </summary>
        /// <param name="itemList"></param>
        /// <returns></returns>
        private int GetChildFolderCount(PSync.IItem_List itemList)
            {
            int count = 0;
            foreach (PSync.IItem item in itemList)
                {
                try
                    {
                    // everSupportsCanHaveChildren is tested first. An item also needs a non-null
                    // child query from supportsCanHaveChildren to count, which matches how
                    // AddNewItemsToContentManager picks folders.
                    if (HermesManager.Instance.BehaviorConsultant.everSupportsCanHaveChildren(item))
                        {
                        var supportsCanHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(item);
                        if (supportsCanHaveChildren.first && supportsCanHaveChildren.second != null)
                            count++;
                        }
                    }
                catch (Exception)
                    {
                    // An item that throws is logged and left out of the count rather than ending
                    // the loop.
                    LoggingManager.Instance.Warn(DebugTags.Internals, "Unable to evaluate a child item in the calculation for GetChildFolderCount().");
                    }
                }
            return count;
            }

        /// <summary>
        /// Maps each item id to the content manager id of its parent, creating any grouping folders that do not exist yet.
        /// </summary>
        /// <param name="cparent"></param>
        /// <param name="folderGroupingDictionary"></param>
        /// <returns></returns>
        private static Dictionary<int, Guid> MakeGroupingFoldersAndCreateParentDictionary(IContentItem cparent, Dictionary<int, List<String>> folderGroupingDictionary)
            {
            var idToContentManagerParentGuid = new Dictionary<int, Guid>();

            int groupingCount = 0;
            // Item ids are grouped by path, with the grouping names joined by '|'. For example,
            // {5:[A,B], 7:[A,B], 9:[]} becomes {"A|B":[5,7], "":[9]}.
            Dictionary<String, List<int>> groupingDictionary = new Dictionary<String, List<int>>(); // Invert the dictionary that we get from the service
            foreach (var itemIdToGroupingPairedValues in folderGroupingDictionary)
                {
                int itemId = itemIdToGroupingPairedValues.Key;
                // groupingCount keeps the depth of the last entry enumerated. All items are
                // expected to have the same depth.
                groupingCount = itemIdToGroupingPairedValues.Value.Count;
                string groupingConcatenation = string.Join("|", itemIdToGroupingPairedValues.Value).Trim();

                if (groupingDictionary.ContainsKey(groupingConcatenation))
                    groupingDictionary[groupingConcatenation].Add(itemId);
                else
                    {
                    List<int> groupings = new List<int>();
                    groupings.Add(itemId);
                    groupingDictionary.Add(groupingConcatenation, groupings);
                    }
                }

            Dictionary<String, Guid> updatedNavTreeDirs = new Dictionary<string, Guid>();
            if (groupingCount > 0)
                {
                // Load the existing grouping folders.
                foreach (IContentItem rootFolder in cparent.ChildFolders.Where(f => f.IsSpecialFolder))
                    {
                    updatedNavTreeDirs.Add(rootFolder.Name, rootFolder.ID);
                    if (groupingCount > 1)
                        {
                        foreach (IContentItem subFolder in rootFolder.ChildFolders.Where(f => f.IsSpecialFolder))
                            {
                            updatedNavTreeDirs.Add("" + rootFolder.Name + "|" + subFolder.Name, subFolder.ID);
                            }
                        }
                    }
                }
            foreach(var groupName in groupingDictionary.Keys)
                {
                // An empty path means the item has no grouping, so it is placed directly under
                // cparent.
                if (String.IsNullOrEmpty(groupName))
                    {
                    foreach (var groupNameItemId in groupingDictionary[groupName]) // item ids for 0 dirs
                        {
                        idToContentManagerParentGuid.Add(groupNameItemId, cparent.ID);
                        }
                    }
                else if(updatedNavTreeDirs.ContainsKey(groupName))
                    {
                    foreach (var groupNameItemId in groupingDictionary[groupName])
                        {
                        idToContentManagerParentGuid.Add(groupNameItemId, updatedNavTreeDirs[groupName]);
                        }
                    }
                else
                    {
                    // Create the dir
                    var createdDirGuid = AddGroupingFolder(cparent, groupName);
                    if (createdDirGuid != Guid.Empty)
                        updatedNavTreeDirs.Add(groupName, createdDirGuid);
                    if (updatedNavTreeDirs.ContainsKey(groupName))
                        {
                        foreach (var groupNameItemId in groupingDictionary[groupName])
                            {
                            idToContentManagerParentGuid.Add(groupNameItemId, updatedNavTreeDirs[groupName]);
                            }
                        }
                    }
                }

            return idToContentManagerParentGuid;
            }

        /// <summary>
        /// Creates the grouping folders for a "first|second" or "name" grouping path and returns the id of the innermost one.
        /// </summary>
        /// <param name="cparent"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        private static Guid AddGroupingFolder(IContentItem cparent, String parentPath)
            {
            Guid createdFolderId = Guid.Empty;
            Guid folderParentId = cparent.ID;
            int folderParentStoreId = 0;
            if (cparent.Contains(StorageTypes.SyncEngine))
                folderParentStoreId = (int)cparent[StorageTypes.SyncEngine].StoreItemID;

            // A two-part path reuses or creates the first-level folder. Every path then gets a new
            // folder named by its last part, placed under that first folder or directly under
            // cparent. A path with three or more parts gets only its last part, under cparent.
            string[] groupingNames = parentPath.Split("|".ToCharArray());
            if (groupingNames.Count() == 2)
                {
                string firstGrouping = groupingNames[0];
                // The first level is matched by name against all of cparent's child folders, not
                // only special ones.
                if (!cparent.ChildFolders.Any(f => f.Name == firstGrouping))
                    {
                    var firstFolder = new Galsarel.General.Content.ContentItem
                        {
                        Name = firstGrouping,
                        ParentID = cparent.ID
                        };
                    firstFolder.Attributes.Add(new Galsarel.General.Content.Attributes.SystemFolderAttribute());
                    // Grouping folders take store ids from GetNextGroupingFolderId. They are
                    // marked with SystemFolderAttribute, so later calls find them as special
                    // folders.
                    int firstFolderStoreId = HermesManager.Instance.GetNextGroupingFolderId();
                    var firstStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                        {
                        StoreParentID = folderParentStoreId,
                        StoreItemID = firstFolderStoreId,
                        Name = firstGrouping,
                        IsAccount = false,
                        Account = Guid.Empty
                        };
                    folderParentStoreId = firstFolderStoreId;
                    var baseImageID = firstStorageItem.BaseImageID;
                    firstFolder.Add(firstStorageItem);
                    firstFolder.Add(new Galsarel.Outlook.Content.PSTFolder
                        {
                        Name = firstGrouping,
                        ShowHomePage = true,
                        AlwaysShowHomePage = true
                        });
                    folderParentId = ContentManager.Instance.Add(firstFolder).ID;
                    }
                else
                    {
                    IContentItem existingFolder = cparent.ChildFolders.First(f => f.Name == firstGrouping);
                    folderParentId = existingFolder.ID;
                    // An existing first-level folder without SyncEngine storage leaves the store
                    // parent id at cparent's store id.
                    if (existingFolder.Contains(StorageTypes.SyncEngine))
                        folderParentStoreId = (int)existingFolder[StorageTypes.SyncEngine].StoreItemID;
                    }
                }

            // Split always returns at least one element, so this block runs for every path and
            // creates a new folder without checking for an existing one. Callers first look the
            // path up in updatedNavTreeDirs.
            if (groupingNames.Count() >= 1)
                {
                var groupingFolder = new Galsarel.General.Content.ContentItem
                    {
                    Name = groupingNames.Last(),
                    ParentID = folderParentId
                    };
                groupingFolder.Attributes.Add(new Galsarel.General.Content.Attributes.SystemFolderAttribute());
                var groupingStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                    {
                    StoreParentID = folderParentStoreId,
                    StoreItemID = HermesManager.Instance.GetNextGroupingFolderId(),
                    Name = groupingNames.Last(),
                    IsAccount = false,
                    Account = Guid.Empty
                    };
                var baseImageID = groupingStorageItem.BaseImageID;
                groupingFolder.Add(groupingStorageItem);
                groupingFolder.Add(new Galsarel.Outlook.Content.PSTFolder
                    {
                    Name = groupingNames.Last(),
                    ShowHomePage = true,
                    AlwaysShowHomePage = true
                    });
                createdFolderId = ContentManager.Instance.Add(groupingFolder).ID;
                }

            return createdFolderId;
            }

        private List<int> AddNewItemsToContentManager(PSync.IItemStream stream, PSync.IItem_List itemList, int parentItemId, IContentItem cparent, bool recursiveChildGet, int opId, PSync.Int_List tempIDs = null)
            {
            // Adds new folders and, where allowed, documents under cparent. It places folders into
            // view grouping folders, links pending stream items, recurses along stream location
            // paths, and ends with a SyncMaybeDone broadcast. It returns the store ids of the
            // folders it added.
            WarnDialogsAddingNewItems(parentItemId);

            List<int> addedItems = new List<int>();

            // If not explicitly requested and not a refresh by definition, and the parent item is not part of the path
            // to a stream location, exit the function.
            bool isInStreamLocationPath = HermesDirect.Instance.IsItemInThePathOfAStreamLocation(parentItemId);
            // A null stream means stream-location traversal. Such an add continues only for a
            // parent that was navigated or lies on a stream location path.
            if (stream == null && !HermesManager.Instance.HasNavigatedNode(parentItemId) && !isInStreamLocationPath)
                return addedItems;

                // Data for an operation that is no longer current is dropped, unless a refresh
                // exemption covers the parent or the parent lies on a stream location path.
                if (!HermesManager.Instance.IsOperationIdOnCurrentGetList(opId) && !HermesManager.Instance.IsAnAddExemptionForRefreshInEffectForLocation(parentItemId) && !isInStreamLocationPath)
                return addedItems;

            if (HermesManager.Instance.IsShuttingDown)
                return addedItems;

            bool listening = false;
            PSTFolder pstFolder = cparent.Contains(StorageTypes.Pst) ? cparent[StorageTypes.Pst] as PSTFolder : null;
            
            // Temp ids must match the children one for one. For example, 3 children with 2 temp
            // ids log an error and add nothing.
            if (tempIDs != null && tempIDs.Count > 0 && itemList.Count != tempIDs.Count)
                {
                LoggingManager.Instance.Error("Children and Temp ID counts do not match. {0} / {1}", itemList.Count, tempIDs.Count);
                return addedItems;
                }

            int childFolderCount = GetChildFolderCount(itemList);
            LoggingManager.Instance.Info("Processing new items arriving into the system. ParentFolder = \"{0}\". {1} folders out of {2} total items.", cparent.Name, childFolderCount, itemList.Count);

            try
                {
                // ChildFolderCountAtLeast only grows. The stored parent and the passed cparent are
                // both raised, and any failure here is ignored.
                IContentItem storedParent = ContentManager.Instance[cparent.ID];
                if (childFolderCount > storedParent.ChildFolderCountAtLeast)
                    {
                    storedParent.ChildFolderCountAtLeast = childFolderCount;
                    cparent.ChildFolderCountAtLeast = childFolderCount;
                    }
                }
            catch (Exception)
                {
                }

            PSync.IItem_List filteredItems = itemList;
            int applicationDefaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(parentItemId);
            PSync.IView currentView = HermesManager.Instance.LoadViewById(applicationDefaultViewId);
            if(currentView == null)
                currentView = HermesManager.Instance.CurrentView == null ? null : HermesManager.Instance.CurrentView.Value.Value;

            // The view's filter is applied only in traversal mode. If filtering throws, the
            // unfiltered list is used.
            if (stream == null)
                {
                try
                    {
                    if (currentView != null)
                        {
                        PSync.IItemQueryFilter viewFilter = currentView.getQuery().getFilter();
                        filteredItems = HermesManager.Instance.Hermes.getQueryManager().applyItemFilter(itemList, viewFilter);
                        }
                    }
                catch (Exception ex)
                    {
                    LoggingManager.Instance.Error(ex, "Error applying view's filter.");
                    }
                }

            var folderGroupings = new Dictionary<int, List<String>>(); // item id to folder grouping names
            var contentManagerParentIds = new Dictionary<int, Guid>(); // item id to content manager parent id
            var externalSortedFolders = new List<int>();

            foreach (var item in filteredItems)
                {
                if (HermesManager.Instance.BehaviorConsultant.everSupportsCanHaveChildren(item))
                    {
                    var supportsCanHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(item);
                    if (supportsCanHaveChildren.first && supportsCanHaveChildren.second != null)
                        externalSortedFolders.Add(item.getId());
                    }
                }

            // With a view, GetFolderGrouping decides both which ids count as folders and where
            // each one goes. Without a view, every folder goes directly under cparent with no
            // grouping.
            if (currentView != null)
                {
                int viewId = currentView.getId();
                folderGroupings = HermesDirect.Instance.GetFolderGrouping(externalSortedFolders, viewId);
                contentManagerParentIds = MakeGroupingFoldersAndCreateParentDictionary(cparent, folderGroupings);
                }
            else
                {
                foreach(int id in externalSortedFolders)
                    {
                    folderGroupings.Add(id, new List<String>());
                    contentManagerParentIds.Add(id, cparent.ID);
                    }
                }

            int loopCount = 0;
            foreach (var childItem in filteredItems)
                {
                if (HermesManager.Instance.IsShuttingDown)
                    return addedItems;

                try
                    {
                    int childId = childItem.getId();
                    // isFolder depends only on whether the id appears in folderGroupings. A
                    // folder-like item left out of the grouping result is not added.
                    bool isFolder = folderGroupings.ContainsKey(childId);
                    if (pstFolder != null)
                        {
                        listening = pstFolder.IsListeningForChildDocuments;
                        }
                    int tempId = -1;
                    // Temp ids are matched by position in the filtered list.
                    if (tempIDs != null && loopCount < tempIDs.Count)
                        tempId = tempIDs[loopCount];
                    loopCount++;

                    var itemDisplayName = CheckName(childItem.getDisplayName().std_str());
                    // A temp id links a placeholder to the real item: its pending upload is
                    // dropped and "temp|real" is broadcast, for example "7|1042".
                    if (tempId != -1)
                        {
                        UploadManager.Instance.PendingUploads.Remove(childItem.getDisplayName().std_str());
                        ViewMessenger.Broadcast(ViewMessage.TempItemIdUpdate, tempId.ToString() + "|" + childId.ToString());
                        }
                    else if (!HermesManager.Instance.IsOperationIdOnCurrentGetList(opId) && !HermesManager.Instance.IsAnAddExemptionForRefreshInEffectForLocation(parentItemId))
                        {
                        // this means we were in a race with the UI and that the UI has moved on to something else. We can ignore this event because
                        // this blob of data isn't what the user was last looking at.
                        return addedItems;
                        }

                    // A one-time discovery node for this item is replaced by the real item.
                    if (ContentManager.Instance.Contains(childId)
                        && ContentManager.Instance[childId].Contains(StorageTypes.Pst)
                        && ((PSTFolder)ContentManager.Instance[childId][StorageTypes.Pst]).IsOneTimeDiscoveryNode)
                        {
                        // PostOrderDelete removes the discovery node and what lies under it, so
                        // the real item is then created in its place.
                        ContentManager.Instance.PostOrderDelete(ContentManager.Instance[childId].ID);
                        }

                    if (!ContentManager.Instance.Contains(childId))
                        {
                        if (HermesManager.Instance.BehaviorConsultant.everSupportsCanHaveChildren(childItem))
                            {
                            if (isFolder)
                                {
                                LoggingManager.Instance.Debug(DebugTags.Internals, ">>>IO_GetChild Folder ({0:00000}:{1:00000}) {2} : {3}", parentItemId, childId, cparent.Name, itemDisplayName);

                                bool everCanUploadTo = false;
                                if (HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(childItem))
                                    {
                                    everCanUploadTo = true;
                                    }
                                Guid contentManagerParentId = contentManagerParentIds[childId];
                                var contentItem = new Galsarel.General.Content.ContentItem
                                    {
                                    Name = itemDisplayName,
                                    ParentID = contentManagerParentId,
                                    IsInvisible = this.IsFolderBlocked(itemDisplayName)
                                    };
                                var oneSyncStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                                    {
                                    Name = itemDisplayName,
                                    EverCanUploadTo = everCanUploadTo,
                                    StoreItemID = childId,
                                    StoreParentID = parentItemId
                                    };
                                var baseImageID = oneSyncStorageItem.BaseImageID;
                                contentItem.Add(oneSyncStorageItem);
                                string folderPrefix = string.Empty;
                                // The same prefix rule as in GetItemsNotification: the site prefix
                                // when the parent has no ParentID, the subsite prefix for
                                // subsites, and the folder prefix otherwise.
                                if (cparent.ParentID == Guid.Empty)
                                    folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Site);
                                else if(this.IsSubsite(childItem))
                                    folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Subsite);
                                else
                                    folderPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder);

                                // Subsites and top-level items show the SiteHomePage setting at
                                // all times. Other folders show their own web page only when
                                // UseWebView is on.
                                if (oneSyncStorageItem.IsSubSite || cparent.ParentID == Guid.Empty)
                                    {
                                    // Add a separate page for this site.
                                    contentItem.Add(new Galsarel.Outlook.Content.PSTFolder
                                        {
                                        Name = itemDisplayName,
                                        Prefix = folderPrefix,
                                        HomePage = LocalSettings.Value<String>("SiteHomePage"),
                                        ShowHomePage = true,
                                        AlwaysShowHomePage = true
                                        });
                                    }
                                else
                                    { 
                                    bool isStreamLocationTraversalMode = (stream == null);
                                    bool isStreamLocationCandidate = true;
                                    try
                                        {
                                        // The parent is a candidate only when it cannot be
                                        // uploaded to. If its SyncEngine storage cannot be read,
                                        // the folder is treated as not a candidate.
                                        isStreamLocationCandidate = cparent[StorageTypes.SyncEngine].EverCanUploadTo ? false : true;
                                        }
                                    catch (Exception)
                                        {
                                        isStreamLocationCandidate = false;
                                        }
                                    // The folder is hidden only in traversal mode, under a parent
                                    // that cannot be uploaded to, and when the folder itself lies
                                    // on a stream location path.
                                    bool IsHiddenFolder = isStreamLocationTraversalMode && isStreamLocationCandidate && HermesDirect.Instance.IsItemInThePathOfAStreamLocation(childId);

                                    contentItem.Add(new Galsarel.Outlook.Content.PSTFolder
                                        {
                                        Name = itemDisplayName,
                                        Prefix = folderPrefix,
                                        HomePage = HermesManager.Instance.GetFolderWebPageUrl(childItem),
                                        ShowHomePage = LocalSettings.Value<Boolean>("UseWebView", false),
                                        AlwaysShowHomePage = false,
                                        IsHidden = IsHiddenFolder
                                        });
                                    }
                                // Root item, set account assoc
                                if (cparent.ParentID == System.Guid.Empty)
                                    {
                                    int accountID = childItem.getAccount().getId();
                                    if (ContentManager.Instance.Contains(accountID))
                                        {
                                        IContentItem accCItem = ContentManager.Instance[accountID];
                                        if (accCItem != null)
                                            {
                                            contentItem.Attributes.Add(new Galsarel.General.Content.Attributes.RootAttribute
                                                {
                                                Account = accCItem.ID
                                                });
                                            (accCItem.Attributes[AttributeTypes.Account] as Galsarel.General.Content.Attributes.AccountAttribute).AssociatedRoots.Add(contentItem.ID);
                                            }
                                        }
                                    }
                                ContentManager.Instance.Add(contentItem);
                                // Only folder ids are returned. GetChildrenHandler compares their
                                // count with 100 to decide whether to page further.
                                addedItems.Add(childId);

                                // There are children registered in the content manager for this item that we cannot display if they were discovered first.
                                // This hash is populated when a stream location is being added and is indexed by item id
                                lock (ContentManager.Instance.UnlinkedStreamItems)
                                    {
                                    if (ContentManager.Instance.UnlinkedStreamItems.ContainsKey(childId))
                                        {
                                        // Each stored pair of stream id and location id is linked
                                        // to the new content item. The entry for this id is
                                        // removed under the lock, so the links are made only once.
                                        foreach (KeyValuePair<int, int> IDPair in ContentManager.Instance.UnlinkedStreamItems[childId])
                                            {
                                            int streamId = IDPair.Key;
                                            int locationId = IDPair.Value;
                                            ContentManager.Instance.UnlinkedStreamItems.Remove(childId);
                                            Galsarel.AddIn.ItemStreamsObserverEventHandlers.CreateItemStreamLocationLink(streamId, locationId, contentItem);
                                            }
                                        }
                                    }

                                // We only recurse if we know this node is in the path to a stream location in the sync engine.
                                if(recursiveChildGet && stream != null && HermesDirect.Instance.IsItemInThePathOfAnExistingOrPendingStreamLocation(childId))
                                    {
                                    var canHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(childItem);
                                    if (canHaveChildren.first && canHaveChildren.second != null)
                                        {
                                        var wasOriginalCallPersistent = HermesManager.Instance.IsOperationIdPersistentOnCurrentGetList(opId);
                                        var childDefaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(childItem);
                                        var view = HermesManager.Instance.LoadViewById(childDefaultViewId);
                                        if (view != null)
                                            {
                                            LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined (retrieved by id) as part of a recursive folder get from database.");
                                            var items_operation = stream.getChildItemsByPage(canHaveChildren.second, view);
                                            HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), wasOriginalCallPersistent);
                                            }
                                        else
                                            {
                                            // The view is picked as in GetItemsNotification: the
                                            // default from GetViews, then the first non-default
                                            // view, replaced by the application default id when
                                            // the service returns it, and finally
                                            // DefaultChildQuery.
                                            childItem.GetViews(HermesManager.Instance.BehaviorConsultant, HermesManager.Instance.ItemsObserver).ContinueWith((tsk) => {
                                                PSync.IView candidateView = tsk.Result?.Item1;
                                                IEnumerable<PSync.IView> nonDefaultAsyncViews = tsk.Result?.Item2;
                                                if (candidateView == null && nonDefaultAsyncViews != null && nonDefaultAsyncViews.Count() > 0)
                                                    candidateView = nonDefaultAsyncViews.First();
                                                if (candidateView != null)
                                                    {
                                                    if (childDefaultViewId != 0)
                                                        {
                                                        var appDefaultViewReturnedByService = tsk.Result?.Item2.FirstOrDefault(vw => vw.getId() == childDefaultViewId);
                                                        if (appDefaultViewReturnedByService != null)
                                                            candidateView = appDefaultViewReturnedByService;
                                                        }

                                                    LoggingManager.Instance.Info("GetChildItemsByPage called with a view defined as part of a recursive folder get from database.");
                                                    var items_operation = stream.getChildItemsByPage(canHaveChildren.second, candidateView);
                                                    HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), wasOriginalCallPersistent);
                                                    }
                                                else
                                                    {
                                                    LoggingManager.Instance.Info("GetChildItemsByPage called WITHOUT a view defined as part of a recursive folder get from database.");
                                                    var items_operation = stream.getChildItemsByPage(canHaveChildren.second, HermesManager.Instance.DefaultChildQuery);
                                                    HermesManager.Instance.AddOperationIdToCurrentGetList(items_operation.getId(), wasOriginalCallPersistent);
                                                    }
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        else if ((listening || tempId > -1) && IsDocumentCountBelowMaxDocumentsToDisplayOnNavigate(pstFolder)
                            || (currentView != null && currentView.getIsFlat()))
                            {
                            var contentItem = new Galsarel.General.Content.ContentItem
                                {
                                Name = itemDisplayName,
                                ParentID = cparent.ID,
                                IsInvisible = false
                                };
                            var oneSyncStorageItem = new Galsarel.Hermes.Content.SyncEngineItem()
                                {
                                Name = itemDisplayName,
                                EverCanUploadTo = false,
                                StoreItemID = childId,
                                StoreParentID = parentItemId
                                };
                            var baseImageID = oneSyncStorageItem.BaseImageID;
                                contentItem.Add(oneSyncStorageItem);
                            contentItem.Add(new Galsarel.Outlook.Content.PSTDocument { Name = itemDisplayName });
                                // Set the metadata
                            contentItem.GeneralProperties.Tags.Add(GetTagCollectionOfFileProperties(childItem, parentItemId));
                            if (contentItem.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
                                contentItem.Document = (String)contentItem.GeneralProperties[GeneralProperties.TagFileName].Data;
                            // Checked again just before the add, since building tags can take a
                            // while and shutdown may have begun.
                            if (HermesManager.Instance.IsShuttingDown)
                                return addedItems;

                            ContentManager.Instance.Add(contentItem);

                            // Remove any pending add evidence, which must have been created if we are here.
                            if (tempId >= 0 && ContentManager.Instance.PendingChanges.ContainsKey(tempId))
                                {
                                if (ContentManager.Instance.PendingChanges[tempId] == PendingAction.Add)
                                    {
                                    LoggingManager.Instance.Debug(DebugTags.General, "Removing pending add action from list {0}", tempId);
                                    ContentManager.Instance.PendingChanges.Remove(tempId);
                                    // The temporary item was renamed to its final name, so the new item is merged softly.
                                    ContentManager.Instance.PendingChanges.Add(childId, PendingAction.SoftMerge);
                                    }
                                else
                                    {
                                    LoggingManager.Instance.Debug(DebugTags.Internals, "IItem added without corresponding PendingAction = Add");
                                    }
                                }
                            }
                        }
                    else // We already have the child item, make sure it is visible
                        {
                        // An item that is already known is made visible again. Its name and
                        // properties are not changed here.
                        IContentItem existingItem = ContentManager.Instance[childId];
                        if (existingItem != null)
                            {
                            existingItem.Show(); // The item may have been made invisible
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    LoggingManager.Instance.Error("Unable to process adding a new item to ContentManager. Exception: {0}", ex.ToString());
                    }
                }

            if (cparent != null)
                {
                // The folder count is sent as both ItemsSync and ItemsTotal, with the text
                // SyncMaybeDone, so listeners can treat this parent's listing as possibly done.
                var msg = new SyncStatusMessage { Stream = cparent, StreamName = cparent.Name, StreamID = parentItemId.ToString(), ItemsSync = childFolderCount, ItemsTotal = childFolderCount, OperationID = opId, Text = "SyncMaybeDone" };
                ViewMessenger.Broadcast(ViewMessage.Informational_SyncProgress, msg);
                }

            return addedItems;
            }


        private void WarnDialogsAddingNewItems(int parentItemId)
            {
            // The broadcast goes out only when a loading window exists and it shows this location.
            // BeforeAddNewItems reaches the Outlook controller, which hides that window before
            // items are added.
            if (PSTManager.Instance.loadingWindowVM != null && PSTManager.Instance.loadingWindowVM.getLocationID() == parentItemId)
                {
                LoggingManager.Instance.Debug("ItemsObserverHandler::WarnDialogsAddingNewItems - Broadcast ViewMessage.BeforeAddNewItems (to hide Loading Window)");
                ViewMessenger.Broadcast(ViewMessage.BeforeAddNewItems, parentItemId, ViewTarget.OutlookController);
                }
            }
        #endregion Event Handlers
        }
    }

/*
 * Runs the add-in's side of the sync engine through one shared instance that logs in, hooks
 * observer handler sets and view-message handlers, and turns UI requests into engine calls made
 * through HermesManager. Stream messages open WPF dialogs on the dispatcher, resolve a stream by
 * display name or id, and add or remove item locations after isItemAlreadyInStream, which runs one
 * location query at a time behind a semaphore. Sync can start for the engine, one item or one
 * account, and operations are registered with HermesManager for tracking. Configuration migration
 * runs on a background task that polls HermesManager until location migration ends or the wait
 * runs out. Connect hooks the handlers; Shutdown disconnects the seven observer sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;

using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Controls;
using Galsarel.Hermes;
using Galsarel.Hermes.DataViews;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes.Interfaces.Enums;
using ZenvoLin;
using ZenvoLin.Client;
using Galsarel.Diagnostics.Client;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Sync = ZenvoLin;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.PST;
using Galsarel.Direct.Hermes;
using Galsarel.Outlook.UI;
using Galsarel.Outlook.Streams;
using Galsarel.General.Messenger;
using Galsarel.AddIn.Migration;
using Galsarel.General.Configuration;
using Galsarel.Metadata;
using static Galsarel.Metadata.NameConflictEditor;

namespace Galsarel.AddIn
{
    /// <summary>
    /// This manages the SyncEngine.
    /// </summary>
    public class SyncEngineManager
    {
        /// <summary>
        /// The seven handler sets are created with the instance, connected by Connect and
        /// disconnected by Shutdown in the same order.
        /// </summary>
        private AccountObserverEventHandlers m_accountObserver = new AccountObserverEventHandlers();
        private AppObserverEventHandlers m_appObserver = new AppObserverEventHandlers();
        private ConfigurationObserverEventHandlers m_configurationObserver = new ConfigurationObserverEventHandlers();
        private ItemsObserverEventHandlers m_itemsObserver = new ItemsObserverEventHandlers();
        private ItemStreamsObserverEventHandlers m_itemStreamsObserver = new ItemStreamsObserverEventHandlers();
        private SyncObserverEventHandlers m_syncObserver = new SyncObserverEventHandlers();
        private UploadManagerEventHandlers m_uploadManager = new UploadManagerEventHandlers();

        /// <summary>
        /// Every action passed to QueueTaskForSequentialProcessing is started through this factory,
        /// so it runs on _lclTaskScheduler rather than the default scheduler.
        /// </summary>
        private TaskFactory _taskFactory;
        /// <summary>
        /// Created once in the private constructor with a concurrency level of one; the factory
        /// above is its only user in this class.
        /// </summary>
        private LimitedConcurrencyLevelTaskScheduler _lclTaskScheduler;

        /// <summary>
        /// Singleton instance of the manager.
        /// </summary>
        private static SyncEngineManager m_singleton = new SyncEngineManager();
        /// <summary>
        /// Private, so the static field initializer makes the only instance and callers reach it
        /// through Instance.
        /// </summary>
        private SyncEngineManager()
        {
            // Queued work runs one item at a time, in order.
            _lclTaskScheduler = new LimitedConcurrencyLevelTaskScheduler(1);
            // A TaskFactory built on a scheduler applies that scheduler to every StartNew call,
            // which ties queued actions to the one-at-a-time ordering.
            _taskFactory = new TaskFactory(_lclTaskScheduler);
        }
        /// <summary>
        /// Returns the instance built by the static initializer, so every caller shares the same
        /// task queue, semaphore and handler sets.
        /// </summary>
        public static SyncEngineManager Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// Maps a Guid to a NameConflictEditor.EditAction. No other member of this class reads or
        /// writes it; callers get the same dictionary object by reference through the property
        /// below.
        /// </summary>
        private Dictionary<Guid, EditAction> _savedNameConflictAction = new Dictionary<Guid, EditAction>();
        public Dictionary<Guid, EditAction> SavedNameConflictActions
        {
            get { return _savedNameConflictAction; }
        }

        #region Startup
        /// <summary>
        /// This is used to startup the manager.
        /// </summary>
        public async Task Startup()
        {
            // Each pass clears the flag first and sets it again only when Login returns false, so
            // the loop repeats until Login returns true.
            bool stillAttempting = true;
            while (stillAttempting)
            {
                stillAttempting = false;

                // The loop adds no counter or delay of its own; it ends when Login returns true,
                // or when Login throws and the exception leaves Startup.
                bool shouldContinue = await HermesManager.Instance.Login();
                if (!shouldContinue)
                {
                    // The SSO account wasn't able to login. Tell login attempt loop to prompt again.
                    stillAttempting = true;
                }
            }
        }
        #endregion

        #region Message handling

        private object _addItemsToRecentsLock = new object();

        /// <summary>
        /// Registered in Connect for four stream messages. Each case either opens a dialog or
        /// starts an engine request; any other message falls through the switch with no effect.
        /// </summary>
        void MessageHandler(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.MSG_NEWSTREAM:
                    // AddStream is async void, so this handler returns while the name prompt and
                    // stream creation are still pending.
                    AddStream();
                    break;
                case ViewMessage.MSG_ADDITEMTORECENTS:
                    // The type check makes non-content payloads a no-op; the recents update itself
                    // runs on a thread-pool task.
                    if (e.Data is IContentItem)
                        AddItemToRecentsAsync(e.Data as IContentItem);
                    break;
                case ViewMessage.MSG_ADD_SYNCENGINEITEM_TO_STREAM:
                    // Only content items with a Hermes storage entry whose StoreItem is a TItem
                    // get to the stream picker.
                    var ci = e.Data as IContentItem;

                    if (ci != null && ci.Contains(StorageTypes.Hermes))
                    {
                        var siStore = ci[StorageTypes.Hermes] as ISyncEngineItem;
                        var it = siStore.StoreItem as TItem;
                        // Stays empty unless the dialog is accepted; the empty string is what
                        // marks a cancelled picker below.
                        string streamPath = "";

                        if (it == null) break;

                        // Dispatcher.Invoke is synchronous, so this thread waits for the modal
                        // picker to close and streamPath is final when Invoke returns. The window
                        // is built inside the delegate so it is created on the UI thread.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            var vm = new StreamPickerWindowVM();
                            var win = new StreamPickerWindow()
                            {
                                DataContext = vm,
                                Topmost = true,
                                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                            };

                            // ShowDialog returns bool?; only true copies the selected path, while
                            // false or null leave streamPath empty.
                            var res = win.ShowDialog();
                            if (res == true)
                                streamPath = vm.Selection.Path;
                        }));

                        // The chosen path is handed on as the stream name, and AddItemToStream
                        // looks it up by exact display-name match, creating a stream with that
                        // name when none matches.
                        if (streamPath != "")
                        {
                            var field = it.Field;
                            AddItemToStream(field, streamPath);
                        }

                        // The Hermes storage entry is released once the picker has closed and the
                        // add request, if any, has been started.
                        siStore.Release();
                    }
                    break;
                case ViewMessage.MSG_ITEM_DELETED:
                    // Walks up the parent chain from the deleted item to the nearest ancestor that
                    // ContentManager holds and that is a stream. Example: item, then folder, then
                    // stream: the first pass finds the folder, which is not a stream, so the walk
                    // moves to the folder; the second pass finds the stream and breaks with it
                    // kept.
                    var deletedCItem = e.Data as IContentItem;
                    IContentItem deletedCItemParent = null;
                    var currentCItem = deletedCItem;
                    while (currentCItem.ParentID != Guid.Empty && ContentManager.Instance.Contains(currentCItem.ParentID))
                    {
                        deletedCItemParent = ContentManager.Instance[currentCItem.ParentID];
                        if (deletedCItemParent.IsStream) break;

                        currentCItem = deletedCItemParent;
                        // Cleared on every non-stream step, so a walk that ends at Guid.Empty or
                        // at a parent ContentManager doesn't hold leaves null and nothing is
                        // removed.
                        deletedCItemParent = null;
                    }
                    if (deletedCItemParent != null)
                        RemoveItemFromStream(deletedCItem, deletedCItemParent.Name);
                    break;
            }
        }
        #endregion

        #region Connect
        /// <summary>
        /// Attaches the observer handler sets to the engine's observers and takes this class's
        /// view messages; Shutdown detaches them.
        /// </summary>
        public void Connect()
        {
            // Both registrations use ViewTarget.Streams: the first sends the four stream messages
            // to MessageHandler, the second sends the two uncheck messages to LocationUnchecked.
            ViewMessenger.Register(ViewTarget.Streams, MessageHandler, ViewMessage.MSG_NEWSTREAM, ViewMessage.MSG_ADDITEMTORECENTS,
                ViewMessage.MSG_ADD_SYNCENGINEITEM_TO_STREAM, ViewMessage.MSG_ITEM_DELETED);
            ViewMessenger.Register(ViewTarget.Streams, LocationUnchecked, ViewMessage.UncheckLocationNavigator, ViewMessage.InnerItemUncheckRootLocation);
            // The same seven sets are disconnected by Shutdown in this order.
            m_accountObserver.Connect();
            m_appObserver.Connect();
            m_configurationObserver.Connect();
            m_itemsObserver.Connect();
            m_itemStreamsObserver.Connect();
            m_syncObserver.Connect();
            m_uploadManager.Connect();
        }
        #endregion

        #region Shutdown
        /// <summary>
        /// This is called to shutdown.
        /// </summary>
        public void Shutdown()
        {
            LoggingManager.Instance.Debug(DebugTags.Sync, "Shutdown");

            // Disconnects the observer sets in the order Connect connected them; the view-message
            // registrations are not touched here.
            m_accountObserver.Disconnect();
            m_appObserver.Disconnect();
            m_configurationObserver.Disconnect();
            m_itemsObserver.Disconnect();
            m_itemStreamsObserver.Disconnect();
            m_syncObserver.Disconnect();
            m_uploadManager.Disconnect();
        }
        #endregion

        /// <summary>
        /// Prompts for a name on the UI thread, asks HermesManager to create the stream with it,
        /// then tells the stream pane. Being async void, it gives callers nothing to await.
        /// </summary>
        public async void AddStream()
        {
            var newStreamVM = new Galsarel.Outlook.Streams.NewStreamVM();

            bool? result = null;
            // Invoke blocks until the modal prompt closes, so result holds the dialog outcome
            // before the check below.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                var win = new Galsarel.Outlook.UI.NamePromptWindow();
                win.Topmost = true;
                win.DataContext = newStreamVM;
                // The view model's events close the window through OnOK and OnCancel; the finally
                // removes both handlers even if ShowDialog throws, so the model keeps no link to
                // the closed window.
                newStreamVM.OnAddStream += win.OnOK;
                newStreamVM.OnCancel += win.OnCancel;
                try
                {
                    win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    result = win.ShowDialog();
                }
                finally
                {
                    newStreamVM.OnAddStream -= win.OnOK;
                    newStreamVM.OnCancel -= win.OnCancel;
                }
            }));

            // Only an accepted prompt creates the stream, and MSG_STREAMADDED goes out after the
            // engine call has completed.
            if (result == true)
            {
                await HermesManager.Instance.AddStream(newStreamVM.Name);
                ViewMessenger.Broadcast(ViewMessage.MSG_STREAMADDED, ViewTarget.StreamPane);
            }
        }

        /// <summary>
        /// Returns void despite the name: the work runs on a thread-pool task whose Task is
        /// discarded, so the caller can neither wait for it nor see its failures.
        /// </summary>
        public void AddItemToRecentsAsync(IContentItem ci)
        {
            Task.Run(async () =>
            {
                await AddItemToRecents(ci);
            });
        }

        /// <summary>
        /// Acts only when the content item has a Hermes entry whose StoreItem is a TItem; the
        /// engine item in Field is sent as a one-element list.
        /// </summary>
        public async Task AddItemToRecents(IContentItem ci)
        {
            if (ci.Contains(StorageTypes.Hermes))
            {
                var st = ci[StorageTypes.Hermes] as ISyncEngineItem;
                var item = st.StoreItem as TItem;
                if (item == null) return;
                var field = item.Field;

                IList<IItem> items = new List<IItem>();
                items.Add(field);

                // The account's login is undeferred before the recents request goes to
                // HermesManager.
                HermesManager.Instance.UndeferLogin(field.getAccount());

                await HermesManager.Instance.AddItemsToRecents(items);
            }
        }

        /// <summary>
        /// This is used to queue up some code.  Delegates passed in to this routine should be quick and not call the web service.
        /// </summary>
        public void QueueTaskForSequentialProcessing(Action action)
        {
            // Once HermesManager reports it is shutting down, actions are dropped without running
            // instead of being queued.
            if (HermesManager.Instance.IsShuttingDown) return;

            // The returned Task is discarded. Because the scheduler runs one action at a time, a
            // slow or blocking delegate holds up everything queued after it, which is why the
            // summary asks for quick delegates.
            _taskFactory.StartNew(action);
        }

        #region StartSyncing
        /// <summary>
        /// This is used to start syncing.
        /// </summary>
        public void StartSyncing()
        {
            // Local settings are saved before the engine starts syncing; a startSync exception is
            // logged and swallowed, so the caller gets no signal that sync did not start.
            LocalSettings.Instance.SaveSettings();
            LoggingManager.Instance.Debug(DebugTags.Sync, "StartSyncing");

            try
            {
                HermesManager.Instance.Hermes.startSync();
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Error(ex, "Attempted to start sync engine syncing.");
            }
        }

        /// <summary>
        /// This is used to start syncing a specific item.
        /// </summary>
        /// <param name="itemId">The id of the item to start syncing.</param>
        public void StartSyncingItem(Int32 itemId, bool shouldTrackOperation = false)
        {
            // An id that HermesManager can't load yields null, and then no sync is started.
            IItem item = HermesManager.Instance.LoadItemById(itemId);
            if (item != null)
                StartSyncingItem(item, shouldTrackOperation);
        }

        /// <summary>
        /// This is used to start syncing a specific item.
        /// </summary>
        /// <param name="item">The item to start syncing.</param>
        public void StartSyncingItem(IItem item, bool shouldTrackOperation = false)
        {
            LoggingManager.Instance.Debug(DebugTags.Sync, "StartSyncingItem");

            try
            {
                // The behavior consultant returns a pair: first says the item supports refresh
                // sync, second is the facet. If either is missing the method does nothing and logs
                // nothing.
                SupportsCanItemRefreshSync supportsCanItemRefreshSync = HermesManager.Instance.BehaviorConsultant.supportsCanItemRefreshSync(item);

                if (supportsCanItemRefreshSync.first && supportsCanItemRefreshSync.second != null)
                {
                    // The new operation's id is then recorded in HermesManager: the item is
                    // exempted from refresh for adds, the operation is listed as an active Manual
                    // sync, the node is marked navigated, and the id joins the current get list.
                    IOperation operation = HermesManager.Instance.Hermes.getSyncManager().startItemRefreshSync(supportsCanItemRefreshSync.second);

                    HermesManager.Instance.AddToRefreshExemptionListForAdds(item.getId());
                    HermesManager.Instance.AddToActiveSyncOperations(operation.getId(), SyncType.Manual);

                    HermesManager.Instance.MarkNodeNavigated(item.getId());

                    HermesManager.Instance.AddOperationIdToCurrentGetList(operation.getId(), true);

                    // Only callers that pass true have the operation added to
                    // SyncOperationsToTrack.
                    if (shouldTrackOperation)
                    {
                        HermesManager.Instance.SyncOperationsToTrack.Add(operation);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any engine failure in this method is logged with the item's display name and
                // swallowed.
                LoggingManager.Instance.Error(ex, "Attempted to start sync engine syncing on a specific item: {0}", item.getDisplayName().std_str());
            }
        }

        /// <summary>
        /// This is used to start syncing a specific account.
        /// </summary>
        /// <param name="accountId">The id of the account to start syncing.</param>
        public async Task StartSyncingAccount(Int32 accountId, bool shouldTrackOperation = false)
        {
            // Awaits the account lookup; a null account means nothing is started. The account
            // overload it calls starts the sync and returns without waiting for it to finish.
            IAccount account = await HermesManager.Instance.LoadAccountById(accountId);
            if (account != null)
                StartSyncingAccount(account, shouldTrackOperation);
        }

        /// <summary>
        /// This is used to start syncing a specific account.
        /// </summary>
        /// <param name="account">The account to start syncing.</param>
        public void StartSyncingAccount(IAccount account, bool shouldTrackOperation = false)
        {
            LoggingManager.Instance.Debug(DebugTags.Sync, "StartSyncingAccount");

            try
            {
                // Recorded as SyncType.Account, while single-item syncs above are recorded as
                // SyncType.Manual.
                IOperation operation = HermesManager.Instance.Hermes.getSyncManager().startSync(account);
                HermesManager.Instance.AddToActiveSyncOperations(operation.getId(), SyncType.Account);

                if (shouldTrackOperation)
                {
                    HermesManager.Instance.SyncOperationsToTrack.Add(operation);
                }
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Error(ex, "Attempted to start sync engine syncing on a specific account: {0}", account.getDisplayName().std_str());
            }
        }
        #endregion

        /// <summary>
        /// Runs on a thread-pool task: gathers every migratable configuration, drops those already
        /// present, and goes on only when something is left and no location migration is running,
        /// after the user agrees.
        /// </summary>
        public void StartConfigurationMigration()
        {
            Task.Run(() =>
            {
                var mc = MigrationUtil.FindAllMigratableConfiguration();
                MigrationUtil.RemoveConfigurationsThatAlreadyExist(mc);

                if (!mc.IsEmpty() && !HermesManager.Instance.IsLocationMigrationInProgress())
                {
                    bool shouldMigrate = false;
                    // Invoke blocks the background task until the pane returns the user's answer;
                    // a declined prompt ends the task with configurations unmigrated and nothing
                    // logged.
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {   
                        var migratePrevVersionTile = Notifications.Dialogs.MigratePreviousVersionDialog();
                        shouldMigrate = NotificationManager.Instance.ShowPaneWithTile(PaneType.Default, migratePrevVersionTile);
                    }));

                    if (shouldMigrate)
                    {
                        // The counts are taken after existing configurations were removed, so they
                        // cover only new sites and new locations.
                        LoggingManager.Instance.Info("Legacy Email Manager configurations found to migrate. These resolve to {0} new sites and {1} new locations after taking into account what's already been pushed from console.", mc.Sites.Count, mc.FavoriteLocations.Count);

                        var statusMsg = new SyncStatusMessage
                        {
                            StreamName = "MigrationMessagesBlaBlaBla",
                            StreamID = "MigrationMessagesBlaBlaBla",
                            Text = "MigrationMessagesBlaBlaBla"
                        };
                        // The status message goes out before migration starts and the completion
                        // message after polling ends, so the UI shows progress for the whole wait.
                        ViewMessenger.Broadcast(ViewMessage.MSG_SYNCOPERATION_STATUS, statusMsg);

                        // StartMigration returns while HermesManager still reports migration in
                        // progress, which the loop below polls.
                        MigrationUtil.StartMigration(mc);

                        // Each pass sleeps 500 ms before checking, so even a migration already
                        // finished costs at least one sleep. On the last pass, i = 2999, a
                        // still-running migration logs its pending locations as an error and the
                        // code carries on as if it had finished.
                        for (int i = 0; i < 3000; i++) // 3000 * 500 = 25 min.
                        {
                            System.Threading.Thread.Sleep(500);
                            if (!HermesManager.Instance.IsLocationMigrationInProgress())
                                break;

                            if (i == (3000 - 1))
                            {
                                LoggingManager.Instance.Error("Unable to migrate the following inaccessible locations from a previous version of the application: {0}", HermesManager.Instance.PendingNewLocations);
                            }
                        }
                        // A further half second passes in every case before the completion
                        // broadcast.
                        System.Threading.Thread.Sleep(500);

                        var statusMessageComplete = new SyncStatusMessage
                        {
                            StreamName = "MigrationMessagesBlaBlaBla",
                            StreamID = "MigrationMessagesBlaBlaBla",
                            Text = "MigrationMessagesBlaBlaBla"
                        };
                        ViewMessenger.Broadcast(ViewMessage.MSG_SYNCOPERATION_COMPLETE, statusMessageComplete);

                        // The configurations are archived after the completion message, including
                        // after a timed-out wait.
                        MigrationUtil.ArchiveXmlMigratableConfigurations();
                    }
                }
                else
                {
                    LoggingManager.Instance.Info("No legacy Email Manager configurations found to migrate that have not already been pushed from console.");
                }
            });
        }

        /// <summary>
        /// Same flow as StartConfigurationMigration, but it reads only the XML migratable
        /// configurations and starts without asking the user.
        /// </summary>
        public void StartConfigurationMigrationUpdate()
        {
            Task.Run(() =>
            {
                var mc = MigrationUtil.FindXmlMigratableConfiguration();
                MigrationUtil.RemoveConfigurationsThatAlreadyExist(mc);

                // Proceeds only when configurations remain after removing existing ones and no
                // location migration is already running.
                if (!mc.IsEmpty() && !HermesManager.Instance.IsLocationMigrationInProgress())
                {
                    LoggingManager.Instance.Info("Configurations found to update. These resolve to {0} new sites and {1} new locations after taking into account what's already been pushed from console.", mc.Sites.Count, mc.FavoriteLocations.Count);

                    var statusMsg = new SyncStatusMessage
                    {
                        StreamName = "MigrationMessagesBlaBlaBla",
                        StreamID = "MigrationMessagesBlaBlaBla",
                        Text = "MigrationMessagesBlaBlaBla"
                    };
                    ViewMessenger.Broadcast(ViewMessage.MSG_SYNCOPERATION_STATUS, statusMsg);

                    MigrationUtil.StartMigration(mc);

                    // Polls every 500 ms until migration ends; if it is still running on the last
                    // pass, i = 2999, the pending locations are logged as an error.
                    for (int i = 0; i < 3000; i++) // 3000 * 500 = 25 min.
                    {
                        System.Threading.Thread.Sleep(500);
                        if (!HermesManager.Instance.IsLocationMigrationInProgress())
                            break;

                        if (i == (3000 - 1))
                        {
                            LoggingManager.Instance.Error("Unable to update the following inaccessible locations: {0}", HermesManager.Instance.PendingNewLocations);
                        }
                    }
                    System.Threading.Thread.Sleep(500);

                    var statusMessageComplete = new SyncStatusMessage
                    {
                        StreamName = "MigrationMessagesBlaBlaBla",
                        StreamID = "MigrationMessagesBlaBlaBla",
                        Text = "MigrationMessagesBlaBlaBla"
                    };
                    ViewMessenger.Broadcast(ViewMessage.MSG_SYNCOPERATION_COMPLETE, statusMessageComplete);

                    // Archiving runs after every update that found something, whether or not the
                    // wait timed out.
                    MigrationUtil.ArchiveXmlMigratableConfigurations();
                }
                else
                {
                    LoggingManager.Instance.Info("No Email Manager configurations found to update that have not already been pushed from console.");
                }
            });
        }

        /// <summary>
        /// This is used to remove a specific account.
        /// </summary>
        /// <param name="account">The account to remove.</param>
        public void RemoveAccount(IAccount account)
        {
            // Asks the account manager for its removal facet; canRemove gives null when the
            // account can't be removed, which makes the call a no-op. A removable account is sent
            // as a one-element list.
            LoggingManager.Instance.Debug(DebugTags.Sync, "RemoveAccount");

            try
            {
                //Remove the account from hermes
                SupportsCanRemoveAccountsFrom supportsCanRemoveAccountsFrom = HermesManager.Instance.Hermes.getAccountManager().supportsCanRemoveAccounts();
                if (supportsCanRemoveAccountsFrom != null && supportsCanRemoveAccountsFrom.first && supportsCanRemoveAccountsFrom.second != null)
                {
                    IntHandleRemovalOperation removalOp = supportsCanRemoveAccountsFrom.second.canRemove(account.getId());
                    if (removalOp != null)
                    {
                        IntHandleRemovalOperation_List removalOpList = new IntHandleRemovalOperation_List();
                        removalOpList.Add(removalOp);
                        supportsCanRemoveAccountsFrom.second.remove(removalOpList);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the account's display name and swallowed.
                LoggingManager.Instance.Error(ex, "Attempted to remove a specific account: {0}", account.getDisplayName().std_str());
            }
        }

        /// <summary>
        /// Looks up the content item by id in RawItems and does nothing for an unknown id. Its
        /// folder descendants that have a Hermes entry are removed, or hidden when the engine
        /// reports them in the path of a stream location; descendants with no Hermes entry are left
        /// as they are.
        /// </summary>
        public void RemoveChildFoldersRecursive(object id)
        {
            if (ContentManager.Instance.RawItems.ContainsKey(id))
            {
                var contentItem = ContentManager.Instance.RawItems[id];

                // The ids are gathered into this list first, so ContentManager entries are removed
                // only after the walk over the folder tree is done.
                var lc = new List<object>();

                ContentManager.Instance.AddFolderChildrenToList(lc, contentItem);

                foreach (var f in lc)
                {
                    var cFolder = ContentManager.Instance[f];
                    if (cFolder.Contains(StorageTypes.Hermes))
                    {
                        var syncFolder = cFolder[StorageTypes.Hermes];
                        int fId = (int)syncFolder.StoreItemID;
                        if (!HermesDirect.Instance.IsItemInThePathOfAStreamLocation(fId))
                        {
                            // Remove the content item.
                            ContentManager.Instance.Remove(f);
                        }
                        else
                        {
                            ContentManager.Instance.Hide(f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears a folder's cached children, picks a view, starts a view session, applies the view
        /// to the Outlook explorer and asks the engine for the child items again. It is async void,
        /// so callers can't await it.
        /// </summary>
        public async void RefreshFolderContents(int itemId)
        {
            // Nothing happens when the id is unknown or the folder has no Hermes entry holding a
            // TItem with a Field.
            var cf = ContentManager.Instance[itemId];
            if (cf != null)
            {
                IItem field = null;

                if (cf.Contains(StorageTypes.Hermes))
                {
                    var siStore = cf[StorageTypes.Hermes] as ISyncEngineItem;
                    if (siStore != null)
                    {
                        var storeItem = siStore.StoreItem as TItem;
                        if (storeItem != null && storeItem.Field != null)
                        {
                            field = storeItem.Field;
                        }
                    }
                }

                if (field != null)
                {
                    var account = field.getAccount();

                    // Find the default view for this folder.

                    HermesManager.Instance.UndeferLogin(account); // Required for completion of view properties operations.

                    // Child folders go first, then child documents, then the PST folder is made
                    // actual and the child-folder count is reset to 0, so the child fetch at the
                    // end fills an emptied folder.
                    RemoveChildFoldersRecursive(cf.ID);

                    foreach (var ccf in cf.ChildDocuments)
                        ContentManager.Instance.Remove(ccf.ID);

                    // When the PST entry isn't an IPSTFolder the as-cast yields null and
                    // MakeActual is skipped.
                    var pstFolder = cf[StorageTypes.PST] as IPSTFolder;
                    if (pstFolder != null)
                        pstFolder.MakeActual();

                    cf.ChildFolderCountAtLeast = 0;

                    // The view is the application default for the item or its parent. If that id
                    // can't be loaded, the views for the item are fetched and the one marked
                    // IsDefault is used; with neither, no view session starts.
                    var viewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(field);

                    IView pview = HermesManager.Instance.LoadViewById(viewId);
                    if (pview == null)
                    {
                        // ConfigureAwait(true) resumes on the captured context, so the later view
                        // and Outlook explorer updates run where the method started.
                        var l = await HermesManager.Instance.GetViewsForItem(field, viewId).ConfigureAwait(true);

                        var v = l.Find(vv => vv.IsDefault);
                        if (v != null)
                            pview = v.View;
                    }

                    if (pview != null)
                    {
                        List<ViewProperty> l = null;
                        List<ViewPropertySort> s = null;
                        List<ViewPropertyGroupBy> g = null;

                        // The column, sort and group-by lists filled here are the ones passed to
                        // FolderView.SetupBasicView below.
                        HermesManager.Instance.GetViewProperties(pview, out l, out s, out g);

                        // HermesManager is told which folder is of interest, a new session starts
                        // for this folder and view, and CurrentView pairs the folder id with the
                        // view.
                        HermesManager.Instance.TopInterestedFolder = itemId;
                        HermesManager.Instance.StartNewViewSession(itemId, pview.getId());
                        HermesManager.Instance.CurrentView = new KeyValuePair<Int32, IView>(itemId, pview);

                        // The Outlook view is applied only when the folder has a PST entry with a
                        // StoreItem; a failure is logged and does not stop the child fetch.
                        if (cf.Contains(StorageTypes.PST))
                        {
                            var pstFolder2 = cf[StorageTypes.PST] as IPSTFolder;
                            if (pstFolder2.StoreItem != null)
                            {
                                try
                                {
                                    var ov = FolderView.SetupBasicView(pstFolder2.StoreItem, l, s, g);
                                    // Explicit refresh of folder.
                                    if (ov != null)
                                    {
                                        HostAddIn.Application.ActiveExplorer().CurrentView = ov;
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    LoggingManager.Instance.Error(ex, "Unable to set the current Outlook view for the selected location. ");
                                }
                            }
                        }
                    }

                    // The child fetch starts whether or not a view was found.
                    HermesManager.Instance.StartGetChildItemsForParent(field, false);

                    field = null;
                    pview = null;
                }
            }
        }
        #region GetAccounts/Streams

        /// <summary>
        /// Fires a request for all accounts.
        /// </summary>
        public void GetAccounts()
        {
            // Only fires the request: the accounts come back through HermesManager's
            // AccountObserver, not from this method.
            LoggingManager.Instance.Debug(DebugTags.Sync, "GetAccounts");

            HermesManager.Instance.Hermes.getAllAccounts(HermesManager.Instance.AccountObserver);
        }

        /// <summary>
        /// Fires a request for all streams.
        /// </summary>
        public void GetStreams()
        {
            LoggingManager.Instance.Debug(DebugTags.Sync, "GetStreams");

            // The returned result is not used here; the streams reach HermesManager's
            // ItemStreamsObserver. GetStreamByName awaits the same call when it needs the list.
            HermesManager.Instance.Hermes.getAllItemStreams(HermesManager.Instance.ItemStreamsObserver);
        }
        #endregion

        /// <summary>
        /// Turns a menu parameter into a provider name and starts the add-account flow for each
        /// provider whose display name matches exactly, case included. Example:
        /// "AddSite-SharePoint" becomes "SharePoint", and "AddSite-" becomes empty and then falls
        /// back to "SharePoint". Replace removes every occurrence of the prefix text, not just the
        /// leading one.
        /// </summary>
        public void AddSites_Handler(object sender, object parameter)
        {
            IProvider_List supportedProviders = HermesManager.Instance.Hermes.getServiceProviders();
            string providerName = parameter.ToString();

            if (providerName.StartsWith("AddSite-"))
            {
                //this is a provider name from the menu choice
                providerName = providerName.Replace("AddSite-", "");
            }

            //if a default is not included in the call go with SharePoint
            if (string.IsNullOrEmpty(providerName)) providerName = "SharePoint";

            // A name that matches no provider does nothing; canAdd may return null for a provider,
            // and then no add is requested.
            foreach (IProvider curProvider in supportedProviders)
            {
                if (curProvider.getDisplayName().std_str() == providerName)
                {
                    //display the add site ui
                    SupportsCanAddAccountsTo supportsCanAdd = HermesManager.Instance.Hermes.getAccountManager().supportsCanAddAccounts();
                    if (supportsCanAdd != null && supportsCanAdd.first && supportsCanAdd.second != null)
                    {
                        AddOperation addOp = supportsCanAdd.second.canAdd(curProvider);
                        if (addOp != null)
                        {
                            AddOperation_List addOpList = new AddOperation_List();
                            addOpList.Add(addOp);
                            supportsCanAdd.second.add(addOpList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches all streams and scans them in a continuation for the first exact display-name
        /// match that passes the origin rules. A stream with no origin facet or a null origin is
        /// returned. A stream whose origin has no account, a server provider, or an owner facet is
        /// skipped. One with none of these is returned. When nothing matches, a stream is created
        /// if shouldCreateStream is true; otherwise null is returned.
        /// </summary>
        public async Task<IItemStream> GetStreamByName(string name, bool shouldCreateStream = false)
        {
            var stream = await HermesManager.Instance.Hermes.getAllItemStreams(HermesManager.Instance.ItemStreamsObserver)
                .ContinueWith((streams) =>
                {
                    // Reading Result on a faulted antecedent rethrows its exception wrapped in an
                    // AggregateException; a null result list gives null.
                    if (streams == null || streams.Result == null) return null;

                    foreach (var s in streams.Result)
                    {
                        if (s.getDisplayName().std_str() == name)
                        {
                            var supportsHaveOrigin = HermesManager.Instance.BehaviorConsultant.supportsHaveOrigin(s);
                            if (supportsHaveOrigin.first && supportsHaveOrigin.second != null)
                            {
                                var origin = supportsHaveOrigin.second.getOrigin();

                                if (origin == null)
                                {
                                    return s;
                                }
                                else
                                {
                                    // Streams whose origin has no account, or a server (CCS or SPA)
                                    // account, are skipped.
                                    if (origin.getAccount() == null || (origin.getAccount().getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server" || origin.getAccount().getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator"))
                                    {
                                        continue;
                                    }

                                    var supportsCanHaveOwner = HermesManager.Instance.BehaviorConsultant.supportsCanHaveOwner(origin);
                                    if (supportsCanHaveOwner.first && supportsCanHaveOwner.second != null)
                                    {
                                        var owner = supportsCanHaveOwner.second.getOwner().getDisplayName().std_str();
                                        continue;
                                    }
                                    else
                                    {
                                        return s;
                                    }
                                }
                            }
                            else
                            {
                                return s;
                            }
                        }
                    }
                    return null;
                });
            // Null here covers both no name match and every match being skipped by the origin
            // rules, so creation can add a second stream with a name already in use.
            if (stream == null)
            {
                if (shouldCreateStream)
                {
                    LoggingManager.Instance.Info("No stream called \"{0}\" is currently defined. One will be created.", name);

                    // The new stream is returned directly, without a second lookup by name.
                    IItemStream newStream = await HermesManager.Instance.AddStream(name);

                    return newStream;
                }
                else
                {
                    LoggingManager.Instance.Info("No stream called \"{0}\" is currently defined. Not creating new stream.", name);
                }
            }
            else
            {
                LoggingManager.Instance.Info("A previously-defined stream called \"{0}\" has been retrieved.", name);
            }
            

            return stream;
        }

        public async Task<IItemStream> GetStreamByID(Int32 streamID)
        {
            // Awaits the full stream list and takes the first stream with the given id; an unknown
            // id gives null.
            var streams = (await HermesManager.Instance.Hermes.getAllItemStreams(HermesManager.Instance.ItemStreamsObserver)).ToList();
            var stream = (from s in streams where s.getId() == streamID select s).FirstOrDefault();

            return stream;
        }

        #region Stream Operations
        /// <summary>
        /// This is used to add an item to a stream.
        /// </summary>
        /// <param name="it">The item to add to the stream.</param>
        /// <param name="streamName">The name of the stream to add the item to.</param>
        public async Task AddItemToStream(IItem it, string streamName)
        {
            // Finds the stream by name and creates it when missing; if that still yields null,
            // nothing is added.
            var s = await GetStreamByName(streamName, true);

            if (s != null)
            {
                // An item already present as a location of this stream is logged and left alone,
                // which stops duplicate adds.
                var hasItemAlreadyBeenAdded = await isItemAlreadyInStream(it, s);
                if (hasItemAlreadyBeenAdded == true)
                {
                    LoggingManager.Instance.Info("Not adding item with ID \"{0}\" and name \"{1}\" to stream called \"{2}\".", it.getId(), it.getDisplayName(), streamName);
                    return;
                }

                // The item has not yet been added to a stream by this streamName, so we can safely add it to the stream now.
                var supportsCanAdd = HermesManager.Instance.Hermes.getStreamManager().supportsCanAddLocationsTo();
                SupportsHaveStrongShare supportsHaveSS = HermesManager.Instance.BehaviorConsultant.supportsHaveStrongShare(s);

                LoggingManager.Instance.Info("Adding item with ID \"{0}\" and name \"{1}\" to stream called \"{2}\" (supportsCan {3} supportsHave {4}).", it.getId(), it.getDisplayName(), streamName, supportsCanAdd != null && supportsCanAdd.first && supportsCanAdd.second != null ? "YES" : "NO", supportsHaveSS != null && supportsHaveSS.first && supportsHaveSS.second != null ? "YES" : "NO");

                // Both facets are required: the stream manager must be able to add locations and
                // the stream must have a strong share. Otherwise only the log line above records
                // the attempt.
                if (supportsCanAdd != null && supportsCanAdd.first && supportsCanAdd.second != null &&
                    supportsHaveSS != null && supportsHaveSS.first && supportsHaveSS.second != null)
                {
                    // addLocation only builds the operation; it is submitted later through add on
                    // a facet fetched again from the stream manager.
                    var addOp = supportsCanAdd.second.addLocation(s, it);
                    SupportsHasPath shp = supportsCanAdd.second.supportsHasPath();
                    if (addOp != null && shp != null && shp.first && shp.second != null)
                    {
                        // Streams that are not base streams get the item only when
                        // HermesManager.AddSubfolders allows it; base streams get it in every
                        // case.
                        if (!shp.second.isBase(s))
                        {
                            if (HermesManager.Instance.AddSubfolders(s))
                            {
                                HermesManager.Instance.Hermes.getStreamManager().supportsCanAddLocationsTo().second.add(addOp);
                            }
                            else
                                LoggingManager.Instance.Info("Blocking an addition of an item to a stream named '{0}' by specifying the model did not permit it.'", s.getDisplayName());
                        }
                        else
                        {
                            HermesManager.Instance.Hermes.getStreamManager().supportsCanAddLocationsTo().second.add(addOp);
                        }
                        LoggingManager.Instance.Debug("Add item {0} to stream {1}", it.getId(), streamName);
                    }
                    else
                        LoggingManager.Instance.Info("Not adding item with ID \"{0}\" and name \"{1}\" to stream called \"{2}\" since one of the facets is not supported.", it.getId(), it.getDisplayName(), streamName);
                }
            }
        }

        /// <summary>
        /// Finds the stream by name without creating it and gets the engine item from the content
        /// item's Hermes TItem.
        /// </summary>
        public async Task RemoveItemFromStream(IContentItem citem, string streamName)
        {
            var s = await GetStreamByName(streamName, false);

            if (s != null)
            {
                var it = ((citem[StorageTypes.Hermes] as ISyncEngineItem).StoreItem as TItem).Field;

                var hasItemAlreadyBeenAdded = await isItemAlreadyInStream(it, s);
                // An item that is not a location of this stream is logged and left alone.
                if (hasItemAlreadyBeenAdded == false)
                {
                    LoggingManager.Instance.Info("Not removing item with ID \"{0}\" and name \"{1}\" from stream called \"{2}\" since it has never been added to that stream.", it.getId(), it.getDisplayName(), streamName);
                    return;
                }

                // The item has already been added to a stream by this streamName, so we can safely remove it from the stream now.
                var supportsCanRemove = HermesManager.Instance.Hermes.getStreamManager().supportsCanRemoveLocationsFrom();

                LoggingManager.Instance.Info("Removing item with ID \"{0}\" and name \"{1}\" from stream called \"{2}\" (supportsCan {3}).", it.getId(), it.getDisplayName(), streamName, supportsCanRemove != null && supportsCanRemove.first && supportsCanRemove.second != null ? "YES" : "NO");

                if (supportsCanRemove != null && supportsCanRemove.first && supportsCanRemove.second != null)
                {
                    var itemProperties = ((citem[StorageTypes.Hermes] as ISyncEngineItem).Attributes as TItemAttributes).ToAssoVec();

                    // For each stream location whose item can have children, the children are
                    // scanned. A child is a match when the "pidl" value in its vital-stats
                    // attributes equals the item's "durableidstr" property, or "NO ID" when that
                    // property is missing. Example: pidl "X" and durableidstr "X" match, and the
                    // location for this item is removed from the stream.
                    var locations = s.getLocations();
                    foreach (ILocation loc in locations)
                    {
                        IItem locationItem = loc.getItem();

                        var canHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(locationItem);
                        if (it != null && canHaveChildren.first && canHaveChildren.second != null)
                        {
                            var locationFolder = canHaveChildren.second;
                            var children = locationFolder.getChildren();

                            SupportsCanItemRefreshSync rs = HermesManager.Instance.BehaviorConsultant.supportsCanItemRefreshSync(it);

                            foreach (var item in children)
                            {
                                SupportsHasVitalStats vitalStatsSupport = HermesManager.Instance.BehaviorConsultant.supportsHasVitalStats(item);
                                if (vitalStatsSupport != null && vitalStatsSupport.first && vitalStatsSupport.second != null)
                                {
                                    IHasVitalStats vitalStats = vitalStatsSupport.second;
                                    var hvsa = vitalStats.getAttributes();
                                    var hvsaItem = hvsa.toAssoVec();

                                    // Children whose vital stats lack "pidl" are only logged and
                                    // skipped.
                                    if (hvsaItem.containsKey("pidl"))
                                    {
                                        // This branch runs only when the Hermes store item's
                                        // StoreItem is a TItem. Nothing is removed for any other
                                        // store item.
                                        if ((citem[StorageTypes.Hermes] as ISyncEngineItem).StoreItem is TItem)
                                        {
                                            LoggingManager.Instance.Error("Souce system durable id {0}", hvsaItem.getItem("pidl").std_str());

                                            TItem itm = (citem[StorageTypes.Hermes] as ISyncEngineItem).StoreItem as TItem;
                                            LoggingManager.Instance.Error("Souce system durable id {0}", itm.Field.getProperties().containsKey("durableidstr") ? itm.Field.getProperties().getItem("durableidstr").std_str() : "NO ID");
                                            if (hvsaItem.getItem("pidl").std_str().Equals(itm.Field.getProperties().containsKey("durableidstr") ? itm.Field.getProperties().getItem("durableidstr").std_str() : "NO ID"))
                                            {
                                                // The removal targets the stream and the engine
                                                // item, not the matched child; a null operation is
                                                // logged and nothing is removed.
                                                var removalOp = supportsCanRemove.second.removeLocation(s, it);
                                                if (removalOp != null)
                                                {
                                                    supportsCanRemove.second.remove(removalOp);
                                                    LoggingManager.Instance.Debug("Removed item {0} from stream {1}", it.getId(), streamName);
                                                }
                                                else
                                                {
                                                    LoggingManager.Instance.Debug("Not removing item {0} from stream named '{1}' because no remove operation available", it.getId(), streamName);
                                                }
                                                // Leaves only the loop over this location's
                                                // children; the other locations of the stream are
                                                // still scanned.
                                                break;
                                            }
                                            else
                                            {
                                                LoggingManager.Instance.Info("Not removing item with ID \"{0}\" and name \"{1}\" from stream called \"{2}\" since it has {3} where {4} is required.", it.getId(), it.getDisplayName(), streamName, hvsaItem.getItem("pidl").std_str(), itm.Field.getProperties().containsKey("durableidstr") ? itm.Field.getProperties().getItem("durableidstr").std_str() : "NO ID");
                                            }
                                        }
                                    }
                                    else
                                        LoggingManager.Instance.Debug("Item does not contain the key pidl");
                                }
                            }
                        }
                        else
                            LoggingManager.Instance.Info("Not removing item with ID \"{0}\" and name \"{1}\" from stream called \"{2}\" since one of the facets is not supported.", it.getId(), it.getDisplayName(), streamName);
                    }
                }
            }
        }

        /// <summary>
        /// Pin or Unpin Location: a root location under a stream is unpinned; a folder of an
        /// account is unpinned from every stream it is pinned to, or pinned (added to a stream)
        /// when it is in none.
        /// </summary>
        private void LocationUnchecked(object sender, ViewMessageEventArgs e)
        {
            // A non-content payload is ignored. For UncheckLocationNavigator the item itself is
            // the link; for the other message, every link item whose LinkAttribute.LinkID equals
            // the item's ID is gathered.
            var item = e.Data as IContentItem;
            if (item == null)
                return;
            var links = e.Message == ViewMessage.UncheckLocationNavigator ? new List<IContentItem> { item }
                : ContentManager.Instance.Items.FindAll(link => link.IsLink && (link.Attributes[AttributeTypes.Link] as LinkAttribute).LinkID == item.ID);
            // With no links the item is pinned: the add message goes back through MessageHandler,
            // which opens the stream picker. Example: a folder linked into two streams yields two
            // links, and both locations are removed.
            if (links.Count == 0)
                ViewMessenger.Broadcast(ViewMessage.MSG_ADD_SYNCENGINEITEM_TO_STREAM, item, ViewTarget.Streams);
            else
                RemoveLocationsFromStreams(links);
        }

        /// <summary>
        /// Removes each link's location from its stream in the engine. The links go when the engine
        /// reports the removal, which finds their locations among the pending removed ones.
        /// </summary>
        private async void RemoveLocationsFromStreams(List<IContentItem> links)
        {
            // Links are handled one after another, each awaiting its own stream lookup. A link
            // with no LinkAttribute, or whose parent is not a stream content item, is skipped.
            foreach (var link in links)
            {
                var linkAttribute = link?.Attributes[AttributeTypes.Link] as LinkAttribute;
                var streamItem = linkAttribute == null ? null : ContentManager.Instance[linkAttribute.ParentID];
                if (streamItem == null || !streamItem.IsStream)
                    continue;
                // The stream content item's StreamAttribute holds the engine id used to look up
                // the engine stream.
                var stream = await GetStreamByID((streamItem.Attributes[AttributeTypes.Stream] as StreamAttribute).SyncEngineID);
                var canRemove = stream == null ? null : HermesManager.Instance.BehaviorConsultant.supportsCanRemoveLocationsFrom(stream);
                if (canRemove != null && canRemove.first && canRemove.second != null)
                {
                    // The location id is recorded once even when several requests name it, so the
                    // engine's removal report can find it.
                    if (!ContentManager.Instance.PendingRemovedLocations.Contains(linkAttribute.LocationID))
                        ContentManager.Instance.PendingRemovedLocations.Add(linkAttribute.LocationID);
                    // The removal request goes to the stream's own removal facet for this location
                    // id.
                    canRemove.second.remove(canRemove.second.canRemove(linkAttribute.LocationID));
                }
            }
        }

        /// <summary>
        /// Checks that a stream with this id exists, then asks the stream manager to remove it as a
        /// one-element list; a null canRemove result means nothing is removed.
        /// </summary>
        public async void RemoveStream(Int32 streamID)
        {
            var s = await GetStreamByID(streamID);
            if (s != null)
            {
                var supportsCanRemove = HermesManager.Instance.Hermes.getStreamManager().supportsCanRemoveItemStreams();
                if (supportsCanRemove != null && supportsCanRemove.first && supportsCanRemove.second != null)
                {
                    IntHandleRemovalOperation removalOp = supportsCanRemove.second.canRemove(streamID);
                    if (removalOp != null)
                    {
                        IntHandleRemovalOperation_List removalOpList = new IntHandleRemovalOperation_List();
                        removalOpList.Add(removalOp);
                        supportsCanRemove.second.remove(removalOpList);
                    }
                }
            }
        }

        /// <summary>
        /// Count of one: at most one isItemAlreadyInStream query runs at a time across all callers,
        /// and the finally releases it even when the query throws.
        /// </summary>
        private SemaphoreSlim _streamLocationsLock = new SemaphoreSlim(1);
        public async Task<bool> isItemAlreadyInStream(IItem item, IItemStream stream)
        {
            await _streamLocationsLock.WaitAsync();

            try
            {
                var streamLocations = await stream.getAllLocationsAsync(HermesManager.Instance.ItemStreamsObserver);
                // Matches by item id; a stream with no locations gives false.
                return streamLocations.Any(loc => loc.getItem().getId() == item.getId());
            }
            finally
            {
                _streamLocationsLock.Release();
            }
        }
        #endregion
    }
}

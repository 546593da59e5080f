/*
 * Exercises Engage view models and commands end to end against a ZenvoLin engine that is created
 * fresh for each test. The test class is itself the host: it implements the context and handler
 * interfaces the view models request, returns itself from each Get accessor, records toasts and
 * sync settings, and runs queued tasks immediately on the caller's thread. The constructor creates
 * the engine through HermesFactory, initializes it with an AppObserver rooted in a temporary
 * folder, waits for the first app notification, and registers the account, stream and item
 * observers. Dispose shuts the engine down, releases it and deletes the folder. Helpers add
 * accounts, remote items and streams by waiting on observer notifications, and Until polls for
 * view-model state that the engine updates asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Engage.Contracts.Reporting;
using Engage.ViewModels;
using Engage.ViewModels.Abstractions;
using Engage.ViewModels.Data;
using Engage.ViewModels.Fields;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

namespace Engage.Tests
{
    /// <summary>
    /// The jobs of 013 through its view models and commands, on the engine's stand-in (one engine per
    /// process, so each test runs on a fresh engine). The test plays the host: it hands the view
    /// models their context and handlers, as each platform's app does.
    /// </summary>
    public class EngageJobsTests : IDisposable, IAppContext, IAccountListHandler, IAccountHandler, IItemDetailHandler, IAnalyticsHandler, INetworkStatusProvider, IStreamHandler, IItemHandler, IQueue,
        ISitesSettingsHandler, ISiteInfoHandler, ISyncSettingsHandler
    {
        /// <summary>
        /// Each test instance gets its own folder, which becomes the engine's data folder through
        /// AppObserver.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "engage-tests-" + Guid.NewGuid().ToString("N"));
        private readonly IHermes m_hermes;
        /// <summary>
        /// Any settings challenge raised on this observer is answered with the same settings it
        /// carried.
        /// </summary>
        private readonly AccountObserver m_accounts = new AccountObserver(null, null) { SettingsChallengeHandler = settings => settings };
        private readonly ItemStreamsObserver m_streams = new ItemStreamsObserver();
        private readonly ItemsObserver m_items = new ItemsObserver();
        /// <summary>
        /// ShowToast locks this list before adding, and the offline test then searches it for the
        /// expected message.
        /// </summary>
        private readonly List<string> m_toasts = new List<string>();
        private SiteInfoViewModel m_siteInfo;
        /// <summary>
        /// Records each SetSyncInterval int and SetSyncOverWiFIOnly bool in call order, which the
        /// sync settings test compares as one sequence.
        /// </summary>
        private readonly List<object> m_syncSettings = new List<object>();

        public EngageJobsTests()
        {
            Directory.CreateDirectory(m_folder);
            // A plain SynchronizationContext posts to the thread pool, so work meant for the UI
            // thread runs even though there is no UI thread.
            DispatcherObservable.SetUIContext(new SynchronizationContext());
            m_hermes = HermesFactory.instance();
            var app = new AppObserver("Tests", "1.0", "Engage", "1.0", m_folder, "Linux", "6.1", "id", "machine", IAppSettings.eOSBitness.eOSTarget64Bit, -1);
            // Subscribing before initialize ensures the first app notification cannot be missed.
            var initialized = app.Take(1).ToTask();
            m_hermes.initialize(app);
            // Wait returns false after ten seconds, and the assertion then fails the test instead
            // of letting it hang.
            Assert.True(initialized.Wait(10000));
            m_hermes.registerAccountObserver(m_accounts);
            m_hermes.registerItemStreamObserver(m_streams);
            m_hermes.registerItemObserver(m_items);
        }

        public void Dispose()
        {
            m_hermes.shutdown();
            HermesFactory.release();
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        #region The host's part
        /// <summary>
        /// No code here raises this event; toasts only reach m_toasts through ShowToast.
        /// </summary>
        public event EventHandler<string> OnShowToastRequested;
        public IHermes Hermes => m_hermes;
        public AccountObserver AccountObserver => m_accounts;
        /// <summary>
        /// AppObserver, SyncObserver, ConfigurationObserver, SyncLogger and CreateDelayedAction all
        /// give null to any view model that asks for them.
        /// </summary>
        public AppObserver AppObserver => null;
        public ItemsObserver ItemsObserver => m_items;
        public SyncObserver SyncObserver => null;
        public ItemStreamsObserver ItemStreamsObserver => m_streams;
        public ConfigurationObserver ConfigurationObserver => null;
        public IBehaviorConsultant BehaviorConsultant => m_hermes.getBehaviorConsultant();
        public ISyncLogger SyncLogger => null;
        public IDelayedAction CreateDelayedAction() => null;
        public IQueue GetQueue() => this;
        public ITask CreateTask() => new HostTask();
        /// <summary>
        /// Queued work runs synchronously, OnExecute first and OnComplete second, so a command's
        /// queued part has finished when AddTask returns. Engine replies can still arrive later.
        /// </summary>
        public void AddTask(ITask task) { task.OnExecute(); task.OnComplete(); }
        public IAnalyticsHandler GetAnalyticsHandler() => this;
        public void ShowToast(string message) { lock (m_toasts) m_toasts.Add(message); }
        public IAppContext GetContext() => this;
        public IAccountHandler GetAccountHandler() => this;
        public bool FilterOut(IAccount account) => false;
        /// <summary>
        /// The accounts come back through the account observer's notifications, and the providers
        /// test waits on that.
        /// </summary>
        public void Refresh() => m_hermes.getAccountManager().getAllAccounts();
        public void ShowAccount(AccountViewModel sender) { }
        public string GetNoMetadataInfo() => "No metadata";
        public IItemHandler GetItemHandler() => this;
        public string GetNoItemsInfo() => "No items";
        public bool FilterOut(IItem item) => false;
        public void ShowStream(StreamViewModel sender) { }
        public void ShowItem(ItemViewModel sender) { }
        public void ShowItemMetadata(ItemViewModel sender) { }
        public IAccountListHandler GetAccountListHandler() => this;
        void ISitesSettingsHandler.AddAccount() { }
        /// <summary>
        /// The created view model is kept so the test can read it after the "ShowSiteInfo" command
        /// and run its remove command.
        /// </summary>
        public void ShowSiteInfo(IAccount account) => m_siteInfo = new SiteInfoViewModel(this, account);
        public void ShowAccount(IAccount account) { }
        /// <summary>
        /// A fixed URL, which the site info test expects to see as AccountUrl.
        /// </summary>
        public Task<string> GetAccountUrl(IAccount account) => Task.FromResult("https://server.test/");
        /// <summary>
        /// Removes the account from the engine, so the account list view models see it disappear.
        /// </summary>
        public void RemoveAccount(IAccount account) => m_hermes.removeAccount(account.getId());
        public void SignOutAccount(IAccount account) { }
        public void SetSyncInterval(int interval) => m_syncSettings.Add(interval);
        public void SetStorageLimit(int limit) { }
        public void SetSyncOverWiFIOnly(bool value) => m_syncSettings.Add(value);
        public void LogEvent(string eventName) { }
        public void LogEvent(string eventName, Dictionary<string, string> parameters) { }
        public void LogError(string errorId, string message, string errorClass) { }
        /// <summary>
        /// The network is always reported as reachable and connected, including over Wi-Fi.
        /// </summary>
        public Task<bool> IsAddressReachable(string address) => Task.FromResult(true);
        public Task<bool> IsAddressImmediatelyReachable(string address) => Task.FromResult(true);
        public bool ShouldSyncOverWifiOnly() => false;
        public bool IsNetworkConnected() => true;
        public bool IsWiFiConnected() => true;
        #endregion

        /// <summary>
        /// Only holds the delegates that AddTask runs at once. Its state flags are always false,
        /// and Cancel does nothing.
        /// </summary>
        private class HostTask : ITask
        {
            public Action OnExecute { get; set; }
            public Action OnComplete { get; set; }
            public Action OnCancel { get; set; }
            public bool Started => false;
            public bool Finished => false;
            public bool Cancelled => false;
            public void Cancel() { }
        }

        /// <summary>
        /// Checks the condition first, so one that already holds returns at once. Otherwise it
        /// rechecks every 20 ms and fails with "no reply from the engine" once ten seconds have
        /// passed.
        /// </summary>
        private static void Until(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "no reply from the engine");
                Thread.Sleep(20);
            }
        }

        private IAccount AddAccount()
        {
            // Subscribing before addAccount keeps the IAccountAdded notification from being
            // missed; Take(1) completes the task on the first one.
            var added = m_accounts.Take<IAccountAdded>(1).ToTask();
            // Every account is added through the first service provider.
            m_hermes.addAccount(m_hermes.getServiceProviders().First());
            Assert.True(added.Wait(10000));
            // Single requires that notification to carry exactly one added account.
            return added.Result.AddedAccounts.Single();
        }

        /// <summary>The site of an account: the top level of its stream.</summary>
        private IItem Site(IAccount account)
        {
            // Single requires exactly one top-level item, the site, in the stream.
            var site = account.getDefaultItemStream().getTopLevelItems(m_items);
            Assert.True(site.Wait(10000));
            return site.Result.Single();
        }

        /// <summary>Remote items at the top of a new account's site, by name (names ending in "/" are folders).</summary>
        private Dictionary<string, IItem> AddItems(params string[] names)
        {
            // Each call adds a new account, so items from different AddItems calls belong to
            // different accounts.
            var account = AddAccount();
            var day = new DateTime(2021, 5, 1);
            foreach (var name in names)
                ZenvoLinEngine.AddRemoteItem(account.getId(), 0, name.TrimEnd('/'), name.EndsWith("/"), 10, day, day.AddDays(Array.IndexOf(names, name)), "Ann", "Bob", "https://server.test/" + name);
            var items = account.getDefaultItemStream().getChildren(Site(account), BehaviorConsultant, m_items);
            Assert.True(items.Wait(10000));
            // Keys are display names, so duplicate names would make ToDictionary throw.
            return items.Result.ToDictionary(i => i.getDisplayName().std_str());
        }

        private IItemStream AddStream(string name)
        {
            var added = m_streams.Take<IItemStreamAdded>(1).ToTask();
            // The second member of the support pair is the object that can add streams.
            var canAdd = m_hermes.getStreamManager().supportsCanAddItemStreams().second;
            // Adds one operation built from the single name.
            canAdd.add(new AddOperation_List(new[] { canAdd.canAdd(new SyncString(name)) }));
            Assert.True(added.Wait(10000));
            return added.Result.ItemStream;
        }

        private List<int> LocationItemIds(IItemStream stream)
        {
            // Each call issues a new getAllLocations request, so Until around this helper re-reads
            // the engine on every poll.
            var got = m_streams.Take<ILocationsGet>(1).ToTask();
            stream.getAllLocations();
            Assert.True(got.Wait(10000));
            return got.Result.Locations.Select(l => l.getItem().getId()).ToList();
        }

        [Fact]
        public void AccountListFollowsAddedAndRemovedAccounts()
        {
            var first = AddAccount();
            var list = new AccountListViewModel(this);
            // The list fills asynchronously after attaching, so the count is polled rather than
            // read once.
            list.AttachObservers();
            Until(() => list.Accounts.Count == 1);
            Assert.Equal(first.getDisplayName().std_str(), list.Accounts[0].DisplayName);

            var second = AddAccount();
            Until(() => list.Accounts.Count == 2);
            // Removing the first account must leave only the second in the list, as checked by id.
            m_hermes.removeAccount(first.getId());
            Until(() => list.Accounts.Count == 1);
            Assert.Equal(second.getId(), list.Accounts.Single().Account.getId());
        }

        [Fact]
        public void SitesSettingsShowTheSiteInfoThatRemovesTheAccount()
        {
            var settings = new SitesSettingsViewModel(this);
            // The view model's commands take their action as a string parameter, and "Attach"
            // starts observing accounts.
            settings.ActionCommand.Execute("Attach");
            Until(() => settings.HasNoAccounts);
            AddAccount();
            Until(() => !settings.HasNoAccounts);
            settings.SelectedViewModel = settings.AccountListViewModel.Accounts.Single();
            settings.ActionCommand.Execute("ShowSiteInfo");
            // The sync interval arrives as the string "15", and the URL is the one GetAccountUrl
            // returns.
            Assert.Equal(("Engage Server", "15", "https://server.test/"), (m_siteInfo.AccountName, m_siteInfo.SyncInterval, m_siteInfo.AccountUrl));
            m_siteInfo.RemoveAccountCommand.Execute(null);
            Until(() => settings.HasNoAccounts);
        }

        [Fact]
        public void SyncSettingsHandTheChosenIntervalAndWiFiChoiceToTheHost()
        {
            var intervals = new PickerViewModel();
            intervals.Items.AddSilent("15 minutes", 900);
            var settings = new SyncSettingsViewModel(this, intervals, false);
            // Selecting 900 passes the interval to the host as SetSyncInterval(900).
            intervals.SelectByValue(900);
            settings.SyncOverWiFIOnly = true;
            // Setting the same value twice records true only once, since the host list ends up as
            // exactly 900 then true.
            settings.SyncOverWiFIOnly = true;
            Assert.Equal(new object[] { 900, true }, m_syncSettings);
        }

        [Fact]
        public void ProvidersListFillsOnTheFirstAccountsGet()
        {
            var providers = new AccountProvidersListViewModel(m_hermes.getServiceProviders(), m_accounts);
            Refresh();
            // The provider list fills only after the first accounts notification, which Refresh
            // triggers.
            Until(() => providers.ListViewModels.Count == 4);
            Assert.Equal("Galsarel Content Server", providers.ListViewModels[0].DisplayName);
            Assert.Equal(string.Empty, providers.ListViewModels[0].Icon);
        }

        [Fact]
        public void ItemFilterPutsFoldersFirstInEitherOrder()
        {
            var items = AddItems("b.txt", "Zeta/", "a.txt", "Alpha/");
            var filter = new ItemFilter(BehaviorConsultant);
            // Folders come first in both directions. Ascending by name gives Alpha, Zeta, then
            // a.txt, b.txt. Descending by date orders folders Alpha (May 4) before Zeta (May 2)
            // and files a.txt (May 3) before b.txt (May 1), which yields the same sequence.
            Assert.Equal(new[] { "Alpha", "Zeta", "a.txt", "b.txt" }, filter.SortAscending(items.Values, ItemFilter.SortBy.DisplayName).Select(i => i.getDisplayName().std_str()));
            Assert.Equal(new[] { "Alpha", "Zeta", "a.txt", "b.txt" }, filter.SortDescending(items.Values, ItemFilter.SortBy.ModifiedDate).Select(i => i.getDisplayName().std_str()));
        }

        [Fact]
        public void ItemDetailLoadsTheMetadataAndEditsWriteThrough()
        {
            var item = AddItems("a.txt")["a.txt"];
            ZenvoLinEngine.AddRemoteField(item.getId(), "Document", "Title", "Draft");
            var detail = new ItemDetailViewModel(this, item);
            // Right after construction, an item with a remote field is still loading; without any
            // field, Loading is false at once, as a later test shows.
            Assert.True(detail.Loading);
            detail.ActionCommand.Execute("Attach");
            Until(() => !detail.Loading);

            var title = (StringFieldViewModel)detail.ContentTypeViewModel.ListViewModels.Single();
            Assert.Equal(("Document", "Title", "Draft", false), (detail.ContentTypeViewModel.DisplayName, title.DisplayName, title.Value, title.IsReadOnly));
            title.Value = "Final";
            // Setting Value writes through to the underlying read-write field.
            Assert.Equal("Final", title.Editable.RWField.getValue().std_str());
        }

        [Fact]
        public void MetadataChallengeTakesTheChosenContentType()
        {
            var item = AddItems("a.txt")["a.txt"];
            MetadataViewModel metadata = null;
            // The handler runs when the engine raises the challenge. It clears the default
            // selection, picks the content type at index 1, and returns true to answer.
            m_items.ItemMetadataHandler = list =>
            {
                metadata = new MetadataViewModel(list, BehaviorConsultant);
                metadata.ContentTypes.Selection.Clear();
                metadata.ContentTypes.SelectByValue(metadata.ContentTypes.Items[1].Value);
                return true;
            };
            var answered = m_items.Take<IItemMetadata>(1).ToTask();
            ZenvoLinEngine.RaiseMetadataChallenge(item.getId(), "Document", "Invoice");
            Assert.True(answered.Wait(10000));
            // Both the view model and the engine's answer carry "Invoice", the type chosen at
            // index 1.
            Assert.Equal(("a.txt", "Invoice", "Invoice"), (metadata.Title, metadata.ContentType.DisplayName, answered.Result.ContentType.getName().std_str()));
            Assert.Null(metadata.ItemIconPath);
        }

        [Fact]
        public void ItemWithoutMetadataShowsTheHostsText()
        {
            var detail = new ItemDetailViewModel(this, AddItems("a.txt")["a.txt"]);
            Assert.False(detail.Loading);
            Assert.Equal("No metadata", detail.Info);
        }

        [Fact]
        public void ItemInfoShowsFileAndModificationFacts()
        {
            // The size of 10 is shown as "10 B" and the extension in upper case as "PDF".
            var info = new ItemViewModel(null, this, AddItems("a.pdf")["a.pdf"]).Info;
            Assert.Equal(("a.pdf", "PDF", "10 B", "Ann", "Bob", "Supported"), (info.FileName, info.FileExtension, info.FileSize, info.UserCreated, info.UserLastModified, info.MetaDataStatus));
            // The creation day is read as UTC, shown in local time, and formatted with the current
            // culture's "g" pattern.
            Assert.Equal(new DateTime(2021, 5, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("g"), info.DateCreated);
        }

        [Fact]
        public void SetAndRemoveFavorite()
        {
            var items = AddItems("a.txt", "b.txt");
            var favorites = AddStream("Favorites");
            var completed = 0;
            // The selection delegate returns b.txt, and the favorite is set for that selection
            // rather than for a.txt, as the next assertion shows.
            var set = new SetFavoriteCommand(this, items["a.txt"], () => new[] { items["b.txt"] }) { OnComplete = () => completed++ };
            Assert.True(set.CanExecute(null));
            set.Execute(null);
            // OnComplete counts completions, while the location only appears once the engine
            // answers.
            Until(() => completed == 1 && LocationItemIds(favorites).Count == 1);
            Assert.Equal(items["b.txt"].getId(), LocationItemIds(favorites).Single());

            new RemoveFavoriteCommand(this, items["a.txt"], () => new[] { items["b.txt"] }).Execute(null);
            Until(() => LocationItemIds(favorites).Count == 0);
        }

        [Fact]
        public void SetOfflineWithoutSelectionTakesTheParentOfflineAndRemoveOfflineGivesTheSelectionBack()
        {
            var folder = AddItems("Docs/")["Docs"];
            var offline = AddStream("Offline");
            // With an empty selection, the folder given as the command's target is itself taken
            // offline.
            new SetOfflineCommand(this, folder, () => new IItem[0], this).Execute(null);
            Until(() => BehaviorConsultant.supportsCanTakeOffline(folder).second.isOffline());
            Assert.Equal(new[] { folder.getId() }, LocationItemIds(offline));
            // The host's ShowToast receives a message counting the items set offline.
            Assert.Contains("1 item(s) set offline", m_toasts);

            new RemoveOfflineCommand(this, folder, () => new[] { folder }).Execute(null);
            // After the removal, the folder's offline state returns to inherit, and the offline
            // stream has no locations.
            Until(() => BehaviorConsultant.supportsCanTakeOffline(folder).second.isInherit());
            Assert.Empty(LocationItemIds(offline));
        }

        [Fact]
        public void StreamOfASiteFilters()
        {
            var items = AddItems("Docs/", "Report.txt", "notes.txt");
            var account = items["Docs"].getAccount();
            var stream = new StreamViewModel(this, account.getDefaultItemStream(), Site(account), this);
            stream.ActionCommand.Execute("Attach");
            Until(() => stream.Items.Count == 3);
            // The filter "REP" matches "Report.txt" although the case differs.
            stream.Filter = "REP";
            Until(() => stream.Items.Count == 1);
            Assert.Equal("Report.txt", stream.Items[0].DisplayName);
        }

        [Fact]
        public void StreamOfAFolderShowsItsChildrenSortedAndKeepsALiveAddInPlace()
        {
            var docs = AddItems("Docs/")["Docs"];
            var day = new DateTime(2021, 5, 1);
            foreach (var name in new[] { "d.txt", "b.txt" })
                ZenvoLinEngine.AddRemoteItem(docs.getAccount().getId(), docs.getId(), name, false, 1, day, day, "Ann", "Ann", "https://server.test/" + name);
            var stream = new StreamViewModel(this, docs.getAccount().getDefaultItemStream(), docs, this);
            stream.ActionCommand.Execute("Attach");
            Until(() => stream.Items.Count == 2 && !stream.Loading);
            Assert.Equal(new[] { "b.txt", "d.txt" }, stream.Items.Select(i => i.DisplayName));

            // Announcing the new item pushes it to the attached stream, where c.txt lands between
            // b.txt and d.txt instead of being appended.
            ZenvoLinEngine.AnnounceRemoteItem(ZenvoLinEngine.AddRemoteItem(docs.getAccount().getId(), docs.getId(), "c.txt", false, 1, day, day, "Ann", "Ann", "https://server.test/c.txt"));
            Until(() => stream.Items.Count == 3);
            Assert.Equal(new[] { "b.txt", "c.txt", "d.txt" }, stream.Items.Select(i => i.DisplayName));
        }

        /// <summary>The conflicts view model of the engine's challenge for a naming conflict between the two items.</summary>
        private SyncNamingConflictsViewModel NamingConflict(IItem original, IItem conflicting)
        {
            ISyncConflictsChallenge challenge = null;
            // The handler keeps the challenge from the notification, and the view model is built
            // from it once it arrives.
            m_items.ConflictsChallengeHandler = message => challenge = message.getChallenge();
            ZenvoLinEngine.RaiseNamingConflict(original.getId(), conflicting.getId());
            Until(() => challenge != null);
            return new SyncNamingConflictsViewModel(BehaviorConsultant, challenge);
        }

        [Fact]
        public void NamingConflictIsRenamedOnCommit()
        {
            var items = AddItems("a.txt", "b.txt");
            var conflicts = NamingConflict(items["a.txt"], items["b.txt"]);
            // The single conflict item's details come from b.txt: creator Ann, modifier Bob and
            // size 10.
            var detail = conflicts.GetItemDetails(conflicts.Items.Single());
            Assert.Equal(("Ann", "Bob", 10), (detail.ConflictItemCreatedUser, detail.ConflictItemLastModifiedUser, detail.ConflictItemFileSize));
            Assert.Single(conflicts.GetUnresolvedItems());
            // Resolving moves the item from Items to the resolved items, and only the commit
            // applies the rename to the engine's item.
            conflicts.ResolveRenameConflictingItem(detail, "b (2).txt");
            Assert.Empty(conflicts.Items);
            Assert.Equal(items["b.txt"].getId(), conflicts.GetResolvedItems().Single().getId());
            conflicts.CommitConflictResolution();
            Assert.Equal("b (2).txt", items["b.txt"].getDisplayName().std_str());
        }

        [Fact]
        public void NamingConflictOverwriteReplacesTheOriginal()
        {
            var items = AddItems("a.txt", "b.txt");
            var conflicts = NamingConflict(items["a.txt"], items["b.txt"]);
            // The subscription is set up before the commit so that the removal notification cannot
            // be missed.
            var removed = m_items.Take<IItemRemoved>(1).ToTask();

            conflicts.ResolveOverwriteItem(conflicts.GetItemDetails(conflicts.Items.Single()));
            conflicts.CommitConflictResolution();

            Assert.True(removed.Wait(10000));
            // Overwriting removes the original a.txt, so only b.txt is left under the site.
            Assert.Equal(new[] { items["a.txt"].getId() }, removed.Result.RemovedItemIds);
            var account = items["b.txt"].getAccount();
            var left = account.getDefaultItemStream().getChildren(Site(account), BehaviorConsultant, m_items);
            Assert.True(left.Wait(10000));
            Assert.Equal(new[] { "b.txt" }, left.Result.Select(i => i.getDisplayName().std_str()));
        }

        private ContentTypeViewModel Metadata(IItem item)
        {
            // Filtering by item id keeps a notification for the other item from satisfying this
            // wait.
            var got = m_items.Where<IItemMetadata>(m => m.Item.getId() == item.getId()).Take(1).ToTask();
            BehaviorConsultant.supportsHaveMetaData(item).second.getMetaData();
            Assert.True(got.Wait(10000));
            return new ContentTypeViewModel(got.Result.ContentType);
        }

        [Fact]
        public void FieldComparisonHighlightsTheFieldsThatDiffer()
        {
            var items = AddItems("a.txt", "b.txt");
            foreach (var (name, title) in new[] { ("a.txt", "Draft"), ("b.txt", "Final") })
            {
                ZenvoLinEngine.AddRemoteField(items[name].getId(), "Document", "Title", title);
                ZenvoLinEngine.AddRemoteField(items[name].getId(), "Document", "Owner", "Ann");
            }
            // Title differs (Draft against Final) and is highlighted, while Owner is equal and is
            // not. The flags follow the order the fields were added in.
            var comparison = new FieldComparisonViewModel(items["b.txt"], Metadata(items["a.txt"]), Metadata(items["b.txt"]), BehaviorConsultant);
            Assert.Equal(new[] { true, false }, comparison.ConflictFields.ListViewModels.Select(f => f.ShouldHighlightValue));
            Assert.Equal(new[] { true, false }, comparison.OriginalFields.ListViewModels.Select(f => f.ShouldHighlightValue));
            Assert.Equal(("b.txt", null, "Bob"), (comparison.ConflictItemName, comparison.ItemIconPath, comparison.ItemLastModifiedUser));
        }

        [Fact]
        public void QueueNamesTheCancelledItemAndReportsWhenNothingRemains()
        {
            var item = AddItems("a.txt")["a.txt"];
            var queue = new CancellableQueueViewModel();
            var emptied = 0;
            queue.NoItemsRemaining += (s, e) => emptied++;
            // The token is null here, so only the observer supplies the item's name.
            queue.AddCancellationToken(item.getId(), null);
            queue.AddObserver(item.getId(), item);
            Assert.True(queue.CanQueuedItemComplete(item.getId()));
            // Cancelling returns the observed item's display name and removes the last queued
            // entry. That raises NoItemsRemaining once, and afterwards the item can no longer
            // complete.
            Assert.Equal("a.txt", queue.OnQueuedItemCancel(item.getId()));
            Assert.Equal((1, false), (emptied, queue.CanQueuedItemComplete(item.getId())));
        }

        [Fact]
        public void PickerSelectsByValueAndMatchesBoxedValues()
        {
            var picker = new PickerViewModel();
            picker.Items.AddSilent("Five", 5);
            picker.Items.AddSilent("Seven", 7);
            picker.SelectByValue(7);
            Assert.Equal("Seven", picker.Caption);
            // The match succeeds despite a different caption because ValueComparator compares the
            // boxed values, here 7 and 7.
            Assert.Contains(new PickerItemViewModel("other caption", 7, PickerItemViewModel.ValueComparator), picker.Selection);
        }

        [Fact]
        public void BrowserSignInSuccessFillsTheLiveNavigationViewModelsResponseAndNoLongerADisposedOnes()
        {
            var vm = new DeferrableNavigationViewModel();
            // The first broadcast reaches the live view model. The second, with status 401, comes
            // after disposal and leaves the stored response unchanged.
            using (vm)
                ViewMessenger.BroadcastAndWait(ViewMessage.BrowserLoginPane_AuthenticationSuccess,
                    new WebAuthenticationSuccessArgs { Url = "https://server.test/done", StatusCode = 200, Headers = "Server: test", Cookie = "FedAuth=1" });
            ViewMessenger.BroadcastAndWait(ViewMessage.BrowserLoginPane_AuthenticationSuccess, new WebAuthenticationSuccessArgs { StatusCode = 401 });
            Assert.Equal((200, "https://server.test/done", "Server: test", "FedAuth=1"), (vm.ResponseStatusCode, vm.ResponseUrl, vm.ResponseHeaders, vm.ResponseCookie));
        }
    }
}

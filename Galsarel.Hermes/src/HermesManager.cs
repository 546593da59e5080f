using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using ZenvoLin;
using ZenvoLin.Client;
using Galsarel.Direct.Hermes;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Utilities;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.DataViews;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes.Interfaces.Enums;
using Galsarel.Hermes.SyncConflicts;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The one connection to the sync engine: on first use it takes the engine instance,
    /// initializes it with the AppObserver and registers the other observers. It also keeps the
    /// client-side state of the session (operations, navigation, views, deferred logins).
    /// </summary>
    public partial class HermesManager : INotifyPropertyChanged
    {
        private static readonly Lazy<HermesManager> s_instance = new Lazy<HermesManager>(() => new HermesManager());

        /// <summary>The one manager of the process, made on first use: after Shutdown it stays, shutting down, and starts no engine.</summary>
        public static HermesManager Instance { get { return s_instance.Value; } }

        private const string ContentServerProvider = "galsarel content server";
        private const string AdministratorProvider = "sharepointadministrator";

        private readonly IHermes m_hermes;
        private TaskCompletionSource<bool> m_initialized = new TaskCompletionSource<bool>();
        private readonly object m_gate = new object();
        private readonly Dictionary<int, IAccount> m_accounts = new Dictionary<int, IAccount>();
        private readonly Dictionary<int, bool> m_currentGetList = new Dictionary<int, bool>();
        private readonly Dictionary<int, SyncType> m_activeSyncOperations = new Dictionary<int, SyncType>();
        private readonly HashSet<int> m_refreshExemptions = new HashSet<int>();
        private readonly HashSet<int> m_navigatedNodes = new HashSet<int>();
        private readonly HashSet<int> m_nodesPreparingViews = new HashSet<int>();
        private readonly HashSet<int> m_addTimeNavigateWorkarounds = new HashSet<int>();
        private readonly Dictionary<int, int> m_defaultViewIds = new Dictionary<int, int>();
        private readonly Dictionary<int, IView> m_views = new Dictionary<int, IView>();
        private readonly List<ViewSession> m_viewSessions = new List<ViewSession>();
        private readonly Queue<string> m_newAccountUrls = new Queue<string>();
        private readonly Queue<string> m_newDocumentNames = new Queue<string>();
        private readonly Dictionary<string, string> m_newLocationUrls = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> m_discoveredLocations = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private string m_currentDiscoveryUrl;
        private int m_lastGroupingFolderId = -1000000;
        private bool m_isCECLoggedIn;
        private bool m_isStopped;
        private IBehaviorConsultant m_behaviorConsultant;
        private IItemFactory m_itemFactory;
        private readonly ILogger m_logger;
        private readonly LoggerCallback m_loggerCallback = new LoggerCallback();

        private HermesManager()
        {
            AppObserver = new AppObserver("Outlook", EnvironmentInfo.OutlookVersion, AppSettings.WorkingFolder);
            AccountObserver = new AccountObserver();
            ItemStreamsObserver = new ItemStreamsObserver();
            ItemsObserver = new ItemsObserver();
            SyncObserver = new SyncObserver();
            ConfigurationObserver = new ConfigurationObserver();

            AppObserver.InitializationFailedNotification += (s, e) => m_initialized.TrySetResult(false);
            AccountObserver.GetNotification += (s, e) => KeepAccounts(e.getAccounts(), true);
            AccountObserver.AddNotification += (s, e) => KeepAccounts(e.getAccounts(), false);
            AccountObserver.RemoveNotification += AccountObserver_RemoveNotification;
            AccountObserver.WebIdentityNotification += AccountObserver_WebIdentityNotification;
            ItemsObserver.ItemMetadataHandler = Content.SyncEngineItem.EditNewItemsMetadata;
            ItemsObserver.AddNotification += Content.SyncEngineItem.ItemsAdded;
            ItemsObserver.AddErrorNotification += Content.SyncEngineItem.ItemsNotAdded;
            SyncObserver.SyncAccountCompleteNotification += SyncObserver_PrepareEnded;
            SyncObserver.SyncAccountErrorNotification += SyncObserver_PrepareEnded;
            SyncObserver.SyncAccountCancelledNotification += SyncObserver_PrepareEnded;

            m_hermes = HermesFactory.instance();
            m_hermes.initialize(AppObserver);
            m_hermes.registerAccountObserver(AccountObserver);
            m_hermes.registerItemStreamObserver(ItemStreamsObserver);
            m_hermes.registerItemObserver(ItemsObserver);
            m_hermes.registerSyncObserver(SyncObserver);
            m_hermes.registerHermesConfigObserver(ConfigurationObserver);

            // The engine's log goes to the event log: all of it with Verbose logging, else its errors.
            m_logger = m_hermes.getLogger();
            m_logger.registerCallback(m_loggerCallback);
            SetLogCallbackVerbosity(LocalSettings.Value<bool>("VerboseLogging", false));
        }

        #region Engine and observers

        public IHermes Hermes { get { return m_hermes; } }
        public AppObserver AppObserver { get; private set; }
        public AccountObserver AccountObserver { get; private set; }
        public ItemStreamsObserver ItemStreamsObserver { get; private set; }
        public ItemsObserver ItemsObserver { get; private set; }
        public SyncObserver SyncObserver { get; private set; }
        public ConfigurationObserver ConfigurationObserver { get; private set; }

        public IBehaviorConsultant BehaviorConsultant
        {
            get { return m_behaviorConsultant ?? (m_behaviorConsultant = m_hermes.getBehaviorConsultant()); }
        }

        public IItemFactory ItemFactory
        {
            get { return m_itemFactory ?? (m_itemFactory = m_hermes.getItemFactory()); }
        }

        public ISyncConflictManager SyncConflictManager { get { return m_hermes.getSyncConflictManager(); } }

        /// <summary>Set when the add-in shuts down, and left set: the observers then drop the engine's callbacks.</summary>
        public bool IsShuttingDown { get; set; }

        /// <summary>
        /// Stops the engine, once: it lets go of the observers and its instance is released.
        /// IsShuttingDown stays set, so late work that reaches the manager leaves the engine be.
        /// </summary>
        public void Shutdown()
        {
            if (m_isStopped)
                return;
            m_isStopped = true;
            IsShuttingDown = true;
            m_hermes.shutdown();
            HermesFactory.release();
        }

        /// <summary>Sends the application's user settings to the engine.</summary>
        public void SetSettings()
        {
            m_hermes.setAppUserSettings();
        }

        #endregion

        #region Login

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with the content server's cookies each time the engine reports them.</summary>
        public event EventHandler<Dictionary<string, string>> CECCredentialsObtained;

        public Dictionary<string, string> CcsAuthenticationTokens { get; private set; } = new Dictionary<string, string>();

        public bool IsCECLoggedIn
        {
            get { return m_isCECLoggedIn; }
            set
            {
                m_isCECLoggedIn = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsCECLoggedIn"));
            }
        }

        /// <summary>A content server is used when its URL is set.</summary>
        public bool IsCECEnabled
        {
            get { return !string.IsNullOrEmpty(LocalSettings.Value(LocalSettingID.EngageUrl, null)); }
        }

        public bool LastLoginStatus { get; private set; }

        /// <summary>The add-in's "AlwaysAuthenticateWithLoginDialog" setting.</summary>
        public bool AlwaysAuthenticateWithLoginDialog
        {
            get { return LocalSettings.Value<bool>("AlwaysAuthenticateWithLoginDialog", false); }
        }

        /// <summary>The window that sign-in dialogs belong to.</summary>
        public IntPtr ParentWindowHandle { get; set; }

        /// <summary>Names of the accounts whose sign-in the user put off.</summary>
        public List<string> DeferredAccountNames { get; } = new List<string>();

        public void MarkInitializationComplete()
        {
            m_initialized.TrySetResult(true);
        }

        /// <summary>
        /// Waits for the engine's initialization, then asks it for the accounts, which makes it
        /// sign each in. False when the engine failed to initialize: the engine is then started
        /// again, so that the next call waits for that start and its challenges.
        /// </summary>
        public async Task<bool> Login()
        {
            LastLoginStatus = await m_initialized.Task.ConfigureAwait(false);
            if (LastLoginStatus)
                KeepAccounts(await m_hermes.getAllAccounts(AccountObserver).ConfigureAwait(false), true);
            else
            {
                m_initialized = new TaskCompletionSource<bool>();
                m_hermes.initialize(AppObserver);
            }
            return LastLoginStatus;
        }

        public void DeferLogin(string accountName)
        {
            lock (m_gate)
                if (!DeferredAccountNames.Contains(accountName))
                    DeferredAccountNames.Add(accountName);
        }

        public void UndeferLogin(IAccount account)
        {
            if (account != null)
                lock (m_gate)
                    DeferredAccountNames.Remove(account.getDisplayName().std_str());
        }

        public void UndeferLogin(IItem item)
        {
            UndeferLogin(item.getAccount());
        }

        /// <summary>For a root of the content tree, which carries its account's name.</summary>
        public void UndeferLogin(Galsarel.General.Interfaces.IContentItem root)
        {
            lock (m_gate)
                DeferredAccountNames.Remove(root.Name);
        }

        public void UndeferLogins()
        {
            lock (m_gate)
                DeferredAccountNames.Clear();
        }

        /// <summary>Asks the engine for the web identity (cookies) of the content server's accounts.</summary>
        public void RefreshCcsAuthenticationTokens()
        {
            foreach (var account in Accounts.Where(IsContentServerAccount))
                account.getWebIdentity();
        }

        /// <summary>Asks the engine for the web identity (cookies) of an account.</summary>
        public void RefreshAccountAuthenticationTokens(IAccount account)
        {
            account.getWebIdentity();
        }

        private static bool IsContentServerAccount(IAccount account)
        {
            var provider = account.getProvider().getDisplayName().std_str().ToLowerInvariant();
            return provider == ContentServerProvider || provider == AdministratorProvider;
        }

        private void AccountObserver_WebIdentityNotification(object sender, IAccountWebIdentityNotification e)
        {
            var account = e.getAccount();
            var request = e.getWebRequest();
            if (account == null || request == null || !IsContentServerAccount(account))
                return;
            var tokens = new Dictionary<string, string>();
            if (request.getCookies() != null)
                foreach (KeyValuePair<SyncString, SyncString> cookie in request.getCookies())
                    tokens[cookie.Key.std_str()] = cookie.Value.std_str();
            CcsAuthenticationTokens = tokens;
            CECCredentialsObtained?.Invoke(this, tokens);
        }

        #endregion

        #region Accounts

        private IEnumerable<IAccount> Accounts
        {
            get { lock (m_gate) return m_accounts.Values.ToList(); }
        }

        private void KeepAccounts(IEnumerable<IAccount> accounts, bool all)
        {
            lock (m_gate)
            {
                if (all) m_accounts.Clear();
                foreach (var account in accounts)
                    m_accounts[account.getId()] = account;
            }
        }

        private void AccountObserver_RemoveNotification(object sender, IAccountsRemovedNotification e)
        {
            lock (m_gate)
                foreach (int id in e.getAccountIds())
                    m_accounts.Remove(id);
        }

        public async Task<IAccount> LoadAccountById(int accountId)
        {
            var accounts = await m_hermes.getAllAccounts(AccountObserver).ConfigureAwait(false);
            return accounts.FirstOrDefault(a => a.getId() == accountId);
        }

        /// <summary>The accounts by their web page URL.</summary>
        public async Task<Dictionary<string, IAccount>> LoadAccountMap()
        {
            var map = new Dictionary<string, IAccount>(StringComparer.OrdinalIgnoreCase);
            foreach (var account in await m_hermes.getAllAccounts(AccountObserver).ConfigureAwait(false))
            {
                var url = GetAccountWebPageUrl(account);
                if (!string.IsNullOrEmpty(url))
                    map[url.TrimEnd('/')] = account;
            }
            return map;
        }

        public string GetAccountWebPageUrl(IAccount account)
        {
            return HermesDirect.Instance.GetAccountUrl(account.getId());
        }

        /// <summary>The top item of an account (its site), as the engine's data.db names it for the account; null for none.</summary>
        public IItem GetRootItemForAccount(IAccount account)
        {
            int rootItemId = HermesDirect.Instance.GetAccountRootItemId(account.getId());
            return rootItemId == 0 ? null : LoadItemById(rootItemId);
        }

        /// <summary>
        /// Adds an account for a site: the URL is kept for the account's settings challenge
        /// (PopNewAccountUrl), and the account is added with the SharePoint provider.
        /// </summary>
        public void AddAccountByUrl(string url)
        {
            var provider = m_hermes.getServiceProviders().FirstOrDefault(p =>
            {
                var name = p.getDisplayName().std_str().ToLowerInvariant();
                return name.Contains("sharepoint") && name != AdministratorProvider;
            });
            if (provider == null)
                return;
            lock (m_gate) m_newAccountUrls.Enqueue(url);
            m_hermes.addAccount(provider);
        }

        public string PopNewAccountUrl()
        {
            lock (m_gate) return m_newAccountUrls.Count > 0 ? m_newAccountUrls.Dequeue() : null;
        }

        public string PopNewDocumentName()
        {
            lock (m_gate) return m_newDocumentNames.Count > 0 ? m_newDocumentNames.Dequeue() : null;
        }

        /// <summary>The account whose default stream is this stream; none for a stream of the user's own.</summary>
        public IAccount GetStreamOwner(IItemStream stream, out bool isLocal)
        {
            var owner = Accounts.FirstOrDefault(a => a.getDefaultItemStream()?.getId() == stream.getId());
            isLocal = owner == null;
            return owner;
        }

        #endregion

        #region Sync status

        public ObservableCollection<IAccountSyncStatusItem> AccountSyncStatusList { get; } = new ObservableCollection<IAccountSyncStatusItem>();

        /// <summary>Ids of the accounts synced by navigation in this session.</summary>
        public List<int> AccountNavSyncsInSession { get; } = new List<int>();

        private IAccountSyncStatusItem SyncStatusItem(int accountId)
        {
            return AccountSyncStatusList.FirstOrDefault(a => a.AccountId == accountId);
        }

        public void AddAccountToSyncStatusList(int accountId, string accountName, DateTime? lastSync)
        {
            if (SyncStatusItem(accountId) == null)
                AccountSyncStatusList.Add(new AccountSyncStatusItem(accountId, accountName, lastSync));
        }

        public void RemoveAccountFromSyncStatusList(int accountId)
        {
            var item = SyncStatusItem(accountId);
            if (item != null)
                AccountSyncStatusList.Remove(item);
        }

        public void ChangeAccountNameInSyncStatusList(int accountId, string accountName)
        {
            var item = SyncStatusItem(accountId);
            if (item != null)
                item.AccountName = accountName;
        }

        /// <summary>A sync that ends stamps the account's last sync time.</summary>
        public void ChangeAccountSyncStatusInSyncStatusList(int accountId, bool isSyncInProgress)
        {
            var item = SyncStatusItem(accountId);
            if (item == null)
                return;
            if (item.IsSyncInProgress && !isSyncInProgress)
                item.LastSyncDateTime = DateTime.Now;
            item.IsSyncInProgress = isSyncInProgress;
        }

        public List<IOperation> SyncOperationsInProgress { get; } = new List<IOperation>();
        public List<IOperation> SyncOperationsToTrack { get; } = new List<IOperation>();

        public void AddToActiveSyncOperations(int operationId, SyncType type)
        {
            lock (m_gate) m_activeSyncOperations[operationId] = type;
        }

        public void RemoveFromActiveSyncOperations(int operationId)
        {
            lock (m_gate) m_activeSyncOperations.Remove(operationId);
        }

        /// <summary>True for an account or background sync; an operation that was not started here counts as background.</summary>
        public bool IsSyncOperationAnAccountOrBackgroundSync(int operationId)
        {
            lock (m_gate)
                return !m_activeSyncOperations.TryGetValue(operationId, out var type) || type == SyncType.AccountSync || type == SyncType.BackgroundSync;
        }

        #endregion

        #region Conflicts

        // Made on first use: a conflict holds WPF values, so the list can't be made where no WPF is installed (Mono).
        private readonly Lazy<SyncConflictList> m_conflicts = new Lazy<SyncConflictList>(() => new SyncConflictList());
        public SyncConflictList Conflicts { get { return m_conflicts.Value; } }

        public bool ShowConflictDialog { get; set; }

        #endregion

        #region Items

        public IItem LoadItemById(int id)
        {
            return ItemFactory.LoadItemById(id);
        }

        /// <summary>
        /// Starts the paged get of an item's children in its account's stream: in the current view
        /// when it is the item's (whose session keeps the next page), else by the default query in
        /// a new session, kept under the view its pages and the ribbon look it up by (the view
        /// chosen for the item or its account, else the one shown). The operation is on the
        /// current get list before its pages are checked.
        /// </summary>
        public void StartGetChildItemsForParent(IItem item, bool sendIntermediateUpdates)
        {
            var canHaveChildren = BehaviorConsultant.supportsCanHaveChildren(item);
            if (!canHaveChildren.first || canHaveChildren.second == null)
                return;
            var current = CurrentView;
            IView view = current != null && current.Value.Key == item.getId() ? current.Value.Value : null;
            if (view == null)
                StartNewViewSession(item.getId(), (LoadViewById(GetApplicationDefaultViewIdForItemOrParent(item)) ?? current?.Value)?.getId() ?? -1);
            var stream = item.getAccount().getDefaultItemStream();
            lock (m_gate)
            {
                var operation = view != null ? stream.getChildItemsByPage(canHaveChildren.second, view) : stream.getChildItemsByPage(canHaveChildren.second, DefaultChildQuery);
                if (operation != null)
                    AddOperationIdToCurrentGetList(operation.getId(), sendIntermediateUpdates);
            }
        }

        /// <summary>The parent of an item, as its stream reports it.</summary>
        public Task<IItem> GetItemParent(IItem item)
        {
            var task = ((IObservable<IItemGetParent>)ItemsObserver)
                .Where(m => m.ChildItem.getId() == item.getId()).Take(1).Select(m => m.ParentItem).ToTask();
            item.getAccount().getDefaultItemStream().getParentItem(item);
            return task;
        }

        public string GetFolderWebPageUrl(IItem item)
        {
            var page = BehaviorConsultant.supportsCanBeViewedAsWebPage(item);
            if (page.first && page.second != null)
                return page.second.getURIToViewableWebPage().getUrl().std_str();
            return HermesDirect.Instance.GetItemUrl(item.getId());
        }

        private IMetaLink SharableLink(IItem item)
        {
            var share = BehaviorConsultant.supportsCanBeSharedAsURI(item);
            return share.first && share.second != null ? share.second.getCurrentShareableUri() : null;
        }

        /// <summary>The URL that the item can be shared by; null when it can't be shared.</summary>
        public string GetItemSharableUrl(IItem item)
        {
            return SharableLink(item)?.getUrl().std_str();
        }

        /// <summary>The path of the item's link (without the host), e.g. "sites/Team/Docs/f.txt".</summary>
        public string GetLinkPath(IItem item)
        {
            var url = GetItemSharableUrl(item);
            return url == null ? null : Uri.UnescapeDataString(new Uri(url).AbsolutePath).Trim('/');
        }

        public string GetLinkDisplayName(IItem item)
        {
            return SharableLink(item)?.getDisplayName().std_str();
        }

        public async Task<IItemStream> AddStream(string name)
        {
            var canAdd = m_hermes.getStreamManager().supportsCanAddItemStreams();
            if (!canAdd.first || canAdd.second == null)
                throw new InvalidOperationException("Couldn't add stream");
            var task = ((IObservable<IItemStreamAdded>)ItemStreamsObserver).Take(1).ToTask();
            canAdd.second.add(new AddOperation_List(new[] { canAdd.second.canAdd(new SyncString(name)) }));
            return (await task.ConfigureAwait(false)).ItemStream;
        }

        /// <summary>Ids for the folders that group items locally, below any id the engine gives.</summary>
        public int GetNextGroupingFolderId()
        {
            return Interlocked.Decrement(ref m_lastGroupingFolderId);
        }

        public List<ItemPendingRemoteEdit> ItemsPendingRemoteMetadataEdit { get; } = new List<ItemPendingRemoteEdit>();

        public bool HasItemsPendingRemoteMetadataEdit()
        {
            return ItemsPendingRemoteMetadataEdit.Count > 0;
        }

        public string CurrentMetadataChallengeFieldNameForFilename { get; set; }
        public bool IsCurrentMetadataChallengeJustForOneFolder { get; set; }
        public bool IsSendingAttachments { get; set; }

        #endregion

        #region Get operations and navigation

        public void AddOperationIdToCurrentGetList(int operationId, bool persistent)
        {
            lock (m_gate) m_currentGetList[operationId] = persistent;
        }

        public bool IsOperationIdOnCurrentGetList(int operationId)
        {
            lock (m_gate) return m_currentGetList.ContainsKey(operationId);
        }

        public bool IsOperationIdPersistentOnCurrentGetList(int operationId)
        {
            lock (m_gate) return m_currentGetList.TryGetValue(operationId, out var persistent) && persistent;
        }

        public void RemoveOperationIdFromCurrentGetList(int operationId)
        {
            lock (m_gate) m_currentGetList.Remove(operationId);
        }

        public void RemoveNonPersistentOperationIdsFromCurrentGetList()
        {
            lock (m_gate)
                foreach (var id in m_currentGetList.Where(kv => !kv.Value).Select(kv => kv.Key).ToList())
                    m_currentGetList.Remove(id);
        }

        public void AddToRefreshExemptionListForAdds(int itemId)
        {
            lock (m_gate) m_refreshExemptions.Add(itemId);
        }

        public bool IsAnAddExemptionForRefreshInEffectForLocation(int itemId)
        {
            lock (m_gate) return m_refreshExemptions.Contains(itemId);
        }

        public void MarkNodeNavigated(int itemId)
        {
            lock (m_gate) m_navigatedNodes.Add(itemId);
        }

        public bool HasNavigatedNode(int itemId)
        {
            lock (m_gate) return m_navigatedNodes.Contains(itemId);
        }

        public void MarkNodePreparingViews(int itemId, bool preparing)
        {
            lock (m_gate)
                if (preparing) m_nodesPreparingViews.Add(itemId); else m_nodesPreparingViews.Remove(itemId);
        }

        public bool IsPreparingViews(int itemId)
        {
            lock (m_gate) return m_nodesPreparingViews.Contains(itemId);
        }

        public void MarkCompleteAddTimeNavigateWorkaround(int itemId)
        {
            lock (m_gate) m_addTimeNavigateWorkarounds.Add(itemId);
        }

        public bool HasCompletedAddTimeNavigateWorkaround(int itemId)
        {
            lock (m_gate) return m_addTimeNavigateWorkarounds.Contains(itemId);
        }

        /// <summary>The folder the user looks at; 0 for none.</summary>
        public int TopInterestedFolder { get; set; }

        #endregion

        #region Locations

        /// <summary>Adds a location by its URL: the get of the item behind the URL is started in the account that holds it.</summary>
        public void AddLocationByUrl(string url, string locationType, Dictionary<string, IAccount> accountMap)
        {
            var account = accountMap.Where(kv => url.StartsWith(kv.Key, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(kv => kv.Key.Length).Select(kv => kv.Value).FirstOrDefault();
            var canGet = account?.supportsCanGetItemFromString();
            if (canGet == null || !canGet.first || canGet.second == null)
                return;
            lock (m_gate) m_newLocationUrls[url] = locationType;
            canGet.second.getItemFromString(new SyncString(url));
        }

        /// <summary>Takes a location added by AddLocationByUrl off the pending list; null when it isn't there.</summary>
        public string PopNewLocationUrl(string url, out string locationType)
        {
            lock (m_gate)
            {
                if (!m_newLocationUrls.TryGetValue(url, out locationType))
                    return null;
                m_newLocationUrls.Remove(url);
                return url;
            }
        }

        public string PendingNewLocations
        {
            get { lock (m_gate) return string.Join(", ", m_newLocationUrls.Keys); }
        }

        public bool IsLocationMigrationInProgress()
        {
            lock (m_gate) return m_newLocationUrls.Count > 0;
        }

        public void PushNewLocationDiscoveryUrl(string url)
        {
            m_currentDiscoveryUrl = url;
        }

        public string GetCurrentDiscoveryUrl()
        {
            return m_currentDiscoveryUrl;
        }

        public void SetDiscoveredLocation(string url, int itemId)
        {
            lock (m_gate) m_discoveredLocations[url] = itemId;
        }

        public bool IsDiscoveryItemResolved(string url, out IItem item)
        {
            int id;
            lock (m_gate)
                if (!m_discoveredLocations.TryGetValue(url, out id))
                {
                    item = null;
                    return false;
                }
            item = LoadItemById(id);
            return item != null;
        }

        #endregion

        #region Views

        /// <summary>The view shown, by the id of the folder it is shown for.</summary>
        public KeyValuePair<int, IView>? CurrentView { get; set; }

        public void SetApplicationDefaultViewIdForItem(int itemId, int viewId)
        {
            lock (m_gate) m_defaultViewIds[itemId] = viewId;
        }

        public void SetApplicationDefaultViewIdForItem(IItem item, int viewId)
        {
            SetApplicationDefaultViewIdForItem(item.getId(), viewId);
        }

        /// <summary>The view chosen for the item, else for its account's top item; -1 for none.</summary>
        public int GetApplicationDefaultViewIdForItemOrParent(IItem item)
        {
            lock (m_gate)
                return m_defaultViewIds.TryGetValue(item.getId(), out var id) || m_defaultViewIds.TryGetValue(item.getAccount().getId(), out id) ? id : -1;
        }

        /// <summary>A view that GetViewsForItem returned.</summary>
        public IView LoadViewById(int viewId)
        {
            lock (m_gate) return m_views.TryGetValue(viewId, out var view) ? view : null;
        }

        /// <summary>The item's views (none for an item without predefined views), the one with defaultViewId (else the engine's default) marked default.</summary>
        public async Task<List<ItemView>> GetViewsForItem(IItem item, int defaultViewId)
        {
            var views = await item.GetViews(BehaviorConsultant, ItemsObserver).ConfigureAwait(false) ?? Tuple.Create((IView)null, Enumerable.Empty<IView>());
            var defaultId = defaultViewId > -1 ? defaultViewId : views.Item1 == null ? -1 : views.Item1.getId();
            var list = views.Item2.Select(v => new ItemView(v, v.getId() == defaultId)).ToList();
            lock (m_gate)
                foreach (var view in list)
                    m_views[view.Id] = view.View;
            return list;
        }

        /// <summary>A view's columns and sort columns by name, and its group-by columns.</summary>
        public void GetViewProperties(IView view, out List<ViewProperty> properties, out List<ViewPropertySort> sorts, out List<ViewPropertyGroupBy> groupBys)
        {
            properties = view.getProperties().Select(p => new ViewProperty(p.getDisplayName().std_str(), null)).ToList();
            sorts = new List<ViewPropertySort>();
            var sort = view.getQuery()?.getSort();
            if (sort != null)
                foreach (var entry in sort.getOrderedSortEntries())
                    sorts.Add(new ViewPropertySort(entry.property.getDisplayName().std_str(), null));
            groupBys = HermesDirect.Instance.GetPropertiesForViewGroupBy(view.getId())
                .Select(name => new ViewPropertyGroupBy(name, false, true)).ToList();
        }

        /// <summary>The query of a child get without a view.</summary>
        public IItemQuery DefaultChildQuery
        {
            get { return m_hermes.getQueryManager().createItemQuery((IItemQueryFilter)null); }
        }

        private ViewSession Session(int itemId, int viewId)
        {
            lock (m_gate) return m_viewSessions.FirstOrDefault(s => s.IsSessionForContext(itemId, viewId));
        }

        /// <summary>Starts paging a folder in a view; one session is kept at a time.</summary>
        public void StartNewViewSession(int itemId, int viewId)
        {
            lock (m_gate)
            {
                m_viewSessions.Clear();
                m_viewSessions.Add(new ViewSession(false, itemId, viewId));
            }
        }

        public void SetNextPageCursorForViewSession(int itemId, int viewId, IPageCursor cursor)
        {
            Session(itemId, viewId)?.SetNextPageCursor(cursor);
        }

        public bool AreMorePagesAvailableInViewSession(int itemId, int viewId)
        {
            var session = Session(itemId, viewId);
            return session != null && session.IsThereANextPage;
        }

        public bool IsContinuousPagingActiveInViewSession(int itemId, int viewId)
        {
            var session = Session(itemId, viewId);
            return session != null && session.ReadUntilEnd;
        }

        /// <summary>Gets the next page of the session's folder, if there is one.</summary>
        public void GetNextPageForViewSession(IItemStream stream, int itemId, int viewId)
        {
            var session = Session(itemId, viewId);
            if (session == null || !session.IsThereANextPage)
                return;
            lock (m_gate)
            {
                var operation = stream.getChildItemsByPageContinue(session.GetAndClearPageCursor());
                if (operation != null)
                    AddOperationIdToCurrentGetList(operation.getId(), false);
            }
        }

        /// <summary>Reads the session's folder to its end, page after page.</summary>
        public void StartGetNextPageContinuousForViewSession(IItemStream stream, int itemId, int viewId)
        {
            Session(itemId, viewId)?.ActivateContinuousDocumentPageMode();
            GetNextPageForViewSession(stream, itemId, viewId);
        }

        #endregion

        #region Time

        /// <summary>The engine's dates are UTC.</summary>
        public DateTime ToLocalTime(DateTime utc)
        {
            return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
        }

        public DateTime ToUTC(DateTime local)
        {
            return local.ToUniversalTime();
        }

        #endregion
    }
}

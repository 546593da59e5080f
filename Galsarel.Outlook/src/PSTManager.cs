/*
 * Manages the add-in's own Outlook data file. It removes an older product's data file, attaches
 * this one through the session, and registers its root and system folders with ContentManager. The
 * predicates (IsInGalsarelPst, the Is*Folder family and the hierarchy checks) compare store IDs
 * first, then entry IDs or folder paths, against the folder references cached during Initialize.
 * Moves out of the explorer's current folder are cancelled unless they are deletes into this
 * store's Deleted Items. A confirmed delete leaves its entry IDs in a pending list, which the
 * Deleted Items ItemAdd handler consumes to ask Hermes to remove the item and start an item sync.
 * Initialize must run first, because most members depend on the session and the folders it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Content;
using Galsarel.General.Resources;
using Galsarel.Hermes.Content;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Configuration;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Diagnostics.Client;
using System.Runtime.InteropServices;
using Galsarel.Notifications;
using Galsarel.Notifications.Interface;
using System.Windows;
using Galsarel.Notifications.Interfaces;
using Microsoft.Office.Interop.Outlook;
using ZenvoLin;
using Exception = System.Exception;

namespace Galsarel.Outlook
{
    public class PSTManager
    {
        /// <summary>
        /// The attached data file's store. AttachPST sets it and DetachPST clears it. While it is
        /// null, Initialize stops early and the store-based checks return false.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Store      m_store    = null;
        /// <summary>
        /// Session passed to Initialize. AttachPST, DetachPST, RemovePreviousProductPST and
        /// DeleteDocumentByItemID all dereference it, so none of them can run before Initialize.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.NameSpace  m_session  = null;
        
        /// <summary>
        /// ShowAlert invokes this with pane title, tile title and body. When nothing is attached,
        /// the alert is dropped silently.
        /// </summary>
        public EventHandler<AlertEventArgs> AlertNotification;

        public Galsarel.Outlook.LoadingIndicator.LoadingWindowVM loadingWindowVM;

        /// <summary>
        /// Resolved from the named native DLL on the first call. CharSet.Unicode passes both
        /// strings as UTF-16 with the stdcall convention.
        /// </summary>
        [DllImport("Galsarel.PstOverrideServer.dll", EntryPoint = "OverridePSTDisableGrow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool OverridePSTDisableGrow(string MsgStoreID, string ServerPath);

        /// <summary>
        /// The native side returns a BSTR, which the marshaller turns into a managed string.
        /// </summary>
        [DllImport("Galsarel.PstOverrideServer.dll", EntryPoint = "VerifyEmbeddedSignature", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string VerifyEmbeddedSignature(string ServerPath);
        /// <summary>
        /// Created once by the static initializer. Instance hands out this same object, so event
        /// subscriptions, cached folders and the delete batch lists are shared by every caller that
        /// uses Instance.
        /// </summary>
        static PSTManager m_singleton = new PSTManager();

        public static PSTManager Instance { get { return m_singleton; } }

        /// <summary>
        /// The path passed to Initialize. AttachPST also uses it to find the store again after
        /// adding it.
        /// </summary>
        public string PSTFile { get { return m_pstFile; } }

        /// <summary>
        /// Null until CreateStreamsFolder caches the folder. The accounts, recovered items and
        /// one-time discovery properties below follow the same rule with their own Create methods.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Folder StreamsFolder
        {
            get { return _streamsFolder; }
        }

        public Microsoft.Office.Interop.Outlook.Folder AccountsFolder
        {
            get { return _accountsFolder; }
        }

        public Microsoft.Office.Interop.Outlook.Folder RecoveredItemsFolder
        {
            get { return _recoveredItemsFolder; }
        }

        public Microsoft.Office.Interop.Outlook.Folder OneTimeDiscoveryFolder
        {
            get { return _oneTimeDiscoveryFolder; }
        }

        /// <summary>
        /// Serialises the swap of _currentFolder in SetCurrentFolder, so the unsubscribe from the
        /// old folder and the subscribe to the new one happen as one step.
        /// </summary>
        private object _currentFolderLock = new object();
        /// <summary>
        /// The explorer folder whose BeforeFolderMove and BeforeItemMove events are currently
        /// hooked. Holding it in a field keeps the COM object that raises those events referenced.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Folder _currentFolder = null;
        private Microsoft.Office.Interop.Outlook.Folder _rootFolder = null;
        private Microsoft.Office.Interop.Outlook.Folder _streamsFolder = null;
        private Microsoft.Office.Interop.Outlook.Folder _accountsFolder = null;
        private Microsoft.Office.Interop.Outlook.Folder _recoveredItemsFolder = null;
        private Microsoft.Office.Interop.Outlook.Folder _oneTimeDiscoveryFolder = null;
        /// <summary>
        /// Cached by Initialize. BeforeItemMove_Handler matches delete destinations against its
        /// EntryID. BeforeFolderMove_Handler and CleanUp compare against its Name.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Folder _deletedItemsFolder = null;
        /// <summary>
        /// Kept in a field so the Items collection whose ItemAdd drives DeletedItems_ItemAdd stays
        /// referenced for as long as this manager lives.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Items        _deletedItems       = null;
        private string m_pstFile = null;
        /// <summary>
        /// Cancellable of the last item sync started by DeletedItems_ItemAdd. The next confirmed
        /// removal cancels it before starting a new one.
        /// </summary>
        private ICancellable _currentCallToItemSync;
        private string InstallationPath
        {
            get { return System.AppDomain.CurrentDomain.BaseDirectory; }          
        }
        /// <summary>
        /// Walks the session's stores and returns the first one whose FilePath equals pstPath,
        /// ignoring case, or null if none matches.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Store FindStoreForPath(Microsoft.Office.Interop.Outlook.Stores rootStores, string pstPath)
        {
            // Outlook collections are 1-based, so the index runs from 1 up to and including Count.
            for (int i = 1; i <= rootStores.Count; i++)
            {
                try
                {
                    Microsoft.Office.Interop.Outlook.Store store = rootStores[i];

                    LoggingManager.Instance.Info("Checking store '{0}'", store.DisplayName);
                    // Stores without a file path, such as server-backed ones, report null here and
                    // are skipped.
                    if (store.FilePath != null && string.Equals(store.FilePath, pstPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // store is the one with a matching filepath
                        return store;
                    }
                }
                catch (System.Exception e)
                {
                    // A store that throws while being read is logged and the loop moves on to the
                    // next one, so a single broken store cannot stop the search.
                    LoggingManager.Instance.Error(e, "Unable resolve an Outlook data store. ");
                }
            }
            return null;
        }
        /// <summary>
        /// Raised when the data file is attached or detached.
        /// </summary>
        public event EventHandler OnStatusChanged;

        /// <summary>
        /// Sets the session and the data file up: an old product's file is taken out, this one is
        /// attached, moves out of it and deletes into its Deleted Items are watched, and the root
        /// and system folders are registered.
        /// </summary>
        public void Initialize(Microsoft.Office.Interop.Outlook.NameSpace session, string pstFile)
        {
            // Both fields must be set before the next two calls, which use the session and the
            // file path.
            m_session = session;
            m_pstFile = pstFile;
            // The old product's store is removed before this file is attached, so the two are
            // never attached at the same time after this point.
            RemovePreviousProductPST();
            AttachPST();
            // If attaching failed, the folder fields stay null. The Create*, Hide* and Is* members
            // then do nothing or return false.
            if (m_store == null)
            {
                return;
            }
            _rootFolder = m_store.GetRootFolder() as Microsoft.Office.Interop.Outlook.Folder;
            _deletedItemsFolder = m_store.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems) as Microsoft.Office.Interop.Outlook.Folder;
            // The ItemAdd subscription is what lets confirmed deletes reach Hermes through
            // DeletedItems_ItemAdd.
            _deletedItems = _deletedItemsFolder.Items;
            _deletedItems.ItemAdd += DeletedItems_ItemAdd;
            // The system folders must exist before hiding, because HideDefaultGalsarelFoldersInPst
            // only touches the cached folder fields and skips any that are still null.
            CreateCoreFolders();
            HideDefaultGalsarelFoldersInPst();
        }

        /// <summary>
        /// The folder shown in the explorer: moves of it and of its items are checked while it is current.
        /// </summary>
        public void SetCurrentFolder(Microsoft.Office.Interop.Outlook.MAPIFolder folder)
        {
            // Several threads may switch folders, so the old subscription must be removed and the
            // new one added under the same lock.
            lock (_currentFolderLock)
            {
                // Unsubscribing first ensures the move handlers only ever fire for the folder that
                // is current now, not for folders shown earlier.
                if (_currentFolder != null)
                {
                    _currentFolder.BeforeFolderMove -= BeforeFolderMove_Handler;
                    _currentFolder.BeforeItemMove -= BeforeItemMove_Handler;
                }
                // A null argument, or a MAPIFolder that is not a Folder, leaves _currentFolder
                // null and no move events hooked.
                _currentFolder = folder as Microsoft.Office.Interop.Outlook.Folder;
                if (_currentFolder != null)
                {
                    _currentFolder.BeforeFolderMove += BeforeFolderMove_Handler;
                    _currentFolder.BeforeItemMove += BeforeItemMove_Handler;
                }
            }
        }

        /// <summary>
        /// Adds the data file to the session once. If a store is already held, the call does
        /// nothing. It needs Initialize to have set m_session and the file path.
        /// </summary>
        public void AttachPST()
        {
            if (m_store == null)
            {
                try
                {
                    m_session.AddStore(PSTFile);
                    // AddStore returns nothing, so the new store is found again by matching its
                    // file path, ignoring case.
                    m_store = FindStoreForPath(m_session.Stores, PSTFile);

                    if (m_store == null)
                    {
                        // If the added file cannot be found again by path, the session's default
                        // store is used instead. In that case the root folder is not renamed.
                        m_store = m_session.DefaultStore;
                    }
                    else
                    {
                        // update store root name
                        m_store.GetRootFolder().Name = LocalSettings.Instance["PSTRootName"].Value;
                    }
                    // Raised after every attach attempt that did not throw, including the fallback
                    // to the default store. If AddStore throws, nothing is raised and m_store
                    // stays null.
                    OnStatusChanged?.Invoke(this, EventArgs.Empty);
                }
                catch (System.Exception e)
                {
                    LoggingManager.Instance.Error(e, "Exception during attaching of PST");
                }
            }
        }

        /// <summary>
        /// Removes the store through its root folder and raises OnStatusChanged. The cached folder
        /// fields are left as they are.
        /// </summary>
        public void DetachPST()
        {
            if (m_store != null)
            {
                Microsoft.Office.Interop.Outlook.MAPIFolder rootFolder = m_store.GetRootFolder();

                if (rootFolder != null)
                {
                    // m_store is only cleared when a root folder was found. Otherwise the store
                    // stays attached and no event is raised.
                    m_session.RemoveStore(rootFolder);
                    m_store = null;
                    OnStatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Detaches at most one older data file, the first one FindPreviousProductStore matches. A
        /// failure to remove it is logged and does not stop Initialize.
        /// </summary>
        public void RemovePreviousProductPST()
        {
            Microsoft.Office.Interop.Outlook.Store store = FindPreviousProductStore();

            if (store != null)
            {
                // found PST for a previous product so remove
                LoggingManager.Instance.Info("PstManager - found old store to remove, path: {0}\n\tDisplayName: {1}", store.FilePath, store.DisplayName);

                // The store is removed through its root folder, because RemoveStore takes a folder
                // rather than a store.
                Microsoft.Office.Interop.Outlook.Folder storeRootFolder = store.GetRootFolder() as Microsoft.Office.Interop.Outlook.Folder;
                try
                {
                    // remove the store from Outlook
                    m_session.RemoveStore(storeRootFolder);
                }
                catch (System.Exception e)
                {
                    LoggingManager.Instance.Error(e, "Unable to remove the old store.");
                }
            }
        }

        /// <summary>
        /// Returns the first store that IsPreviousProductStore accepts, or null. Errors on a single
        /// store are logged and skipped. An error reading the collection itself ends the search
        /// with null.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Store FindPreviousProductStore()
        {
            Microsoft.Office.Interop.Outlook.Store productStore = null;
            try
            {
                Microsoft.Office.Interop.Outlook.Stores stores = m_session.Stores;

                for (int i = 1; i <= stores.Count; i++)
                {
                    try
                    {
                        Microsoft.Office.Interop.Outlook.Store store = stores[i];
                        if (IsPreviousProductStore(store))
                        {
                            productStore = store;
                            break;
                        }
                    }
                    catch (System.Exception e)
                    {
                        LoggingManager.Instance.Error(e, "PstManager - unable resolve an Outlook data store. ");
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingManager.Instance.Error(e, "PstManager - failed to retrieve Outlook Store!");
            }
            return productStore;
        }

        /// <summary>
        /// Accepts only local data-file stores that are neither cached nor online Exchange stores.
        /// Among those, it checks whether the file name matches the moniker.
        /// </summary>
        private bool IsPreviousProductStore(Microsoft.Office.Interop.Outlook.Store store)
        {
            if (!store.IsDataFileStore || store.IsCachedExchange || store.ExchangeStoreType != Microsoft.Office.Interop.Outlook.OlExchangeStoreType.olNotExchange)
            {
                return false;
            }
            string monikerName = "\\GalsarelOnline.pst";
            // Both sides are lower-cased, so a path such as C:\Data\GALSARELONLINE.pst matches the
            // moniker, while a file named XGalsarelOnline.pst does not, because the backslash is
            // part of the moniker.
            if (store.FilePath.ToLowerInvariant().EndsWith(monikerName.ToLowerInvariant()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers the root first, then the four system folders. Each system folder names
        /// _rootFolder.EntryID as its parent. Without a root folder nothing is created.
        /// </summary>
        public void CreateCoreFolders()
        {
            if (_rootFolder != null)
            {
                CreateRootFolder();
                CreateRecoveredItemsFolder();
                CreateStreamsFolder();
                CreateAccountsFolder();
                CreateOneTimeDiscoveryFolder();
            }
        }

        /// <summary>
        /// Sets the same boolean MAPI property that HideDefaultGalsarelFoldersInPst uses, here on
        /// one of the store's default folders. Errors are logged. The log shows the enum's type
        /// name, not which folder it was.
        /// </summary>
        public void HideDefaultOutlookFolderInPst(Microsoft.Office.Interop.Outlook.OlDefaultFolders defaultFolder)
        {
            if (_rootFolder != null)
            {
                try
                {
                    // A null result from GetDefaultFolder, or a failure in SetProperty, ends up in
                    // the catch and is only logged.
                    Microsoft.Office.Interop.Outlook.Folder folder = m_store.GetDefaultFolder(defaultFolder) as Microsoft.Office.Interop.Outlook.Folder;
                    folder.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", true);
                }
                catch (System.Exception e)
                {
                    LoggingManager.Instance.Error(e, "Cannot hide Outlook's default folder, \"{0}\".", defaultFolder.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Sets the same boolean property on the recovered items and one-time discovery folders.
        /// The streams and accounts folders are left untouched. Unlike
        /// HideDefaultOutlookFolderInPst, errors here are not caught.
        /// </summary>
        public void HideDefaultGalsarelFoldersInPst()
        {
            if (_rootFolder != null)
            {
                if (_recoveredItemsFolder != null)
                    _recoveredItemsFolder.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", true);
                if (_oneTimeDiscoveryFolder != null)
                    _oneTimeDiscoveryFolder.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", true);
            }
        }

        /// <summary>
        /// Registers the store's existing root folder in ContentManager as a system folder. No
        /// folder is created: StoreItem points at the root directly, and there is no guard against
        /// registering it more than once.
        /// </summary>
        public void CreateRootFolder()
        {
            if (_rootFolder != null)
            {
                // The root uses Guid.Empty for both its own ID and its parent ID. SetParent then
                // ties it to the root's own EntryID.
                ContentItem item = new ContentItem(Guid.Empty);
                item.Name = LocalSettings.Instance["PSTRootName"].Value;
                item.ParentID = Guid.Empty;
                item.Attributes.Add(new SystemFolderAttribute());
                item.SetParent(_rootFolder.EntryID);

                PSTFolder folder = new PSTFolder();
                folder.StoreItem = _rootFolder;
                folder.StoreParentID = _rootFolder.EntryID;
                folder.Name = item.Name;
                folder.HomePage = LocalSettings.Value("RootHomePage", null);
                item.Add(folder);
                ContentManager.Instance.Add(item);
                // ShowHomePage is turned on only after the item has been added to ContentManager.
                folder.ShowHomePage = true;
            }
        }

        /// <summary>
        /// Renames the store root to the current PSTRootName setting. AttachPST applies the same
        /// rename when it finds the store.
        /// </summary>
        public void UpdateRootFolderName()
        {
            if (_rootFolder != null)
                _rootFolder.Name = LocalSettings.Instance["PSTRootName"].Value;
        }

        /// <summary>
        /// Builds the recovered items system folder as a ContentItem with three parts: a
        /// SystemFolderAttribute carrying the special sync-engine ID, a PSTFolder under the root,
        /// and a SyncEngineItem with parent 0. It then adds the item to ContentManager. If the
        /// field is already set, nothing happens.
        /// </summary>
        public void CreateRecoveredItemsFolder()
        {
            if (_rootFolder != null && _recoveredItemsFolder == null)
            {
                // Any folder already under the root with this name is deleted first, so the folder
                // registered below does not collide with a leftover one.
                RemoveIfExists(Strings.Folder_RecoveredItems);
                ContentItem item = new ContentItem();
                item.Name = Strings.Folder_RecoveredItems;

                SystemFolderAttribute systemFolderAttribute = new SystemFolderAttribute();
                systemFolderAttribute.SyncEngineID = (int)SpecialItemId.RecoveredItemsFolder;
                item.Attributes.Add(systemFolderAttribute);
                item.SetParent(_rootFolder.EntryID);

                PSTFolder folder = new PSTFolder();
                folder.StoreParentID = _rootFolder.EntryID;
                folder.Name = item.Name;
                item.Add(folder);

                SyncEngineItem syncEngineItem = new SyncEngineItem();
                // Parent 0 together with the special item ID marks this as a top-level sync-engine
                // folder, using the same ID as the attribute above.
                syncEngineItem.StoreParentID = 0;
                syncEngineItem.StoreItemID = (int)SpecialItemId.RecoveredItemsFolder;
                syncEngineItem.Name = item.Name;
                syncEngineItem.IsAccount = false;
                syncEngineItem.Account = Guid.Empty;
                item.Add(syncEngineItem);

                ContentManager.Instance.Add(item);
                // The field is read from folder.StoreItem only after the ContentManager.Add call.
                // If that is still null, the field stays null and a later call tries again.
                _recoveredItemsFolder = folder.StoreItem;
            }
        }

        /// <summary>
        /// Same construction as CreateRecoveredItemsFolder, using the one-time discovery name and
        /// special ID. It has no home page.
        /// </summary>
        public void CreateOneTimeDiscoveryFolder()
        {
            if (_rootFolder != null && _oneTimeDiscoveryFolder == null)
            {
                RemoveIfExists(Strings.Folder_OneTimeDiscovery);
                ContentItem item = new ContentItem();
                item.Name = Strings.Folder_OneTimeDiscovery;

                SystemFolderAttribute systemFolderAttribute = new SystemFolderAttribute();
                systemFolderAttribute.SyncEngineID = (int)SpecialItemId.OneTimeDiscoveryFolder;
                item.Attributes.Add(systemFolderAttribute);
                item.SetParent(_rootFolder.EntryID);

                PSTFolder folder = new PSTFolder();
                folder.StoreParentID = _rootFolder.EntryID;
                folder.Name = item.Name;
                item.Add(folder);

                SyncEngineItem syncEngineItem = new SyncEngineItem();
                syncEngineItem.StoreParentID = 0;
                syncEngineItem.StoreItemID = (int)SpecialItemId.OneTimeDiscoveryFolder;
                syncEngineItem.Name = item.Name;
                syncEngineItem.IsAccount = false;
                syncEngineItem.Account = Guid.Empty;
                item.Add(syncEngineItem);

                ContentManager.Instance.Add(item);
                _oneTimeDiscoveryFolder = folder.StoreItem;
            }
        }

        /// <summary>
        /// Same construction as the recovered items folder, plus a home page from
        /// SpecialFolderHomePage. ShowHomePage is enabled after the item is registered.
        /// </summary>
        public void CreateAccountsFolder()
        {
            if (_rootFolder != null && _accountsFolder == null)
            {
                RemoveIfExists(Strings.Folder_Accounts);
                ContentItem item = new ContentItem();
                item.Name = Strings.Folder_Accounts;

                SystemFolderAttribute systemFolderAttribute = new SystemFolderAttribute();
                systemFolderAttribute.SyncEngineID = (int)SpecialItemId.AccountsFolder;
                item.Attributes.Add(systemFolderAttribute);
                item.SetParent(_rootFolder.EntryID);

                PSTFolder folder = new PSTFolder();
                folder.StoreParentID = _rootFolder.EntryID;
                folder.Name = item.Name;
                item.Add(folder);
                folder.HomePage = LocalSettings.Value("SpecialFolderHomePage", null);

                SyncEngineItem syncEngineItem = new SyncEngineItem();
                syncEngineItem.StoreParentID = 0;
                syncEngineItem.StoreItemID = (int)SpecialItemId.AccountsFolder;
                syncEngineItem.Name = item.Name;
                syncEngineItem.IsAccount = false;
                syncEngineItem.Account = Guid.Empty;
                item.Add(syncEngineItem);

                ContentManager.Instance.Add(item);
                _accountsFolder = folder.StoreItem;
                folder.ShowHomePage = true;
            }
        }

        /// <summary>
        /// Same construction as the accounts folder, using the streams name and special ID.
        /// </summary>
        public void CreateStreamsFolder()
        {
            if (_rootFolder != null && _streamsFolder == null)
            {
                RemoveIfExists(Strings.Folder_Streams);
                ContentItem item = new ContentItem();
                item.Name = Strings.Folder_Streams;

                SystemFolderAttribute systemFolderAttribute = new SystemFolderAttribute();
                systemFolderAttribute.SyncEngineID = (int)SpecialItemId.StreamsFolder;
                item.Attributes.Add(systemFolderAttribute);
                item.SetParent(_rootFolder.EntryID);

                PSTFolder folder = new PSTFolder();
                folder.StoreParentID = _rootFolder.EntryID;
                folder.Name = Strings.Folder_Streams;
                folder.HomePage = LocalSettings.Value("SpecialFolderHomePage", null);
                item.Add(folder);

                SyncEngineItem syncEngineItem = new SyncEngineItem();
                syncEngineItem.StoreItemID = (int)SpecialItemId.StreamsFolder;
                syncEngineItem.StoreParentID = 0;
                syncEngineItem.Name = item.Name;
                syncEngineItem.IsAccount = false;
                syncEngineItem.Account = Guid.Empty;
                item.Add(syncEngineItem);

                ContentManager.Instance.Add(item);
                _streamsFolder = folder.StoreItem;
                folder.ShowHomePage = true;
            }
        }

        /// <summary>
        /// Deletes every top-level folder of the store except those named like the recovered items
        /// folder and the Deleted Items folder. Each failure is logged as a warning and the
        /// remaining folders are still processed.
        /// </summary>
        public void CleanUp()
        {
            if(m_store == null)
            {
                return;
            }
            Microsoft.Office.Interop.Outlook.MAPIFolder rootFolder = m_store.GetRootFolder();
            if (rootFolder == null)
            {
                return;
            }

            // AllowMoves is raised for the whole sweep and lowered afterwards, rather than being
            // restored to its previous value.
            HostAddIn.AllowMoves = true;
            // The loop counts down because each deletion shifts the indexes of the folders after
            // it. Going from Count to 1 means no folder is skipped.
            for (int i = rootFolder.Folders.Count; i >= 1; i--)
            {
                Microsoft.Office.Interop.Outlook.Folder subFolder = rootFolder.Folders[i] as Microsoft.Office.Interop.Outlook.Folder;
                LoggingManager.Instance.Info(string.Format("Checking folder '{0}'", subFolder.Name));
                if (subFolder.Name != Strings.Folder_RecoveredItems && subFolder.Name != _deletedItemsFolder.Name)
                {
                    try
                    {
                        DeleteFolder(subFolder);
                    }
                    catch (System.Exception e)
                    {
                        LoggingManager.Instance.Warn(string.Format("Folder '{0}' :: {1}", subFolder.Name, e.ToString()));
                    }
                }
            }
            HostAddIn.AllowMoves = false;
            LoggingManager.Instance.Info("*** Cleanup finished ***");
        }

        /// <summary>
        /// Set by the delete confirmation dialog in BeforeItemMove_Handler. It decides whether the
        /// remaining items of the current batch may move to Deleted Items.
        /// </summary>
        private bool m_confirmDeleteBatch = false;
        /// <summary>
        /// Entry IDs the user confirmed for deletion. BeforeItemMove_Handler adds them, and
        /// DeletedItems_ItemAdd removes each one when the item arrives. It is locked on itself
        /// because both handlers touch it.
        /// </summary>
        private List<string> _userPendingDeleteIDsList = new List<string>();
        /// <summary>
        /// Entry IDs from the selection that still have to pass through BeforeItemMove_Handler in
        /// the current delete. The dialog is shown only when this list is empty.
        /// </summary>
        private List<string> m_deleteBatch = new List<string>();
        /// <summary>
        /// Set to true by CreateFolder. Nothing in this class sets it back to false.
        /// </summary>
        private bool _isCreateFolderCalled;
        
        public bool IsCreateFolderCalled
        {
            get { return _isCreateFolderCalled; }
            set { _isCreateFolderCalled = value; }
        }
        /// <summary>
        /// Creates a subfolder, renaming it with a numbered suffix when the name is taken. Returns
        /// null if Folders.Add fails.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Folder CreateFolder(Microsoft.Office.Interop.Outlook.Folder parentFolder, string name, string homePage = null, string description = null)
        {
            IsCreateFolderCalled = true;
            if (string.IsNullOrEmpty(name))
                name = "Untitled";

            // itemID is null here, so any existing folder with this name counts as a clash. The
            // name becomes, for example, "Notes (002)", and the call returns null.
            MAPIFolder folder = this.GetUniqueName(parentFolder, null, ref name);
            if (folder == null)
            {
                try
                {
                    // Type.Missing leaves the folder type to Outlook's default for the parent.
                    folder = (Microsoft.Office.Interop.Outlook.Folder)parentFolder.Folders.Add(name, Type.Missing);
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "PST: Folder creation {0} in {1} failed ", name, parentFolder.Name);
                }
            }
            else
            {
                LoggingManager.Instance.Info("PST: Folder creation {0} in {1} - folder already exists ", name, parentFolder.Name);
            }

            return (Microsoft.Office.Interop.Outlook.Folder)folder;
        }

        /// <summary>
        /// Returns the folder that blocks the name, or null once name has been changed to a free
        /// one. If the clashing folder has the given itemID, it is returned unchanged with the
        /// original name.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.MAPIFolder GetUniqueName(Microsoft.Office.Interop.Outlook.Folder parentFolder, string itemID, ref string name)
        {
            Microsoft.Office.Interop.Outlook.MAPIFolder existing = this.FindFolder(parentFolder, name);
            if (existing != null && existing.EntryID != itemID )
            {
                string baseName = name;
                // Tries suffixes 002 through 099, with three digits from the 000 format. For
                // example, if "A" and "A (002)" exist but "A (003)" does not, the loop ends with
                // name "A (003)" and existing null.
                for (int idx = 2; existing != null && idx < 100; idx++)
                {
                    name = string.Format("{0} ({1:000})", baseName, idx); 
                    existing = this.FindFolder(parentFolder, name);
                }
                // When all 98 suffixes are taken, name reverts to the base name and the method
                // returns the folder found for the last suffix tried.
                if(existing!=null)
                    name = baseName;
            }
            return existing;
        }

        /// <summary>
        /// Returns the first direct subfolder whose name equals the given one, using an ordinal,
        /// case-sensitive comparison, or null.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.MAPIFolder FindFolder(Microsoft.Office.Interop.Outlook.Folder parentFolder, string name)
        {
            foreach (MAPIFolder subFolder in parentFolder.Folders)
            {
                if (subFolder.Name == name)
                    return subFolder;
            }
            return null;
        }

        /// <summary>
        /// Same ordinal name test as FindFolder, returning only whether a match exists.
        /// </summary>
        public bool FolderExists(Microsoft.Office.Interop.Outlook.Folder parentFolder, string name)
        {
            foreach (object subFolder in parentFolder.Folders)
            {
                if (((Microsoft.Office.Interop.Outlook.MAPIFolder)subFolder).Name == name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the explorer show the first subfolder of the current folder, then switches to
        /// parentFolder. If the current folder has no subfolders, only the last assignment runs.
        /// </summary>
        public void PSTExpand(Microsoft.Office.Interop.Outlook.MAPIFolder parentFolder)
        {
            foreach (object fo in HostAddIn.ActiveExplorer.CurrentFolder.Folders)
            {
                if (fo is Microsoft.Office.Interop.Outlook.MAPIFolder)
                {
                    HostAddIn.ActiveExplorer.CurrentFolder = fo as Microsoft.Office.Interop.Outlook.MAPIFolder;
                    break;
                }
            }
            HostAddIn.ActiveExplorer.CurrentFolder = parentFolder ; 
        }

        /// <summary>
        /// Returns true whenever the document belongs to this store, even if Save or Delete then
        /// failed and was only logged. It returns false for a null ID, an item that is not a
        /// DocumentItem, or a document in another store.
        /// </summary>
        public bool DeleteDocumentByItemID(string itemID)
        {
            if (itemID != null)
            {
                // Looks the item up in this store only, by passing its StoreID.
                object item = m_session.GetItemFromID(itemID, m_store.StoreID);
                if (item is DocumentItem)
                {
                    DocumentItem doc = item as DocumentItem;
                    if (IsInGalsarelPST(doc))
                    {
                        try
                        {
                            // The document is saved before Delete is called on it.
                            doc.Save();
                            doc.Delete();
                        }
                        catch (Exception e)
                        {
                            LoggingManager.Instance.Error(e, "failed to Delete Document By ItemID, ID = {0}", itemID);
                        }
                        return true;
                    }
                    else
                    {
                        LoggingManager.Instance.Warn("DeleteDocumentByItemID - attempt to delete item no longer in store!");
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Read from settings on every access. It falls back to 100 when the setting is absent.
        /// </summary>
        public int MaxFilesPerFolder { get { return LocalSettings.Value<int>("MaxItemsPerFolder", 100);  } }

        /// <summary>
        /// Moves a folder with AllowMoves raised, then restores the previous value. A null
        /// destination skips the move but still saves and restores the flag.
        /// </summary>
        public void MoveToFolder(Microsoft.Office.Interop.Outlook.Folder folder, Microsoft.Office.Interop.Outlook.Folder destinationFolder)
        {
            if (folder != null)
            {
                LocalLogger.Instance.Debug("### Moving folder {0}", folder.Name);
                bool saveAllowMoves = HostAddIn.AllowMoves;
                HostAddIn.AllowMoves = true;
                if (destinationFolder != null)
                {
                    try
                    {
                        folder.MoveTo(destinationFolder);

                    }
                    catch (System.Exception e)
                    {
                        LoggingManager.Instance.Error(e, "failed to move a folder to {0}", destinationFolder.Name);
                    }
                }
                HostAddIn.AllowMoves = saveAllowMoves;
            }
            else
            {
                LoggingManager.Instance.Info("The folder to move is not found");
            }
        }

        /// <summary>
        /// Deletes a folder with AllowMoves temporarily raised. If a Delete call throws, the catch
        /// only logs, and AllowMoves remains true.
        /// </summary>
        public void DeleteFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (folder != null)
            {
                try
                {
                    LocalLogger.Instance.Debug("### Deleting folder {0}", folder.Name);
                    bool saveAllowMoves = HostAddIn.AllowMoves;
                    HostAddIn.AllowMoves = true;
                    object parent = folder.Parent;
                    string path = folder.FolderPath;
                    folder.Delete();
                    path = folder.FolderPath;
                    folder.Delete();
                    HostAddIn.AllowMoves = saveAllowMoves;
                }
                catch (System.Exception e)
                {
                    LoggingManager.Instance.Error(e, "Trying to delete folder {0}", folder.Name);
                }
            }
        }

        /// <summary>
        /// True for the root, recovered items, Deleted Items, streams and accounts folders, and for
        /// any direct child of the streams folder.
        /// </summary>
        public bool IsSpecialFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            return IsGalsarelRootFolder(folder) || IsRecoveredItemsFolder(folder) || IsDeletedItemsFolder(folder) || IsSpecificStreamFolder(folder) || 
                IsStreamsFolder(folder) || IsAccountsFolder(folder);
        }

        /// <summary>
        /// Matches the recovered items folder, the Deleted Items folder and anything beneath either
        /// of them.
        /// </summary>
        public bool IsInSpecialFolderHierarchy(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            return (IsInRecoveredItemsHierarchy(folder) || IsInDeletedItemsHierarchy(folder));
        }

        /// <summary>
        /// True for folders nested somewhere under an account or site folder inside the Accounts
        /// folder, excluding folders whose own names start with the account, site or subsite
        /// prefix.
        /// </summary>
        public bool IsInAccountsFolderHierarchyAndNotAnAccount(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            bool result = false;
            string path = folder.FullFolderPath.ToLowerInvariant();
            string accountPrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Account);
            string sitePrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Site);
            string subsitePrefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Subsite);

            // Paths are compared lower-cased. The prefixes come from
            // AppStrings.SelectByWindowsVersion, so the matched text can differ between Windows
            // versions.
            string accountPath = ("\\\\" + LocalSettings.Instance["PSTRootName"].Value + "\\" + Strings.Folder_Accounts + "\\" + accountPrefix).ToLowerInvariant();
            string sitePath = ("\\\\" + LocalSettings.Instance["PSTRootName"].Value + "\\" + Strings.Folder_Accounts + "\\" + sitePrefix).ToLowerInvariant();
            if (path.StartsWith(accountPath) || path.StartsWith(sitePath))
            {
                // Take root R, accounts folder A and account prefix "Acc". For \\R\A\Acc1\Docs,
                // removing the prefix path leaves "1\docs", which contains a backslash, so "Docs"
                // qualifies. For \\R\A\Acc1 only "1" is left, so the result is false. The name
                // checks are case-sensitive.
                result = path.Replace(accountPath, "").Replace(sitePath, "").IndexOf("\\") >= 0 && !folder.Name.StartsWith(accountPrefix) 
                        && !folder.Name.StartsWith(sitePrefix) && !folder.Name.StartsWith(subsitePrefix);
            }
            return result;
        }

        public bool IsGalsarelRootFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if(_rootFolder == null || folder == null)
            {
                return false;
            }
            // EntryIDs are compared only after confirming the folder lives in this store, because
            // an equal EntryID string in another store would not identify the same folder.
            return IsInGalsarelPst(folder) ? (this._rootFolder.EntryID == folder.EntryID) : false;
        }

        public bool IsRecoveredItemsFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if(_rootFolder == null || _recoveredItemsFolder == null || folder == null)
            {
                return false;
            }
            return IsInGalsarelPst(folder) ? (this._recoveredItemsFolder.EntryID == folder.EntryID) : false;
        }

        /// <summary>
        /// Fetches the store's Deleted Items folder on each call instead of using the cached field,
        /// then compares EntryIDs.
        /// </summary>
        public bool IsDeletedItemsFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (_rootFolder == null || folder == null || null == m_store)
            {
                return false;
            }
            Microsoft.Office.Interop.Outlook.MAPIFolder deletedItemsFolder = m_store.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            return IsInGalsarelPst(folder) ? (deletedItemsFolder.EntryID == folder.EntryID) : false;
        }

        /// <summary>
        /// Matches any direct child of the streams folder. A folder whose parent is not a Folder,
        /// such as a store root, returns false.
        /// </summary>
        public bool IsSpecificStreamFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (_rootFolder == null || _streamsFolder == null || folder == null)
            {
                return false;
            }
            else if (!IsInGalsarelPst(folder) || !(folder.Parent is Microsoft.Office.Interop.Outlook.Folder))
            {
                return false;
            }
            return IsInGalsarelPst(folder) ? (this._streamsFolder.EntryID == (folder.Parent as Microsoft.Office.Interop.Outlook.Folder).EntryID) : false;
        }

        public bool IsStreamsFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (_rootFolder == null || _streamsFolder == null || folder == null)
            {
                return false;
            }
            return IsInGalsarelPst(folder) ? (this._streamsFolder.EntryID == folder.EntryID) : false;
        }

        /// <summary>
        /// True when the folder's parent is tracked in ContentManager as a stream item whose
        /// StreamAttribute is not marked local. Unlike the other checks, this one does not compare
        /// store IDs.
        /// </summary>
        public bool IsCecStreamFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (_rootFolder == null || _streamsFolder == null || folder == null)
            {
                return false;
            }
            if (!ContentManager.Instance.Contains(folder.Parent.EntryID))
            {
                return false;
            }
            if (folder.Parent == null)
            {
                return false;
            }
            Galsarel.General.Interfaces.IContentItem item = ContentManager.Instance[folder.Parent.EntryID];

            if (item != null && item.IsStream) 
            {
                // A stream item without a StreamAttribute is treated as not matching.
                if ((item.Attributes.ContainsType(AttributeTypes.StreamAttribute)) && !(item.Attributes[AttributeTypes.StreamAttribute] as StreamAttribute).IsLocal) 
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsAccountsFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (_rootFolder == null || _accountsFolder == null || folder == null)
            {
                return false;
            }
            return IsInGalsarelPst(folder) ? (this._accountsFolder.EntryID == folder.EntryID) : false;
        }

        /// <summary>
        /// Membership is decided by StoreID alone. Null arguments, or a missing root folder, give
        /// false.
        /// </summary>
        public bool IsInGalsarelPst(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (this._rootFolder == null || folder == null)
            {
                return false;
            }
            return (this._rootFolder.StoreID == folder.StoreID);
        }

        /// <summary>
        /// False until the recovered items folder has been created, because IsInGalsarelHierarchy
        /// rejects a null parent.
        /// </summary>
        public bool IsInRecoveredItemsHierarchy(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            return this.IsInGalsarelHierarchy(this._recoveredItemsFolder, folder);
        }

        public bool IsInDeletedItemsHierarchy(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            if (null == m_store)
            {
                return false;
            }
            Microsoft.Office.Interop.Outlook.MAPIFolder deletedItemsFolder = m_store.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            return this.IsInGalsarelHierarchy(deletedItemsFolder as Microsoft.Office.Interop.Outlook.Folder, folder);
        }

        /// <summary>
        /// Compares StoreIDs, so the result is false until a store is attached.
        /// </summary>
        public bool IsGalsarelStore(Microsoft.Office.Interop.Outlook.Store store)
        {
            if (null == m_store || null == store)
            {
                return false;
            }
            return (this.m_store.StoreID == store.StoreID);
        }

        /// <summary>
        /// Only the first item of the sequence decides the result. An empty sequence, a first item
        /// that is neither mail nor a document, or any exception while reading it gives false.
        /// </summary>
        public bool IsInGalsarelHierarchy(System.Collections.IEnumerable items)
        {
            bool result = false;
            try
            {
                foreach (object item in items)
                {
                    if (item is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem mail = item as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mail.Parent != null)
                        {
                            result = this.IsInGalsarelPst(mail.Parent);
                        }
                        break;
                    }
                    else if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
                    {
                        Microsoft.Office.Interop.Outlook.DocumentItem doc = item as Microsoft.Office.Interop.Outlook.DocumentItem;
                        if (doc.Parent != null)
                        {
                            result = this.IsInGalsarelPst(doc.Parent);
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same first-item rule as the IEnumerable overload of IsInGalsarelHierarchy, but it tests
        /// for the recovered items subtree instead of the whole store.
        /// </summary>
        public bool IsInRecoveredItemsHierarchy(System.Collections.IEnumerable items)
        {
            bool result = false;
            try
            {
                foreach (object item in items)
                {
                    if (item is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        Microsoft.Office.Interop.Outlook.MailItem mail = item as Microsoft.Office.Interop.Outlook.MailItem;
                        if (mail.Parent != null)
                        {
                            result = this.IsInRecoveredItemsHierarchy(mail.Parent);
                        }
                        break;
                    }
                    else if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
                    {
                        Microsoft.Office.Interop.Outlook.DocumentItem doc = item as Microsoft.Office.Interop.Outlook.DocumentItem;
                        if (doc.Parent != null)
                        {
                            result = this.IsInRecoveredItemsHierarchy(doc.Parent);
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        private bool IsInGalsarelHierarchy(Microsoft.Office.Interop.Outlook.Folder potentialParent, Microsoft.Office.Interop.Outlook.Folder folder)
        {
            // This also rejects a null potentialParent, for example before the recovered items
            // folder exists.
            if (!this.IsInGalsarelPst(potentialParent) || !this.IsInGalsarelPst(folder))
            {
                return false;
            }
            // A prefix test on FullFolderPath that ends at a separator, so the folder itself counts
            // as part of its own hierarchy, and a sibling whose name starts with the same text does not.
            return folder.FullFolderPath == potentialParent.FullFolderPath || folder.FullFolderPath.StartsWith(potentialParent.FullFolderPath + "\\");
        }

        /// <summary>
        /// Accepts only DocumentItems, judging them by the store of their parent folder. Every
        /// other item type gives false.
        /// </summary>
        private bool IsInGalsarelPST(object item)
        {
            bool result = false;

            if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                Microsoft.Office.Interop.Outlook.DocumentItem doc = item as Microsoft.Office.Interop.Outlook.DocumentItem;
                result = this.IsInGalsarelPst(doc.Parent);
            }
            return result;
        }

        /// <summary>
        /// A DocumentItem counts as tracked when ContentManager holds its EntryID. Other item types
        /// give false.
        /// </summary>
        private bool IsInContentManager(object item)
        {
            bool result = false;

            if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                Microsoft.Office.Interop.Outlook.DocumentItem doc = item as Microsoft.Office.Interop.Outlook.DocumentItem;
                result = ContentManager.Instance.Contains(doc.EntryID);
            }
            return result;
        }

        /// <summary>
        /// Returns the IsPlaceholderFolder flag of the folder's PST storage part. Untracked
        /// folders, or those without that part, give false.
        /// </summary>
        public bool IsTrimmedFolder(Microsoft.Office.Interop.Outlook.Folder folder)
        {
            bool result = false;

            if (ContentManager.Instance.Contains(folder.EntryID))
            {
                General.Interfaces.IContentItem item = ContentManager.Instance[folder.EntryID];
                if (item != null && item.Contains(StorageTypes.PSTStorableItem))
                {
                    result = (item[StorageTypes.PSTStorableItem] as Galsarel.Outlook.Interfaces.IPSTFolder).IsPlaceholderFolder;
                }
            }

            return result;
        }    

        /// <summary>
        /// Cancels moving the current folder to any folder in this store other than one named like
        /// Deleted Items, showing a modal error. Moves to other stores are not cancelled.
        /// </summary>
        private void BeforeFolderMove_Handler(Microsoft.Office.Interop.Outlook.MAPIFolder moveTo, ref bool cancel)
        {
            LoggingManager.Instance.Debug("Current folder {0}", _currentFolder != null ? _currentFolder.Name : "none");
            // The destination is matched against Deleted Items by name here, while
            // BeforeItemMove_Handler matches it by EntryID.
            if (IsInGalsarelPst(moveTo as Microsoft.Office.Interop.Outlook.Folder) && moveTo.Name != _deletedItemsFolder.Name)
            {
                ShowAlertWithoutTryAgainLater(Strings.Invalid_Action, AppStrings.Format("Error_MovingFoldersNotSupported"));
                cancel = true;
            }
        }

        /// <summary>
        /// Only tracked DocumentItems of this store are handled. Other items are not cancelled.
        /// Into Deleted Items, a delete is confirmed once per selection and then checked with
        /// Hermes. Any other destination is cancelled with an alert.
        /// </summary>
        private void BeforeItemMove_Handler(object item, Microsoft.Office.Interop.Outlook.MAPIFolder moveTo, ref bool cancel)
        {
            string originalEntryID = GetEntryID(item);
            bool isInPst = IsInGalsarelPST(item);
            bool isInContentManager = IsInContentManager(item);

            if (isInPst && isInContentManager && originalEntryID != null)
            {
                //Compare by EntryID, since the folder path of the deleted items folder may differ (e.g. special characters in localized names)
                if (_deletedItemsFolder.EntryID == moveTo.EntryID)
                {
                    // The batch is shared by the events Outlook raises for each selected item, so
                    // it is read and changed under a lock.
                    lock (m_deleteBatch)
                    {
                        // An empty batch means this is the first item of a new delete. The whole
                        // qualifying selection is collected now, so a single dialog covers every
                        // item.
                        if (m_deleteBatch.Count == 0)
                        {
                            try
                            {
                                foreach (var curItem in HostAddIn.ActiveExplorer.Selection)
                                {
                                    string curEntryID = GetEntryID(curItem);
                                    if (IsInGalsarelPST(curItem) && IsInContentManager(curItem) && curEntryID != null)
                                    {
                                        m_deleteBatch.Add(curEntryID);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                LoggingManager.Instance.Warn("Unable to retrieve selection in the ActiveExplorer for the BeforeItemMove_Handler");
                            }

                            // If the selection could not be read, or did not include the item
                            // being moved, the batch is discarded. The Remove below then fails and
                            // the move is cancelled.
                            if (m_deleteBatch.Count > 0 && m_deleteBatch.Contains(originalEntryID))
                            {
                                // The dialog is built in its plural form when more than one item
                                // is about to be deleted.
                                INotificationTile tile = Notifications.Dialogs.DeleteItemDialog(m_deleteBatch.Count > 1);
                                // For example, with three documents a, b and c selected:
                                // confirming stores a, b and c as pending for
                                // DeletedItems_ItemAdd. The later events for b and c each find the
                                // batch non-empty and skip the dialog.
                                if (NotificationManager.Instance.ShowPaneWithTile(PaneType.EnumBaseModal, tile))
                                {
                                    m_confirmDeleteBatch = true;
                                    lock (_userPendingDeleteIDsList)
                                    {
                                        foreach (var entryId in m_deleteBatch)
                                        {
                                            _userPendingDeleteIDsList.Add(entryId);
                                        }
                                    }
                                }
                                else
                                {
                                    // Declining cancels this item and clears the confirmation
                                    // flag. The remaining IDs stay in the batch, so their events
                                    // are cancelled by the flag check below without prompting
                                    // again.
                                    cancel = true;
                                    m_confirmDeleteBatch = false;
                                }
                            }
                            else
                            {
                                LoggingManager.Instance.Warn("BeforeItemMove_Handler - attempting to delete {0} items - none or original not in batch - selection error.", m_deleteBatch.Count);
                                m_deleteBatch.Clear();
                            }
                        }

                        //remove the current item so that we don't prompt the user for a delete after the last item is removed
                        if (!m_deleteBatch.Remove(originalEntryID))
                        {
                            //if the item has been already removed, cancel -  because we can only delete it once
                            cancel = true;
                            return;
                        }

                        // The flag still holds the answer given for the current batch, so every
                        // item of a declined batch is cancelled.
                        if (!m_confirmDeleteBatch)
                        {
                            cancel = true;
                            return;
                        }

                        // The sync-engine part is fetched from the tracked item to ask Hermes
                        // whether its field allows removal.
                        General.Interfaces.IContentItem iContentItem = ContentManager.Instance [originalEntryID];
                        if (iContentItem != null)
                        {
                            var localSyncEngineItem = iContentItem[StorageTypes.HermesSyncEngineItem] as Hermes.Interfaces.ISyncEngineItem;
                            // This assumes every tracked document has a sync-engine part with a
                            // store item. Otherwise it throws out of the event handler.
                            var localItem = localSyncEngineItem.StoreItem;
                            // The check runs only for fields that report removal support at all. A
                            // pair with a false first value or a null second value cancels the
                            // move and shows an alert naming the item.
                            if (Hermes.HermesManager.Instance.BehaviorConsultant.everSupportsCanBeRemoved(localItem.Field))
                            {
                                SupportsCanBeRemoved supportsCanBeRemoved = Hermes.HermesManager.Instance.BehaviorConsultant.supportsCanBeRemoved(localItem.Field);
                                if(!supportsCanBeRemoved.first || supportsCanBeRemoved.second == null)
                                {
                                    ShowAlert(Strings.Invalid_Action, null, String.Format(Strings.Error_CannotRemoveItem, iContentItem.Name));
                                    cancel = true;
                                }
                            }


                            // The sync-engine part is released on both outcomes, whether the move
                            // was cancelled or not.
                            localSyncEngineItem.Release(false);
                        }
                    }
                }
                else
                {
                    //show an alert saying you cannot move to this folder
                    ShowAlert(Strings.Invalid_Action, null, AppStrings.Format("Error_MovingItemsNotSupported"));
                    cancel = true;
                }
            }
        }

        /// <summary>
        /// Deletes a direct child of the root with the given name and ignores any error. The
        /// Create* methods call it before registering their system folder.
        /// </summary>
        private void RemoveIfExists(string folderName)
        {
            if (_rootFolder != null)
            {
                Microsoft.Office.Interop.Outlook.MAPIFolder folder = this.FindFolder(_rootFolder, folderName);
                if (folder != null)
                {
                    // delete any folder with syncing item's name
                    try
                    {
                        folder.Delete();
                        folder.Delete();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the EntryID of a DocumentItem and null for any other item. A null result makes
        /// both move handlers skip the item.
        /// </summary>
        private string GetEntryID(object item)
        {
            string result = null;

            if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                result = (item as Microsoft.Office.Interop.Outlook.DocumentItem).EntryID;
            }

            return result;
        }

        /// <summary>
        /// Passes the texts to AlertNotification subscribers. Callers in this class leave the tile
        /// title null.
        /// </summary>
        private void ShowAlert(string paneTitle, string tileTitle, string body = null)
        {
            if (AlertNotification != null)
            {
                AlertEventArgs args = new AlertEventArgs();
                args.PaneTitle = paneTitle;
                args.TileTitle = tileTitle;
                args.Body = body;
                AlertNotification(this, args);
            }
        }

        private void ShowAlertWithoutTryAgainLater(string title, string body)
        {
            // Dispatcher.Invoke runs the modal pane on the dispatcher's thread and waits for it to
            // finish, so the move handler resumes only after the pane has closed.
            Interfaces.HostAddIn.Dispatcher.Invoke(new System.Action(() =>
            {
                INotificationTile optionTile = Notifications.Dialogs.ErrorMessageDialogWithoutTryAgainLater(title, body);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.EnumBaseModal, optionTile);
                return;
            }));
        }

        /// <summary>
        /// Runs when an item lands in this store's Deleted Items. It acts only on documents the
        /// user confirmed in BeforeItemMove_Handler: it asks Hermes to remove the item, then starts
        /// a fresh item sync. Any exception is logged.
        /// </summary>
        private void DeletedItems_ItemAdd(object item)
        {
            try
            {
                bool isInContentManager = IsInContentManager(item);
                bool isInPst = IsInGalsarelPST(item);
                string originalEntryID = GetEntryID(item);
                bool userConfirmed = false;

                // The pending ID is removed here even when the item turns out to be untracked or
                // outside the store, so each confirmation is used at most once.
                if (!string.IsNullOrWhiteSpace(originalEntryID))
                {
                    lock (_userPendingDeleteIDsList)
                    {
                        userConfirmed = _userPendingDeleteIDsList.Remove(originalEntryID);
                    }
                }

                // All three conditions are required. An item that arrives without a prior
                // confirmation, for example one moved by other code, is left alone.
                if (isInContentManager && isInPst && userConfirmed)
                {
                    General.Interfaces.IContentItem iContentItem = ContentManager.Instance[originalEntryID];

                    if (iContentItem != null)
                    {
                        Hermes.Interfaces.ISyncEngineItem localSyncEngineItem = iContentItem[StorageTypes.HermesSyncEngineItem] as Hermes.Interfaces.ISyncEngineItem;
                        var localItem = localSyncEngineItem.StoreItem;
                        if (Hermes.HermesManager.Instance.BehaviorConsultant.everSupportsCanBeRemoved(localItem.Field))
                        {
                            SupportsCanBeRemoved supportsCanBeRemoved = Hermes.HermesManager.Instance.BehaviorConsultant.supportsCanBeRemoved(localItem.Field);
                            // Removal happens only when the field currently supports it and
                            // supplies a removable object.
                            if (supportsCanBeRemoved.first && supportsCanBeRemoved.second != null)
                            {
                                supportsCanBeRemoved.second.removeItem();
                                // Only one item sync is tracked at a time. The previous one is
                                // cancelled before a new one is started.
                                if (_currentCallToItemSync != null)
                                {
                                    _currentCallToItemSync.cancel();
                                }
                                SupportsCanItemSync supportsCanItemSync = Hermes.HermesManager.Instance.BehaviorConsultant.supportsCanItemSync(localItem.Field);
                                if (supportsCanItemSync.first && supportsCanItemSync.second != null)
                                {
                                    // The operation is recorded in Hermes' tracked and active
                                    // lists as an item sync, and its cancellable is kept for the
                                    // next removal.
                                    IOperation operation = Hermes.HermesManager.Instance.Hermes.getSyncManager().startItemSync(supportsCanItemSync.second);
                                    Hermes.HermesManager.Instance.SyncOperationsToTrack.Add(operation);
                                    Hermes.HermesManager.Instance.AddToActiveSyncOperations(operation.getId(), Hermes.Interfaces.Enums.SyncType.ItemSync);
                                    _currentCallToItemSync = operation.getCancellable();
                                }
                            }
                        }
                        // Released whether or not a removal or sync took place, as in
                        // BeforeItemMove_Handler.
                        localSyncEngineItem.Release(false);
                     }
                }
            }
            catch (Exception)
            {
                LoggingManager.Instance.Error("Could not trigger a remove item and item sync when item landed in Deleted Items Folder");
            }
        }
    }
}

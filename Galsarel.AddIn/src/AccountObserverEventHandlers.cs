/*
 * Reacts to account events raised by HermesManager.Instance.AccountObserver: Connect attaches one
 * handler per event and Disconnect detaches the same set. The handlers for account get, add,
 * remove and display-name events read their event data on the raising thread. They then queue the
 * real work through SyncEngineManager.Instance.QueueTaskForSequentialProcessing, and each queued
 * task returns early if HermesManager reports shutdown. Accounts are mirrored as hidden
 * ContentManager items under the AccountsFolder special item, each carrying account and provider
 * attributes, a sync engine store item and a PST folder. Content server accounts are recognised by
 * comparing the lowercased provider display name with two fixed strings. Challenge handlers answer
 * the sync engine by resolving or cancelling, and the web identity handler broadcasts request
 * details from a background task.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Configuration;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.General.Resources;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.ConcreteFieldVisitors;
using Galsarel.Metadata;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using ZenvoLin;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Exception = System.Exception;

namespace Galsarel.AddIn {
    public partial class AccountObserverEventHandlers : ObserverEventHandlers {

        #region Connect
        /// <summary>
        /// Subscribes each handler of this class to the matching event on the singleton observer.
        /// Connect and Disconnect must list the same handlers. A second Connect without a
        /// Disconnect in between adds every delegate again, so each event would then run its
        /// handler twice.
        /// </summary>
        public override void Connect() {

            // Setup the AccountObserver event handlers
            HermesManager.Instance.AccountObserver.AddErrorNotification += AccountObserver_AddErrorNotification;
            HermesManager.Instance.AccountObserver.AddNotification += AccountObserver_AddNotification;
            HermesManager.Instance.AccountObserver.AuthenticationCancelNotification += AccountObserver_AuthenticationCancelNotification;
            HermesManager.Instance.AccountObserver.AuthenticationChallenge += AccountObserver_AuthenticationChallenge;
            HermesManager.Instance.AccountObserver.AuthenticationErrorNotification += AccountObserver_AuthenticationErrorNotification;
            HermesManager.Instance.AccountObserver.AuthenticationSettingsNotification += AccountObserver_AuthenticationSettingsNotification;
            HermesManager.Instance.AccountObserver.AuthenticationStatusNotification += AccountObserver_AuthenticationStatusNotification;
            HermesManager.Instance.AccountObserver.DisplayNameCancelNotification += AccountObserver_DisplayNameCancelNotification;
            HermesManager.Instance.AccountObserver.DisplayNameChallenge += AccountObserver_DisplayNameChallenge;
            HermesManager.Instance.AccountObserver.DisplayNameNotification += AccountObserver_DisplayNameNotification;
            HermesManager.Instance.AccountObserver.GetNotification += AccountObserver_GetNotification;
            HermesManager.Instance.AccountObserver.RemoveErrorNotification += AccountObserver_RemoveErrorNotification;
            HermesManager.Instance.AccountObserver.RemoveNotification += AccountObserver_RemoveNotification;
            HermesManager.Instance.AccountObserver.RequestCredResetErrorNotification += AccountObserver_RequestCredResetErrorNotification;
            HermesManager.Instance.AccountObserver.RequestCredResetNotification += AccountObserver_RequestCredResetNotification;
            HermesManager.Instance.AccountObserver.ClearCookieCacheRequiredNotification += AccountObserver_ClearCookieCacheRequiredNotification;
            HermesManager.Instance.AccountObserver.SettingsChallenge += AccountObserver_SettingsChallenge;
            HermesManager.Instance.AccountObserver.SettingsErrorNotification += AccountObserver_SettingsErrorNotification;
            HermesManager.Instance.AccountObserver.SettingsNotification += AccountObserver_SettingsNotification;
            HermesManager.Instance.AccountObserver.SslVerifyCertCancelNotification += AccountObserver_SslVerifyCertCancelNotification;
            HermesManager.Instance.AccountObserver.SslVerifyCertChallenge += AccountObserver_SslVerifyCertChallenge;
            HermesManager.Instance.AccountObserver.SslVerifyCertNotification += AccountObserver_SslVerifyCertNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalCancelNotification += AccountObserver_SyncIntervalCancelNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalChallenge += AccountObserver_SyncIntervalChallenge;
            HermesManager.Instance.AccountObserver.SyncIntervalErrorNotification += AccountObserver_SyncIntervalErrorNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalNotification += AccountObserver_SyncIntervalNotification;
            HermesManager.Instance.AccountObserver.WebIdentityNotification += AccountObserver_WebIdentityNotification;
        } 
        #endregion

        #region Disconnect
        /// <summary>
        /// Removes exactly the delegates that Connect added, using the same method group for each
        /// event. A handler subscribed in Connect but missing here would stay attached and keep
        /// this instance reachable from the observer.
        /// </summary>
        public override void Disconnect() {

            HermesManager.Instance.AccountObserver.AddErrorNotification -= AccountObserver_AddErrorNotification;
            HermesManager.Instance.AccountObserver.AddNotification -= AccountObserver_AddNotification;
            HermesManager.Instance.AccountObserver.AuthenticationCancelNotification -= AccountObserver_AuthenticationCancelNotification;
            HermesManager.Instance.AccountObserver.AuthenticationChallenge -= AccountObserver_AuthenticationChallenge;
            HermesManager.Instance.AccountObserver.AuthenticationErrorNotification -= AccountObserver_AuthenticationErrorNotification;
            HermesManager.Instance.AccountObserver.AuthenticationSettingsNotification -= AccountObserver_AuthenticationSettingsNotification;
            HermesManager.Instance.AccountObserver.AuthenticationStatusNotification -= AccountObserver_AuthenticationStatusNotification;
            HermesManager.Instance.AccountObserver.DisplayNameCancelNotification -= AccountObserver_DisplayNameCancelNotification;
            HermesManager.Instance.AccountObserver.DisplayNameChallenge -= AccountObserver_DisplayNameChallenge;
            HermesManager.Instance.AccountObserver.DisplayNameNotification -= AccountObserver_DisplayNameNotification;
            HermesManager.Instance.AccountObserver.GetNotification -= AccountObserver_GetNotification;
            HermesManager.Instance.AccountObserver.RemoveErrorNotification -= AccountObserver_RemoveErrorNotification;
            HermesManager.Instance.AccountObserver.RemoveNotification -= AccountObserver_RemoveNotification;
            HermesManager.Instance.AccountObserver.RequestCredResetErrorNotification -= AccountObserver_RequestCredResetErrorNotification;
            HermesManager.Instance.AccountObserver.RequestCredResetNotification -= AccountObserver_RequestCredResetNotification;
            HermesManager.Instance.AccountObserver.ClearCookieCacheRequiredNotification -= AccountObserver_ClearCookieCacheRequiredNotification;
            HermesManager.Instance.AccountObserver.SettingsChallenge -= AccountObserver_SettingsChallenge;
            HermesManager.Instance.AccountObserver.SettingsErrorNotification -= AccountObserver_SettingsErrorNotification;
            HermesManager.Instance.AccountObserver.SettingsNotification -= AccountObserver_SettingsNotification;
            HermesManager.Instance.AccountObserver.SslVerifyCertCancelNotification -= AccountObserver_SslVerifyCertCancelNotification;
            HermesManager.Instance.AccountObserver.SslVerifyCertChallenge -= AccountObserver_SslVerifyCertChallenge;
            HermesManager.Instance.AccountObserver.SslVerifyCertNotification -= AccountObserver_SslVerifyCertNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalCancelNotification -= AccountObserver_SyncIntervalCancelNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalChallenge -= AccountObserver_SyncIntervalChallenge;
            HermesManager.Instance.AccountObserver.SyncIntervalErrorNotification -= AccountObserver_SyncIntervalErrorNotification;
            HermesManager.Instance.AccountObserver.SyncIntervalNotification -= AccountObserver_SyncIntervalNotification;
            HermesManager.Instance.AccountObserver.WebIdentityNotification -= AccountObserver_WebIdentityNotification;
        }  
        #endregion
         
        #region Account Events
        /// <summary>
        /// Settings notifications are only logged; no content or token state changes here.
        /// </summary>
        private void AccountObserver_SettingsNotification(object sender, IAccountSettingsNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SettingsNotification");
        }

        /// <summary>
        /// Mirrors the accounts the sync engine reports into the content tree, creating nodes only
        /// for account IDs not yet present. Compared with the add handler, it also sets
        /// IsCECLoggedIn, gives the PST folder the home page settings, restores the last-synced
        /// time from local settings and refreshes authentication tokens. Top-level items are
        /// requested for non-content-server accounts.
        /// </summary>
        private void AccountObserver_GetNotification(object sender, IAccountsGetNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_GetNotification");

            // The account list is read while the event is being raised, so the queued closure
            // works on this captured list rather than on the event object.
            IAccount_List accts = e.getAccounts();

            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                // Shutdown is checked when the queued task actually runs, not when the event
                // arrived, so work queued just before shutdown is dropped.
                if (HermesManager.Instance.IsShuttingDown) {
                    return;
                }

                // The try surrounds the whole loop, so an exception on one account skips every
                // account after it in the same notification; the error is only logged.
                try
                {
                    foreach (IAccount act in accts) {
                        // Case-insensitive match on the provider name: "Galsarel Content Server"
                        // lowercases to the first fixed string and matches. When several accounts
                        // match, the flag ends up holding the authentication state of the last one
                        // in the list.
                        if (act.getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server" || act.getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator") {
                            HermesManager.Instance.IsCECLoggedIn = act.isAuthenticated();
                        }

                        // The result is a pair; second is only used when the pair is non-null and
                        // its first member is true.
                        SupportsCanSetSyncInterval res = act.supportsCanSetSyncInterval();
                        if (res != null && res.first) {
                            res.second.setSyncInterval();
                        }

                        // AccountsFolder is the ID of the parent folder that holds all account nodes. New
                        // account items are parented to it and their sync engine store parent is
                        // set to it. If it does not exist, no account is added.
                        IContentItem folder = ContentManager.Instance[(int)SpecialItemId.AccountsFolder];
                        // Without the AccountsFolder item no account node is created, but the
                        // login flag and sync interval steps above have already run for the
                        // account.
                        if (folder != null) {
                            int acctID = act.getId();
                            // Accounts already in the content manager are skipped entirely, so a
                            // repeated get notification does not add them to the sync status list
                            // or refresh their tokens again.
                            if (!ContentManager.Instance.Contains(acctID)) {
                                string name = CheckName(act.getDisplayName().std_str());
                                IProvider provider = act.getProvider();
                                int providerID = provider.getId();
                                string proName = CheckName(provider.getDisplayName().std_str());
                                // The node is hidden and parented to the accounts folder; its
                                // attributes and storage items are added before the node itself is
                                // handed to the content manager.
                                IContentItem newItem = new ContentItem {
                                    Name = name,
                                    ParentID = folder.ID,
                                    IsInvisible = true
                                };

                                // Add an account attribute to identify this node as an account
                                // and associate it with the correct account id and root folder
                                newItem.Attributes.Add(new AccountAttribute { SyncEngineID = acctID, Name = name });

                                // Add a provider attribute to remember the provider for this account
                                newItem.Attributes.Add(new ProviderAttribute { SyncEngineID = providerID, Name = proName });

                                // Add a storage item for the managed synchengine account
                                newItem.Add(new SyncEngineItem {
                                    Name = name,
                                    StoreItemID = acctID,
                                    StoreParentID = (int)SpecialItemId.AccountsFolder,
                                    IsAccount = true,
                                    Account = Guid.Empty,
                                });

                                // Add a storage item for the PST folder
                                newItem.Add(new PSTFolder {
                                    Name = name,
                                    Prefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Account),
                                    HomePage = LocalSettings.Value("SiteHomePage", null),
                                    ShowHomePage = true,
                                    AlwaysShowHomePage = true
                                });

                                // Add the new account to the content manager
                                ContentManager.Instance.Add(newItem);

                                // Load last synched value from the local settings
                                DateTime? lastSyncTime = null;
                                // The settings key is built from the account ID, e.g. ID 42 reads
                                // "AccountLastSynched_42". A missing value leaves lastSyncTime
                                // null.
                                var lastSync = LocalSettings.Value("AccountLastSynched_" + acctID, null);
                                if (lastSync != null) {

                                    // DateTime.Parse uses the current culture; any value it cannot
                                    // parse is treated the same as a missing one, leaving the time
                                    // null.
                                    try {
                                        lastSyncTime = DateTime.Parse(lastSync);
                                    }
                                    catch (Exception) {
                                        lastSyncTime = null;
                                    }
                                }
                                
                                // Content server accounts are listed under the fixed name
                                // "Galsarel Server" and refresh the shared tokens. All other
                                // accounts refresh their own tokens and request their top-level
                                // items.
                                if (act.getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server" || act.getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator") {
                                    // Content server accounts refresh the shared tokens and are
                                    // listed under one fixed name, so several such accounts all
                                    // appear as "Galsarel Server".
                                    HermesManager.Instance.RefreshCcsAuthenticationTokens();
                                    HermesManager.Instance.AddAccountToSyncStatusList(acctID, "Galsarel Server", lastSyncTime);
                                }
                                else 
                                {
                                    // add authentication token to static class for partner API use
                                    HermesManager.Instance.RefreshAccountAuthenticationTokens(act);

                                    // The sync status list gets the checked account name and the
                                    // restored time, which may be null.
                                    HermesManager.Instance.AddAccountToSyncStatusList(acctID, name, lastSyncTime);

                                    // The {0:0000} format pads the ID to four digits, so account 7
                                    // logs as "0007".
                                    LoggingManager.Instance.Debug(DebugTags.Hermes, ">>>AO_Get Account {0:0000}:{1}", acctID, name);
                                    // Only non-content-server accounts request their top-level
                                    // items at this point.
                                    act.getDefaultItemStream().getTopLevelItems();
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Errors from any account in the batch end up in this single log entry.
                    LoggingManager.Instance.Error(ex, "AccountObserver_GetNotification ");  
                }
            });
        }

        /// <summary>
        /// Tears down the content nodes of removed accounts. For each ID it drops the sync status
        /// entry and, if a node exists, deletes every associated root after first removing items
        /// that link into that root. The account node itself is removed last.
        /// </summary>
        private void AccountObserver_RemoveNotification(object sender, IAccountsRemovedNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_RemoveNotification");

            // Only IDs arrive here, not accounts, so the content node found by ID is the sole
            // source of the roots to delete.
            Int_List accts = e.getAccountIds();

            // Queued like the other content changes so removals run in order with adds and gets.
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {

                if (HermesManager.Instance.IsShuttingDown) {
                    return;
                }

                // Remove accounts from the list of accounts in sync
                foreach (int acctID in accts) {
                    // The try is inside the loop, so a failure on one account is logged and the
                    // remaining IDs are still processed.
                    try
                    {

                        // The sync status entry is removed even when no content node exists for
                        // the ID.
                        HermesManager.Instance.RemoveAccountFromSyncStatusList(acctID);
                        
                        if (ContentManager.Instance.Contains(acctID))
                        {
                            IContentItem account = ContentManager.Instance[acctID];
                            if (account != null)
                            {
                                // Delete each associated root folder of the account
                                AccountAttribute accountAttribute = account.Attributes[AttributeTypes.Account] as AccountAttribute;
                                // Roots come from the account attribute stored when the node was
                                // created; each root is handled independently.
                                foreach (Guid root in accountAttribute.AssociatedRoots)
                                {
                                    // Roots already gone from the content manager are skipped,
                                    // including their link cleanup.
                                    if (ContentManager.Instance.Contains(root) == false) continue;

                                    // Delete any links to the root
                                    foreach (IContentItem child in
                                        ContentManager.Instance.Items.FindAll(c => c.Attributes.ContainsType(AttributeTypes.Link))) {

                                        // For each link-bearing item, the link target is resolved,
                                        // walked up to its root with FindRoot, and the linking
                                        // item is removed when that root is the one being deleted.
                                        Guid linkID = ((LinkAttribute)child.Attributes[AttributeTypes.Link]).LinkID;
                                        if (ContentManager.Instance.Contains(linkID))
                                        {
                                            IContentItem linkRef = ContentManager.Instance[linkID];
                                            if (linkRef != null)
                                            {
                                                IContentItem linkRoot = ContentManager.Instance.FindRoot(linkRef);
                                                if (linkRoot != null)
                                                {
                                                    // linked items for this account need to be removed
                                                    if (linkRoot.ID == root)
                                                    {
                                                        ContentManager.Instance.Remove(child);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The links are cleared before this delete on purpose: once
                                    // the root subtree is deleted, Contains(linkID) fails for
                                    // targets inside it and those links could no longer be traced
                                    // back to this root.
                                    ContentManager.Instance.PostOrderDelete(root);
                                    // The root is also dropped from PendingRemovedSites so it is
                                    // not handled again as a pending removal.
                                    ContentManager.Instance.PendingRemovedSites.Remove(root);
                                }

                                // The account node goes last, after all of its roots have been
                                // deleted.
                                ContentManager.Instance.Remove(account);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        LoggingManager.Instance.Error(ex, "AccountObserver_RemoveNotification ");  
                    }

                }
            });
        }

        /// <summary>
        /// Applies a changed account display name to the sync status list, the account node and its
        /// root nodes. Everything read from the event is copied to locals before queuing. Content
        /// server accounts are ignored before any work is queued.
        /// </summary>
        private void AccountObserver_DisplayNameNotification(object sender, IAccountDisplayNameNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_DisplayNameNotification");

            IAccount account = e.getAccount();
            int acctID = account.getId();
            string acctName = e.getDisplayName().std_str();
            // The provider name is read here so the content server check can return without
            // queuing anything.
            string accountProvider = account.getProvider().getDisplayName().std_str();

            // Display name changes are not handled for content server accounts
            if (accountProvider.ToLowerInvariant() == "galsarel content server" || accountProvider.ToLowerInvariant() == "sharepointadministrator") {
                return;
            }

            // The queued closure uses only acctID and acctName, not the event object.
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {
                if (HermesManager.Instance.IsShuttingDown) {
                    return;
                }

                try {

                    // The checked name is used for every later update and for logging.
                    string sDisplayName = CheckName(acctName);
                    // Update the account name for the app manager
                    HermesManager.Instance.ChangeAccountNameInSyncStatusList(acctID, sDisplayName);

                    // The null fallback only affects the log text; the later steps use
                    // sDisplayName as returned.
                    LoggingManager.Instance.Debug(DebugTags.Hermes, "Changing the display name of an account to: " + (sDisplayName ?? "<Unknown>"));
                    if (ContentManager.Instance.Contains(acctID)) {
                        bool bModified = false;
                        // The stored node is copied, edited and written back through the indexer
                        // instead of being changed in place.
                        IContentItem acct = ContentManager.Instance[acctID].Copy();
                        // Renaming happens only when the current name differs and starts with
                        // "http" in any case. A node called "Http…" is renamed, while one called
                        // "Sales" keeps its name even if the new display name differs.
                        if (acct.Name != sDisplayName && acct.Name.StartsWith("http", StringComparison.InvariantCultureIgnoreCase)) {
                            acct.Name = sDisplayName;
                            ContentManager.Instance[acctID] = acct;
                            bModified = true;
                        }

                        // Root folders are renamed only when the account node itself was renamed.
                        if (bModified) {
                            if (acct.Attributes.ContainsType(AttributeTypes.Account)) {
                                foreach (Guid site in (acct.Attributes[AttributeTypes.Account] as AccountAttribute).AssociatedRoots) {
                                    if (ContentManager.Instance.Contains(site)) {
                                        // Each root is copied and written back the same way as the
                                        // account node, and only when its name differs.
                                        IContentItem siteItem = ContentManager.Instance[site].Copy();
                                        if (siteItem.Name != sDisplayName) {
                                            siteItem.Name = sDisplayName;
                                            ContentManager.Instance[site] = siteItem;
                                            // For a renamed root with PST storage and a stored
                                            // item ID, the matching MAPI folder is fetched from
                                            // the session and made the active explorer's current
                                            // folder.
                                            if (siteItem.Contains(StorageTypes.PST)) {
                                                IPSTFolder pst = siteItem[StorageTypes.PST] as IPSTFolder;
                                                if (pst.StoreItemID != null) {
                                                    MAPIFolder folder = HostAddIn.GetMapiSession().GetFolderFromID(pst.StoreItemID.ToString());
                                                    HostAddIn.ActiveExplorer.CurrentFolder = folder;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The warning reports the account ID and the checked name when no node
                        // exists for the account.
                        LoggingManager.Instance.Warn("AODNN: Could not find account ID={0} Name='{1}'", acctID, sDisplayName);  
                    }
                }
                catch(Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "AccountObserver_DisplayNameNotification");  
                }
            });
        }

        /// <summary>
        /// Creates content nodes for accounts the sync engine reports as newly added. Unlike the
        /// get handler, it has no Contains check and no token refresh. Its PST folder carries only
        /// a name and prefix, and every account starts with no last-synced time.
        /// </summary>
        private void AccountObserver_AddNotification(object sender, IAccountsAddedNotification e) {
 
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AddNotification");

            // The list is captured on the raising thread, as in the get handler.
            IAccount_List accts = e.getAccounts();

            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => {

                if (HermesManager.Instance.IsShuttingDown) {
                    return;
                }

                try
                {
                    // The accounts folder is looked up once, outside the loop; if it is missing,
                    // no account in the batch gets a node.
                    IContentItem folder = ContentManager.Instance[(int)SpecialItemId.AccountsFolder];
                    if (folder != null) {
                        foreach (IAccount act in accts) {
                            // The sync interval step runs per account before its node is built, as
                            // in the get handler.
                            SupportsCanSetSyncInterval res = act.supportsCanSetSyncInterval();
                            if (res != null && res.first) {
                                res.second.setSyncInterval();
                            }

                            // The next steps build the node the same way as the get handler,
                            // except for the PST folder fields.
                            int acctID = act.getId();
                            string name = CheckName(act.getDisplayName().std_str());
                            IProvider provider = act.getProvider();
                            int providerID = provider.getId();
                            string proName = CheckName(provider.getDisplayName().std_str());
                            IContentItem newItem = new ContentItem {
                                Name = name,
                                ParentID = folder.ID,
                                IsInvisible = true
                            };

                            // Add an account attribute to identify this node as an account
                            // and associate it with the correct account id and root folder
                            newItem.Attributes.Add(new AccountAttribute { SyncEngineID = acctID, Name = name });

                            // Add a provider attribute to remember the provider for this account
                            newItem.Attributes.Add(new ProviderAttribute { SyncEngineID = providerID, Name = proName });

                            // Add a storage item for the managed synchengine account
                            newItem.Add(new SyncEngineItem {
                                Name = name,
                                StoreItemID = acctID,
                                StoreParentID = (int)SpecialItemId.AccountsFolder,
                                IsAccount = true,
                                Account = Guid.Empty,
                            });

                            // Add a storage item for the PST folder
                            newItem.Add(new PSTFolder {
                                Name = name,
                                Prefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Account)
                            });

                            // Add the new account to the content manager
                            ContentManager.Instance.Add(newItem);

                            // Added accounts start with no last-synced time. Content server
                            // accounts are listed under the fixed name "Galsarel Server" and do
                            // not load their top-level items here.
                            if(proName.ToLowerInvariant() == "galsarel content server" || proName.ToLowerInvariant() == "sharepointadministrator") {
                                // Content server accounts are listed under the fixed name and do
                                // not request their top-level items.
                                HermesManager.Instance.AddAccountToSyncStatusList(acctID, "Galsarel Server", null);
                            }
                            else {
                                HermesManager.Instance.AddAccountToSyncStatusList(acctID, name, null);
                                act.getDefaultItemStream().getTopLevelItems();
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The try wraps the whole batch, so one failing account stops the rest from
                    // being added.
                    LoggingManager.Instance.Error(ex, "AccountObserver_AddNotification");  
                }
            });
        }

        /// <summary>
        /// Answers a settings challenge synchronously on the raising thread. If a URL is waiting
        /// from an add-account request made in the application, it is written into the "site url"
        /// field and the challenge is resolved without UI. Otherwise the settings editor is shown
        /// and the challenge is resolved or cancelled by its result.
        /// </summary>
        private void AccountObserver_SettingsChallenge(object sender, IAccountSettingsChallengeMessage e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SettingsChallenge");

            IContentType contentType = e.getChallenge().getProviderContentType();

            // When adding a new account from Application, we will set the URL so that
            // user does not need to enter it twice, we will set the info here then resolve
            string url = HermesManager.Instance.PopNewAccountUrl();
            if (url != null) {
                // The visitor walks the content type's fields and sets the one named "site url".
                GenericFieldSetterVisitor visitor = new GenericFieldSetterVisitor("site url", url);
                contentType.visitFields(visitor);
                e.getChallenge().resolve();
                return;
            }

            // The editor needs the concrete types, so these casts throw InvalidCastException if
            // the challenge supplies other implementations.
            TContentType tContentType = (TContentType)contentType;
            TProvider tProvider = (TProvider)e.getChallenge().getProvider();
            // The nullable result has three states; only true resolves, while false or null
            // (editor closed without a choice) cancel.
            bool? res = AddSiteEditor.EditAccountSettings(tContentType, tProvider);
            if (res != null && res == true) {
                e.getChallenge().resolve();
            }
            else {
                e.getChallenge().cancel();
            }
        }

        /// <summary>
        /// Logs the account name and the new interval, which the message labels as seconds.
        /// </summary>
        private void AccountObserver_SyncIntervalNotification(object sender, IAccountSyncIntervalNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SyncIntervalNotification '{0}' {1}s", e.getAccount().getDisplayName().std_str(), e.getSyncInterval());
        }

        /// <summary>
        /// Sync interval errors are only logged, with the account name and error text.
        /// </summary>
        private void AccountObserver_SyncIntervalErrorNotification(object sender, IAccountSyncIntervalErrorNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SyncIntervalErrorNotification '{0}' err='{1}'", e.getAccount().getDisplayName().std_str(), e.getErrorMessage());
        }

        /// <summary>
        /// Fills in the sync interval when the sync engine asks for one. A null challenge is left
        /// unanswered. A missing interval field or missing writable field cancels it.
        /// </summary>
        private void AccountObserver_SyncIntervalChallenge(object sender, IAccountSyncIntervalChallengeMessage e) {

            IAccountSyncIntervalChallenge challenge = e.getChallenge();
            if (challenge != null) {
                IAccount account = challenge.getAccount();
                LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SyncIntervalChallenge '{0}'", account.getDisplayName().std_str());
                IIntField syncIntervalField = challenge.getSyncIntervalField();
                if (syncIntervalField != null) {
                    IIntRWField rwField = syncIntervalField.getRWField();
                    if (rwField != null) {
                        // Use a randomized sync interval setting, unless CCS then set sync interval to 14 minutes
                        string accountProvider = account.getProvider().getDisplayName().std_str().ToLowerInvariant();
                        // 840 seconds is 14 minutes; content server accounts keep this fixed
                        // value.
                        int sync_interval = 840;// default is 14 minutes
                        if (accountProvider != "galsarel content server" && accountProvider != "sharepointadministrator") {
                            // Other accounts take the value from
                            // LocalSettings.RandomizedIntegerSetting under the "SyncInterval" key,
                            // with 1800 and 8 passed in; the randomizing is done there.
                            sync_interval = LocalSettings.RandomizedIntegerSetting("SyncInterval", 1800, 8);
                        }

                        // The value is written before resolve so the sync engine reads the new
                        // interval when the challenge completes.
                        rwField.setValue(sync_interval);
                        challenge.resolve();
                    }
                    else {
                        challenge.cancel();
                    }
                }
                else {
                    challenge.cancel();
                }
            }
        }

        private void AccountObserver_SyncIntervalCancelNotification(object sender, IAccountSyncIntervalCancelNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SyncIntervalCancelNotification '{0}'", e.getAccount().getDisplayName().std_str());
        }

        /// <summary>
        /// SSL certificate notifications are only logged.
        /// </summary>
        private void AccountObserver_SslVerifyCertNotification(object sender, IAccountSslVerifyCertNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SslVerifyCertNotification");
        }

        /// <summary>
        /// The certificate challenge is only logged; this handler neither resolves nor cancels it.
        /// </summary>
        private void AccountObserver_SslVerifyCertChallenge(object sender, IAccountSslVerifyCertChallengeMessage e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SslVerifyCertChallenge");
        }

        /// <summary>
        /// SSL verification cancel notifications are only logged.
        /// </summary>
        private void AccountObserver_SslVerifyCertCancelNotification(object sender, IAccountSslVerifyCertCancelNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SslVerifyCertCancelNotification");
        }

        /// <summary>
        /// Settings errors are only logged.
        /// </summary>
        private void AccountObserver_SettingsErrorNotification(object sender, IAccountSettingsErrorNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_SettingsErrorNotification");
        }

        /// <summary>
        /// Credential reset notifications are only logged.
        /// </summary>
        private void AccountObserver_RequestCredResetNotification(object sender, IRequestCredResetNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_RequestCredResetNotification");
        }

        /// <summary>
        /// Credential reset errors are only logged.
        /// </summary>
        private void AccountObserver_RequestCredResetErrorNotification(object sender, IRequestCredResetErrorNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_RequestCredResetErrorNotification");
        }

        /// <summary>
        /// Runs directly on the raising thread, not through the sequential queue, and has no
        /// shutdown check. When an account removal fails, it sets the same MAPI property to false
        /// on each associated root's PST store item. It then does the same for every item whose
        /// link target sits under that root.
        /// </summary>
        private void AccountObserver_RemoveErrorNotification(object sender, IAccountRemoveErrorNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_RemoveErrorNotification");

            int acctID = e.getAccountId();
            /*
             * This event is raised whenever a user tries to remove an account for any number of reasons.
             * We will unhide the account folder and associated roots in case it was a pseudo account.
             */
            if (ContentManager.Instance.Contains(acctID)) {
                IContentItem account = ContentManager.Instance[acctID];
                if (account != null)
                {
                    // The roots come from the account attribute; each one is processed even if it
                    // is no longer in the content manager.
                    foreach(Guid site in (account.Attributes[AttributeTypes.Account] as AccountAttribute).AssociatedRoots) 
                    {
                        if (ContentManager.Instance.Contains(site)) {
                            IContentItem siteItem = ContentManager.Instance[site];
                            if (siteItem != null) {
                                IPSTFolder siteItemPST = siteItem[StorageTypes.PST] as IPSTFolder;
                                // The property is written through the PST store item's
                                // PropertyAccessor with a boolean false value.
                                siteItemPST.StoreItem.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", false);
                            }
                        }

                        // Find the children for this root and ensure they are shown as this is not a pseudo account
                        foreach (IContentItem child in
                            ContentManager.Instance.Items.FindAll(c => c.Attributes.ContainsType(AttributeTypes.Link))) {

                                Guid linkID = ((LinkAttribute)child.Attributes[AttributeTypes.Link]).LinkID;
                                if (ContentManager.Instance.Contains(linkID))
                                {
                                    IContentItem linkRef = ContentManager.Instance[linkID];
                                    if (linkRef != null)
                                    {
                                        IContentItem linkRoot = ContentManager.Instance.FindRoot(linkRef);
                                        if (linkRoot != null)
                                        {
                                            // linked items are a child of the root and need to be shown
                                            if (linkRoot.ID == site)
                                            {
                                                IPSTFolder childPST = child[StorageTypes.PST] as IPSTFolder;
                                                childPST.StoreItem.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", false);
                                            }
                                        }
                                    }
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The display name challenge is only logged; it is neither resolved nor cancelled here.
        /// </summary>
        private void AccountObserver_DisplayNameChallenge(object sender, IAccountDisplayNameChallengeMessage e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_DisplayNameChallenge");
        }

        /// <summary>
        /// Display name cancel notifications are only logged.
        /// </summary>
        private void AccountObserver_DisplayNameCancelNotification(object sender, IAccountDisplayNameCancelNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_DisplayNameCancelNotification");
        }

        /// <summary>
        /// Runs synchronously on the raising thread. For content server accounts it updates
        /// IsCECLoggedIn from the event and refreshes the shared tokens. Other accounts refresh
        /// only their own tokens.
        /// </summary>
        private void AccountObserver_AuthenticationStatusNotification(object sender, IAuthenticationStatusNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AuthenticationStatusNotification");

            if (e.getAccount().getProvider().getDisplayName().std_str().ToLowerInvariant() == "galsarel content server" || e.getAccount().getProvider().getDisplayName().std_str().ToLowerInvariant() == "sharepointadministrator") {
                HermesManager.Instance.IsCECLoggedIn = e.isAuthenticated();
                HermesManager.Instance.RefreshCcsAuthenticationTokens();
            }
            else {
                // add authentication token to static class for partner API use
                HermesManager.Instance.RefreshAccountAuthenticationTokens(e.getAccount());
            }
        }

        /// <summary>
        /// If the account is in AccountNavSyncsInSession and any authentication field reports a
        /// change, a sync is started for it right away. The shared content server tokens are
        /// refreshed afterwards for every account, whatever its provider.
        /// </summary>
        private void AccountObserver_AuthenticationSettingsNotification(object sender, IAuthenticationSettingsNotification e) {

            if (HermesManager.Instance.AccountNavSyncsInSession.Contains(e.getAccount().getId())) {
                var fieldList = e.getAuthType().getFields();
                // Any stops at the first changed field; a null field list starts no sync.
                if (fieldList != null && fieldList.Any(f => f.isChanged())) {
                    HermesManager.Instance.Hermes.getSyncManager().startSync(e.getAccount());
                }
            }

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AuthenticationSettingsNotification");

            // This refresh runs even when no sync was started.
            HermesManager.Instance.RefreshCcsAuthenticationTokens();
        }

        private void AccountObserver_AuthenticationErrorNotification(object sender, IAuthenticationErrorNotification e) {

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AuthenticationErrorNotification");
        }

        /// <summary>
        /// Blocks the raising thread, polling every 100 ms, until HermesManager has a nonzero
        /// parent window handle. The wait has no limit: the handler returns only once the handle is
        /// set. After that it only logs.
        /// </summary>
        private void AccountObserver_AuthenticationChallenge(object sender, IAuthenticationChallengeMessage e) {
            while (HermesManager.Instance.ParentWindowHandle == IntPtr.Zero) {
                Thread.Sleep(100);
            }

            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AuthenticationChallenge");
        }

        /// <summary>
        /// Authentication cancel notifications are only logged.
        /// </summary>
        private void AccountObserver_AuthenticationCancelNotification(object sender, IAuthenticationCancelNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AuthenticationCancelNotification");
        }

        /// <summary>
        /// Add errors are only logged; no node was created for the account.
        /// </summary>
        private void AccountObserver_AddErrorNotification(object sender, IAccountAddErrorNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_AddErrorNotification");
        }

        /// <summary>
        /// Cookie cache notifications are only logged.
        /// </summary>
        private void AccountObserver_ClearCookieCacheRequiredNotification(object sender, IClearCookieCacheRequiredNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_ClearCookieCacheRequiredNotification");
        }

        /// <summary>
        /// Shares a web request's identity with the UI. The request and account are read on the
        /// raising thread. The argument object is built on a thread-pool task so the raising thread
        /// is not held while cookies and headers are copied. A null request sends nothing.
        /// </summary>
        private void AccountObserver_WebIdentityNotification(object sender, IAccountWebIdentityNotification e) {
            LoggingManager.Instance.Debug(DebugTags.Hermes, "AccountObserver_WebIdentityNotification");

            IWebRequest req = e.getWebRequest();
            IAccount account = e.getAccount();
            if (req != null) {
                // don't block the calling thread while we send the message
                Task.Run(() => {
                    // Broadcast to anyone who may need this information
                    WebIdentityChangedArgs identityArgs = new WebIdentityChangedArgs();
                    // The account's web page URL is resolved inside the task, using the account
                    // captured from the event.
                    identityArgs.AccountUrl = HermesManager.Instance.GetAccountWebPageUrl(account);
                    identityArgs.Url = req.getRequestUrl().std_str();
                    if (req.getCookies() != null) {
                        // A null cookie collection is skipped. For a key seen more than once, the
                        // first value is kept and later ones are ignored, so Add is never called
                        // twice with the same key.
                        foreach (KeyValuePair<SyncString, SyncString> item in req.getCookies()) {
                            if (!identityArgs.Cookie.ContainsKey(item.Key.std_str())) {
                                identityArgs.Cookie.Add(item.Key.std_str(), item.Value.std_str());
                            }
                        }
                    }

                    if (req.getHeaders() != null) {
                        // Headers are copied with the same first-value-wins rule as cookies.
                        foreach (KeyValuePair<SyncString, SyncString> item in req.getHeaders()) {
                            if (!identityArgs.Headers.ContainsKey(item.Key.std_str())) {
                                identityArgs.Headers.Add(item.Key.std_str(), item.Value.std_str());
                            }
                        }
                    }

                    // On the Main UI Thread, This is a non-blocking operation
                    ViewMessenger.Broadcast(ViewMessage.WebIdentityChanged, identityArgs, ViewTarget.MainDialog, ViewTarget.MainRibbon, ViewTarget.SharePointDirect, ViewTarget.DropboxDirect);
                });
            }
        }
        #endregion
    }
}

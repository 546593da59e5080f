/*
 * Works out which entries of the Outlook folder context menu are shown and handles two ribbon
 * clicks for sync. IsFolderContextMenuItemVisible switches on the control Id. It combines
 * PSTManager checks on where the folder sits (Galsarel PST, special hierarchy, accounts or streams
 * folders) with ContentManager lookups of the folder's content item by EntryID. For the pin and
 * offline items it also sets PinMode and SwitchOfflinePropertyMode, so those properties change
 * each time visibility is asked for. SyncClick and the sync-visibility rules both read
 * ContentManager's PendingRemovedSites: while any site is pending removal, sync is refused and the
 * offline mode is forced.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime;
using System.Windows;

using Microsoft.Office;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;

using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Controls;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;

using Galsarel.Direct;

using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;

using Galsarel.Hermes.Content;


using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using Sync = ZenvoLin;

namespace Galsarel.Outlook
{
        public partial class Ribbon : IRibbonExtensibility
        {
            #region IRibbonExtensibility Members

            /// <summary>
            /// Called with one ribbon control at a time; each case assigns result, so the initial
            /// true is overwritten on every path. Ids with no case of their own fall to the default
            /// rule at the end.
            /// </summary>
            public bool IsFolderContextMenuItemVisible(IRibbonControl control)
            {
                bool result = true;
                // Context is null here whenever the clicked item is not an Outlook Folder. Most
                // cases test folder for null first, but the stream, properties, delete and default
                // cases pass it straight to PSTManager.
                Folder folder = control.Context as Folder;
                switch (control.Id)
                {
                    case "SyncAccount":
                        // Shown only for folders in the Galsarel PST outside the special
                        // hierarchy. It is then hidden again if a content item exists for the
                        // folder but has no Outlook storage; a folder with no content item stays
                        // visible.
                        result = ((folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)));
                        if (result)
                        {
                            var contentItem = ContentManager.Instance[control.Context.EntryID];
                            if (contentItem != null)
                            {
                                if (!contentItem.Contains(StorageTypes.Outlook))
                                {
                                    result = false;
                                }
                            }
                        }
                        break;
                    case "RefreshContents":
                        // Refresh is never shown from the folder menu.
                        result = false;
                        break;
                    case "SearchHost":
                        // Same base rule as sync, but trimmed folders and special folders
                        // themselves are also excluded.
                        result = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsTrimmedFolder(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder));
                        break;
                    case "AddNewFolder":
                        result = IsAddNewFolderVisible(folder);
                        break;
                    case "ViewInBrowser":
                        result = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder));
                        break;
                    case "ChangeItemView":
                        // Also requires the folder to be inside the accounts hierarchy without
                        // being an account itself.
                        result = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder)) && (PSTManager.Instance.IsInAccountsFolderHierarchyAndNotAnAccount(folder));
                        break;
                    case "AddAccount":
                        // Add and export use the same rule: the accounts folder or the Galsarel
                        // root folder.
                        result = (folder != null) && ((PSTManager.Instance.IsAccountsFolder(folder)) || (PSTManager.Instance.IsGalsarelRootFolder(folder)));
                        break;
                    case "ExportAccounts":
                        result = (folder != null) && ((PSTManager.Instance.IsAccountsFolder(folder)) || (PSTManager.Instance.IsGalsarelRootFolder(folder)));
                        break;
                    case "RemoveAccount":
                        // Any exception thrown in this case hides the item instead of reaching the
                        // ribbon.
                        try
                        {
                            result = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder));
                            if (result && folder != null)
                            {
                                string folderID = folder.EntryID;
                                if (ContentManager.Instance.Contains(folderID))
                                {
                                    IContentItem contentItem = ContentManager.Instance[folderID];
                                    if (contentItem != null)
                                    {
                                        // Only root content items keep the item visible; a folder
                                        // with no registered content item keeps the location-based
                                        // result.
                                        result = contentItem.IsRoot;
                                        if (result && contentItem.Contains(StorageTypes.SyncEngine))
                                        {
                                            SyncEngineItem syncEngine = contentItem[StorageTypes.SyncEngine] as SyncEngineItem;
                                            if (syncEngine != null & syncEngine.StoreItem != null && syncEngine.StoreItem is TItem)
                                            {
                                                Sync.IItem hermesItem = syncEngine.StoreItem.Field;
                                                // The account manager returns a pair. The item is
                                                // hidden when first is false, when second is null,
                                                // or when canRemove returns null for this item's
                                                // account.
                                                Sync.SupportsCanRemoveAccountsFrom supportsCanRemoveAccounts = HermesManager.Instance.Hermes.getAccountManager().supportsCanRemoveAccounts();
                                                if (!supportsCanRemoveAccounts.first || supportsCanRemoveAccounts.second == null || supportsCanRemoveAccounts.second.canRemove(hermesItem.getAccount()) == null)
                                                {
                                                    result = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            result = false;
                        }
                        break;
                    case "PinOrUnpinLocation":
                        // Starts from the Galsarel-folder rule, excluding trimmed folders, then
                        // narrows it using the content item.
                        result = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder)) && (!PSTManager.Instance.IsTrimmedFolder(folder));
                        
                        if (folder != null)
                        {
                            string folderID = folder.EntryID;
                            if (ContentManager.Instance.Contains(folderID))
                            {
                                IContentItem contentItem = ContentManager.Instance[folderID];
                                if (contentItem != null)
                                {
                                    // Roots and sub-sites cannot be pinned or unpinned, so both
                                    // clear result.
                                    result = result && !contentItem.IsRoot;
                                    if(contentItem.Contains(StorageTypes.SyncEngine))
                                    {
                                        ISyncEngineItem syncEngine = contentItem[StorageTypes.SyncEngine] as ISyncEngineItem;
                                        result &= !syncEngine.IsSubSite;
                                    }
                                }
                            }
                        }

                        // When hidden, the case exits early and PinMode keeps its earlier value.
                        if (result == false)
                        {
                            break;
                        }
                       
                        // Reached only with result true, which needs a non-null folder. PinMode
                        // flips to Unpin for an already pinned folder and to Pin otherwise.
                        if (IsAlreadyPinned(folder.EntryID))
                        {
                            PinMode = PinModeType.Unpin;
                        }
                        else
                        {
                            PinMode = PinModeType.Pin;
                        }
                        break;
                    case "GoToLocation":
                        // Context must have EntryID even when not a Folder.
                        result = IsUnderStreamsFolder(control.Context.EntryID);
                        break;
                    case "SwitchOfflineProperty":
                        // The whole offline switch is gated by a local setting that defaults to
                        // false when unset.
                        bool offlineAllowed = LocalSettings.Value<bool>("UserSetOfflineAllowed", false);
                        // Uses the same exclusions as pin/unpin: not root, not a sub-site, not
                        // trimmed or special.
                        bool isGalsarelItem = (folder != null) && (PSTManager.Instance.IsInGalsarelPst(folder)) && (!PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (!PSTManager.Instance.IsSpecialFolder(folder)) && (!PSTManager.Instance.IsTrimmedFolder(folder));
                        
                        if (folder != null)
                        {
                            string folderID = folder.EntryID;
                            if (ContentManager.Instance.Contains(folderID))
                            {
                                IContentItem contentItem = ContentManager.Instance[folderID];
                                if (contentItem != null)
                                {
                                    isGalsarelItem = isGalsarelItem && !contentItem.IsRoot;
                                    if (contentItem.Contains(StorageTypes.SyncEngine))
                                    {
                                        ISyncEngineItem syncEngine = contentItem[StorageTypes.SyncEngine] as ISyncEngineItem;
                                        isGalsarelItem &= !syncEngine.IsSubSite;
                                    }
                                }
                            }
                        }

                        // Example: with the setting false, the item is hidden even for an eligible
                        // folder; with it true and a non-root, non-sub-site folder, it is shown.
                        result = (offlineAllowed && (isGalsarelItem));

                        // The mode is set even when the item is hidden. Pending site removals or a
                        // missing folder force SwitchOfflineTrue; a folder already offline gets
                        // SwitchOfflineFalse.
                        if (ContentManager.Instance.PendingRemovedSites.Count > 0 || folder == null)
                        {
                            SwitchOfflinePropertyMode = SwitchOfflinePropertModeType.SwitchOfflineTrue;
                        }
                        else if (IsOffline(folder.EntryID))
                        {
                            SwitchOfflinePropertyMode = SwitchOfflinePropertModeType.SwitchOfflineFalse;
                        }
                        else
                        {
                            SwitchOfflinePropertyMode = SwitchOfflinePropertModeType.SwitchOfflineTrue;
                        }
                        break;
                    case "AddNewStream":
                        // Both stream items depend only on PSTManager's stream-folder checks.
                        result = PSTManager.Instance.IsStreamsFolder(folder);
                        break;
                    case "RemoveStream":
                        result = PSTManager.Instance.IsSpecificStreamFolder(folder);
                        break;
                    case "FolderPropertiesContext":
                        // Shown for folders outside the Galsarel PST, or for the Galsarel root
                        // folder when it is also in the special hierarchy.
                        result = (!(PSTManager.Instance.IsInGalsarelPst(folder)) || ((PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) && (PSTManager.Instance.IsGalsarelRootFolder(folder))));
                        break;
                    case "DeleteThisFolder":
                        // Never shown for the recovered items or deleted items folders; otherwise
                        // follows the same condition as DeleteAll.
                        result = (!(PSTManager.Instance.IsRecoveredItemsFolder(folder)) && !(PSTManager.Instance.IsDeletedItemsFolder(folder)) && ((PSTManager.Instance.IsInSpecialFolderHierarchy(folder)) || (!PSTManager.Instance.IsInGalsarelPst(folder))));
                        break;
                    case "DeleteAll":
                        result = PSTManager.Instance.IsInSpecialFolderHierarchy(folder) || !PSTManager.Instance.IsInGalsarelPst(folder);
                        break;
                    default:
                        // Built-in entries stay visible for ordinary Outlook folders and the
                        // special hierarchy, and are hidden on Galsarel content folders.
                        result = !PSTManager.Instance.IsInGalsarelPst(folder) || (PSTManager.Instance.IsInSpecialFolderHierarchy(folder));
                        break;
                }
                return result;
            }

            
            /// <summary>
            /// While any site is pending removal, a feature-unavailable notification is shown in
            /// the standard pane and no sync is raised.
            /// </summary>
            public void SyncClick(IRibbonControl control)
            {
                if (ContentManager.Instance.PendingRemovedSites.Count > 0)
                {
                    NotificationManager.Instance.ShowPaneWithTile(PaneType.StandardPane, Notifications.Dialogs.FeatureUnavailableDialog());

                    return;
                }
                // The event is raised with null arguments; when nothing is subscribed, the click
                // does nothing.
                if (SyncAllOnClick != null)
                {
                    SyncAllOnClick(this, null);
                }
            }

            // Raise an event for trigger Sync Conflict
            public void SyncConflictTrigger(IRibbonControl control)
            {
                // Opening the conflict manager is left to whatever listens for this message on
                // ViewMessenger.
                ViewMessenger.Broadcast(ViewMessage.OpenSyncConflictManager);
            }

            #endregion
        }
    }

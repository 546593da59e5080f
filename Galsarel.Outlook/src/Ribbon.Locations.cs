/*
 * Handles the folder context-menu actions of the Outlook ribbon: pinning or unpinning locations,
 * jumping to a folder's location, checking whether an item is pinned, and switching content
 * between offline and online. Each action maps the folder's Outlook entry ID to a content item
 * through ContentManager.Instance. PinOrUnpinLocationContextClick looks up the parent folder's
 * content item and passes its path to PinOrUnpinLocationClick. That method uses
 * IsUnderStreamsFolder to choose between queuing stream links for removal and broadcasting a
 * root-location uncheck. The offline switch reads SwitchOfflinePropertyMode to pick a direction,
 * then sets the flag and starts a sync on a background task.
 */
using System;
using System.Linq;
using Galsarel.Outlook.UI.Navigation;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Content.Attributes;
using Galsarel.General.UI;
using Galsarel.Outlook;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.UI;
using Galsarel.Diagnostics.Client;
using Diag = Galsarel.Diagnostics.Client;
using Galsarel.General.Messenger;
using System.Windows;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace Galsarel.Outlook
{
    public partial class Ribbon : IRibbonExtensibility
    {
        #region Private Methods
        /// <summary>
        /// Returns the IsStream flag of the content item tracked for the folder's parent. Returns
        /// false when the MAPI session finds no folder or when ContentManager does not track the
        /// parent, so untracked hierarchies count as not being streams.
        /// </summary>
        private bool IsUnderStreamsFolder(string entryId)
        {
            bool result = false;
            Folder folder = (Folder)HostAddIn.GetMapiSession().GetFolderFromID(entryId);
            if (folder != null && ContentManager.Instance.Contains(folder.Parent.EntryID))
            {
                result = (ContentManager.Instance[folder.Parent.EntryID] as IContentItem).IsStream;
            }
            return result;
        }

        /// <summary>
        /// Implements the logic to Pin or Unpin locations in Galsarel
        /// </summary>
        /// <param name="entryID"></param>
        /// <param name="path"></param>
        /// <remarks>
        /// If the location is already pinned, menu should execute remove pinned location and subsequntially any add location behaviors
        /// The Content Manager should deal with appropriately removing the actual PST content too
        /// </remarks>
        private void PinOrUnpinLocationClick(string entryID, string path)
        {
            try
            {
                // Stream folders are unpinned through the root locations that link to them. Other
                // folders are unpinned directly through the content item for the entry ID.
                if (IsUnderStreamsFolder(entryID))
                {
                    var citem = ContentManager.Instance[entryID];
                    if (citem != null)
                    {
                        // GetLinks is keyed by the item's content ID together with the parent path
                        // passed in by the caller. One stream item can have several linking root
                        // locations, and each one is handled separately.
                        var rootLocationsThatPointToCItem = ContentManager.Instance.GetLinks(citem.ID, path);
                        foreach (var rootLocationThatPointsToCItem in rootLocationsThatPointToCItem)
                        {
                            // A Remove_Stream_RootLocation gesture is logged once for each link
                            // found, so a stream item with no links logs nothing.
                            Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Diag.Gesture((int)Diag.Gesture.EngageGesture.Remove_Stream_RootLocation, -1));
                            // The LocationID comes from the link's Link attribute. It is queued in
                            // PendingRemovedLocations before the broadcast, so listeners of
                            // UncheckLocationNavigator can already see it as pending removal.
                            ContentManager.Instance.PendingRemovedLocations.Add((rootLocationThatPointsToCItem.Attributes[AttributeTypes.Link] as LinkAttribute).LocationID);
                            ViewMessenger.Broadcast(ViewMessage.UncheckLocationNavigator, rootLocationThatPointsToCItem);
                        }
                    }
                }
                else
                {
                    // Here the gesture is logged before the lookup, so it is recorded even when no
                    // content item exists for the entry ID and nothing is broadcast.
                    Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Diag.Gesture((int)Diag.Gesture.EngageGesture.Remove_RootLocation, -1));
                    var citem = ContentManager.Instance[entryID];
                    if (citem != null)
                    {
                        ViewMessenger.Broadcast(ViewMessage.InnerItemUncheckRootLocation, citem);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged; the context-menu click finishes without any feedback
                // to the user.
                LoggingManager.Instance.Error(ex, string.Format("Failed to instantiate a Pin or Unpin Location from PST right click."));
            }
        }

        /// <summary>
        /// Event to fire off to display a menu item to either Pin or Unpin location
        /// </summary>
        /// <param name="control"></param>
        /// <remarks>Implemented In PSTFolder.xml ribbon</remarks>
        public void PinOrUnpinLocationContextClick(IRibbonControl control)
        {
            try
            {
                //Get the Folder
                var entryID = control.Context.EntryID;
                // The parent folder's content item supplies the path that PinOrUnpinLocationClick
                // uses for its link lookup. The folder's own content item is looked up later from
                // the entry ID.
                IContentItem citem = null;
                //Get the Folder Path
                Folder folder = (Folder)HostAddIn.GetMapiSession().GetFolderFromID(entryID);
                // Nothing happens when the parent folder is not tracked.
                if (folder != null && ContentManager.Instance.Contains(folder.Parent.EntryID))
                {
                    // Contains has just confirmed the key, so the null branch below only runs if
                    // the indexer returns null for a tracked ID. That exception is caught and
                    // logged by the handler's own catch.
                    citem = ContentManager.Instance[folder.Parent.EntryID];
                    if (citem != null)
                    {
                        PinOrUnpinLocationClick(entryID, citem.Path);
                    }
                    else
                        throw new System.Exception(string.Format("{0} could not find parent folder.", "PinOrUnpinLocationContextClick()"));
                }
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Error(ex, string.Format("Failed to obtain an entry id for the context menu click."));
            }
        }

        /// <summary>
        /// Event to fire off to go to the location of the selected folder
        /// </summary>
        /// <param name="control"></param>
        /// <remarks>Implemented In PSTFolder.xml ribbon</remarks>
        public void GoToLocationClick(IRibbonControl control)
        {
            // The ribbon context is expected to be the Outlook Folder the menu was opened on, and
            // its entry ID must map to a tracked content item with an Outlook PSTFolder.
            Folder folder = control.Context as Folder;
            IContentItem pstContent = ContentManager.Instance[folder.EntryID];
            PSTFolder pstFolder = pstContent[StorageTypes.Outlook] as PSTFolder;
            IContentItem root = ContentManager.Instance.FindRoot(pstContent);
            // A virtual folder has no real Outlook folder to switch to. Instead, a modal navigator
            // opens at the root content item, with Previous set to the clicked folder's entry ID.
            // ShowDialog blocks until the window closes.
            if (pstFolder.IsVirtual)
            {
                OutlookNavigator navigator = new OutlookNavigator();
                OutlookNavigatorVM navigatorVM = new OutlookNavigatorVM();
                navigatorVM.View = navigator;
                navigatorVM.Root = root;
                navigatorVM.Previous = folder.EntryID;
                navigator.DataContext = navigatorVM;
                navigator.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                navigator.ShowDialog();
            }
            else if (pstFolder.StoreItem != null)
            {
                // A real store folder is shown by changing the active explorer's current folder.
                HostAddIn.ActiveExplorer.CurrentFolder = pstFolder.StoreItem;
            }
            else if (pstFolder.StoreItem == null)
            {
                // The missing folder is reported with its display name in an error tile in the
                // right tool-window pane, not as a modal dialog.
                string errorString = string.Format(Galsarel.General.Resources.Strings.Message_CouldNotLocate, folder.Name);
                INotificationTile errorTile = Notifications.Dialogs.ErrorMessageDialogWithoutTryAgainLater(Galsarel.General.Resources.Strings.Title_GenericError, errorString);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.RightToolWindow, errorTile);
            }
        }

        /// <summary>
        /// Returns true only when the item has a Hermes store item and some tracked item carries a
        /// Link attribute whose LinkID equals this item's content ID. An untracked entry ID, or any
        /// exception, gives false.
        /// </summary>
        public bool IsAlreadyPinned(string entryID)
        {

            bool value = false;
            try
            {
                var citem = ContentManager.Instance[entryID];
                if (citem != null)
                {
                    var item = citem[StorageTypes.Hermes];
                    var engineItem = item as ISyncEngineItem;
                    var tItem = engineItem.StoreItem;
                    if (tItem != null)
                    {
                        // Every tracked item is scanned: first the ones with a Link attribute are
                        // filtered, then their LinkID values are checked until one matches.
                        value = ContentManager.Instance.Items.FindAll(folder => folder.Attributes.ContainsType(AttributeTypes.Link)).Any((link) => ((link.Attributes[AttributeTypes.Link] as LinkAttribute).LinkID == citem.ID));
                    }
                    // The sync engine item is released with false after the check, whether or not
                    // a store item was present.
                    engineItem.Release(false);
                }
            }
            catch (System.Exception)
            { }
            return value;
        }


        /// <summary>
        /// Implements the logic to get or release the offline content
        /// </summary>
        /// <param name="entryID"></param>
        /// <remarks>
        /// If the location is already offline, menu should execute remove offline content
        /// The Content Manager should deal with appropriately removing the actual PST content too
        /// </remarks>
        private void SwitchOfflinePropertyClick(string entryID)
        {
            try
            {
                // Nothing happens unless the item has a Hermes store item and the behavior
                // consultant reports that its entity supports going offline.
                var citem = ContentManager.Instance[entryID];
                if (citem != null)
                {
                    var item = citem[StorageTypes.Hermes];
                    var hItem = item as ISyncEngineItem;

                    var tItem = hItem.StoreItem;
                    if (tItem != null)
                    {
                        IItem entity = tItem.Field;
                        // The result is a pair. First says whether taking offline is supported.
                        // Second is the object whose setIsOffline is called; when it is null,
                        // nothing happens.
                        var canTakeOffline = Hermes.HermesManager.Instance.BehaviorConsultant.supportsCanTakeOffline(entity);
                        if (canTakeOffline.first)
                        {
                            if (canTakeOffline.second != null)
                            {
                                // SwitchOfflineFalse means bringing content back online, so
                                // setIsOffline(false) is used. Any other mode takes the content
                                // offline.
                                if(SwitchOfflinePropertyMode == SwitchOfflinePropertModeType.SwitchOfflineFalse)
                                {
                                    Diag.LoggingManager.Instance.Gesture(new Diag.Gesture((int)Diag.Gesture.EngageGesture.OfflineToOnline, -1));
                                    // The flag change and the sync run on the thread pool, so the
                                    // ribbon callback returns at once. Exceptions inside the task
                                    // cannot reach the outer catch, so the task logs its own
                                    // errors through LocalLogger.
                                    Task.Run(() => {
                                        try
                                        {
                                            canTakeOffline.second.setIsOffline(false);
                                            // A root item syncs its whole account, taken from
                                            // getAccount on the entity. A non-root item syncs only
                                            // its own entity.
                                            if (citem.IsRoot)
                                            {
                                                SyncEventArgs synEventArgs = new SyncEventArgs { SyncEntity = tItem.Field.getAccount() };
                                                SyncAccountOnClick(this, synEventArgs);
                                            }
                                            else
                                            {
                                                SyncEventArgs synEventArgs = new SyncEventArgs { SyncEntity = tItem.Field };
                                                SyncItemOnClick(this, synEventArgs);
                                            }

                                        }
                                        catch (System.Exception ex)
                                        {
                                            LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. SwitchOfflinePropertyClick. ");
                                        }
                                    });
                                }
                                else
                                {
                                    // This branch matches the one above but passes true to
                                    // setIsOffline and logs the OnlineToOffline gesture.
                                    Diag.LoggingManager.Instance.Gesture(new Diag.Gesture((int)Diag.Gesture.EngageGesture.OnlineToOffline, -1));
                                    Task.Run(() => {
                                        try
                                        {
                                            canTakeOffline.second.setIsOffline(true);
                                            if (citem.IsRoot)
                                            {
                                                SyncEventArgs synEventArgs = new SyncEventArgs { SyncEntity = tItem.Field.getAccount() };
                                                SyncAccountOnClick(this, synEventArgs);
                                            }
                                            else
                                            {
                                                SyncEventArgs synEventArgs = new SyncEventArgs { SyncEntity = tItem.Field };
                                                SyncItemOnClick(this, synEventArgs);
                                            }

                                        }
                                        catch (System.Exception ex)
                                        {
                                            LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. SwitchOfflinePropertyClick. ");
                                        }
                                    });

                                }
                            }
                        }
                    }
                    // The release runs on the calling thread right after the task is scheduled,
                    // and it also runs when the offline switch was not supported.
                    hItem.Release(false/*cleanup*/);
                }
            }
            catch (System.Exception ex)
            {
                // Errors thrown before the task starts are logged here.
                LoggingManager.Instance.Error(ex, string.Format("Failed to instantiate a Download or Remove Content from PST right click."));
            }
        }

        /// <summary>
        /// Event to fire off to display a menu item to add Locations
        /// </summary>
        /// <param name="control"></param>
        /// <remarks>Implemented In PSTStore.xml ribbon</remarks>
        public void AddNewStreamContextClick(IRibbonControl control)
        {
            // AddNewStreamClick is raised only when it has subscribers, with this ribbon as sender
            // and null event args.
            if (this.AddNewStreamClick != null)
            {
                this.AddNewStreamClick(this, null);
            }
        }
        #endregion
    }
}

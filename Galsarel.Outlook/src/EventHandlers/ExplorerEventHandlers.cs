/*
 * Handles Outlook explorer events for folders and items kept in the add-in's PST store. Before a
 * folder switch it saves the preview pane state of the folder being left. On a folder switch it
 * records the new folder, closes any loading indicator, resets the Hermes view state and
 * broadcasts navigation messages. For a known folder it then either shows a navigator dialog
 * (placeholder) or applies the Hermes default view, picks web or classic presentation and fetches
 * child items in the background. Every paste into the store is cancelled and handed to the upload
 * manager, and a selection change starts loading the selected document.
 */
#region Namespace imports
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Messenger;
using Galsarel.General.Utilities;
using Galsarel.General;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using ZenvoLin;
using Galsarel.Hermes.DataViews;
using Galsarel.Outlook.Interfaces;
using Galsarel.Notifications.Interface;
using Galsarel.General.Resources;
using Galsarel.Hermes.Interfaces;
using Galsarel.Outlook.Upload;
using Galsarel.Outlook.PST;
using Galsarel.Outlook.UI.Navigation;
using Galsarel.Outlook.Interfaces.Enums;
#endregion

namespace Galsarel.Outlook.EventHandlers
{
    using Microsoft.Office.Interop.Outlook;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Explorer event handlers whose fields carry state from one event to the next: the folder
    /// being entered, the folder left last, web or classic presentation, and the last document load
    /// started.
    /// </summary>
    public class ExplorerEventHandlers : ExplorerEventHandlerBase
    {
        /// <summary>
        /// Set to true when a folder shows its home page and to false for the classic view;
        /// BeforeFolderSwitch saves preview pane state only while this is false.
        /// </summary>
        private bool m_isInWebView = true; //init to true, as the Default Site opens to webview
        /// <summary>
        /// Entry ID of the last folder whose navigation gesture was logged. Only Galsarel folders
        /// update it, so going from folder A to a non-Galsarel folder and back to A logs one
        /// gesture, not two.
        /// </summary>
        private string m_folderIDForLogging;
        /// <summary>
        /// Entry ID written at the end of every FolderSwitch that is not short-cut; it is passed as
        /// Previous to the placeholder navigator.
        /// </summary>
        private string m_previousFolder;
        /// <summary>
        /// Entry ID recorded under m_lockDocLoad at the start of FolderSwitch; a later switch event
        /// carrying the same ID returns at once.
        /// </summary>
        private string m_currentFolder;

        //Track our last document
        private IPSTDocument m_prevDocLoad;

        /// <summary>
        /// All wiring of the events to these overrides is done by the base class with the given
        /// explorer.
        /// </summary>
        public ExplorerEventHandlers(Explorer explorer) : base(explorer) { }

        /// <summary>
        /// Works on the folder being left (the active explorer's current folder), not on NewFolder,
        /// which is only logged. The preview pane visibility saved here is restored by FolderSwitch
        /// through ShowPane in the classic branch. Cancel is never set, so the switch always goes
        /// ahead.
        /// </summary>
        protected override void Explorer_BeforeFolderSwitch(object NewFolder, ref bool Cancel)
        {
            // NewFolder is cast to Folder only to read its name for the log line.
            LoggingManager.Instance.Debug(DebugTags.ExplorerEvents, "Explorer '{0}' BeforeFolderSwitch {1}", m_explorer.Caption, ((Folder)NewFolder).Name);
            Explorer activeExplorer = HostAddIn.ActiveExplorer;
            MAPIFolder current = activeExplorer.CurrentFolder;
            String folderId = current.EntryID;

            // In web view the pane is set by the ShowHomePage branch of FolderSwitch, so saving it
            // then would store that forced value in place of the user's classic-view choice.
            if (!m_isInWebView
                && PSTManager.Instance.IsInGalsarelPst((Folder)current))
            {
                if (ContentManager.Instance.Contains(folderId))
                {
                    IContentItem outlookDocContentItem = ContentManager.Instance[folderId];
                    // The content item must hold Outlook storage, because the IPSTFolder that
                    // keeps IsPreviewPaneOn is taken from that storage type.
                    if (outlookDocContentItem != null && outlookDocContentItem.Contains(Galsarel.General.Interfaces.Enums.StorageTypes.Outlook))
                    {
                        IPSTFolder fldr = (IPSTFolder)outlookDocContentItem[Galsarel.General.Interfaces.Enums.StorageTypes.Outlook];
                        fldr.IsPreviewPaneOn = activeExplorer.IsPaneVisible(OlPane.olPreview);
                    }
                }
            }
        }

        // Cancellable
        protected override void Explorer_BeforeItemPaste(ref object ClipboardContent, MAPIFolder Target, ref bool Cancel)
        {
            // Only the target folder's name is logged; the clipboard content is not described.
            LoggingManager.Instance.Debug(DebugTags.ExplorerEvents, "Explorer '{0}' BeforeItemPaste {1}", m_explorer.Caption, Target.Name);
            // The clipboard content is treated as a sequence of Outlook objects; both the location
            // check and the PDF warning loop iterate over it.
            IEnumerable selection = ClipboardContent as IEnumerable;
            // If any pasted mail or document item already belongs to ContentManager, the move or
            // copy is refused with an alert and cancelled, whatever the target is.
            if (IsInContentManager(selection))
            {
                ShowAlert(Strings.Invalid_Action, null, Strings.Message_NoCopyMoveBetweenLocations);
                Cancel = true;
                return;
            }

            //if the target is not a Galsarel location, then allow the paste.
            if (!PSTManager.Instance.IsInGalsarelPst((Folder)Target))
                return;

            // A target in the PST but without a content item skips every branch below and only
            // reaches Cancel = true, so nothing is uploaded and no alert is shown.
            if (ContentManager.Instance[Target.EntryID] != null)
            {
                // Upload is allowed only when the target content item has Outlook storage;
                // otherwise the user is told that upload is not supported there.
                if (ContentManager.Instance.Contains(Target.EntryID, StorageTypes.Outlook))
                {
                    IContentItem contentItem = ContentManager.Instance[Target.EntryID];
                    // Each step tolerates null: content item, then SyncEngine storage, then store
                    // item, then its Field, then the BehaviorConsultant result. Any missing link
                    // leaves supportsCanAddItemsTo null and skips the refusal check.
                    SyncEngineItem syncEngineItem = (contentItem != null && contentItem.StorageItems.Exists(x => x is SyncEngineItem)) ? contentItem[StorageTypes.SyncEngine] as SyncEngineItem : null;
                    TItem item = syncEngineItem != null ? syncEngineItem.StoreItem : null;
                    SupportsCanAddItemsTo supportsCanAddItemsTo = item != null && item.Field != null ? HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(item.Field) : null;
                    // When first is true and second is null, the paste is cancelled and the tile
                    // view is told the drop was handled, with no upload and no alert.
                    if (supportsCanAddItemsTo != null && supportsCanAddItemsTo.first && supportsCanAddItemsTo.second == null)
                    {
                        Cancel = true;
                        ViewMessenger.Broadcast(ViewMessage.NotifyDropHandled, ViewTarget.Tile);
                        return;
                    }
                    //If bulk upload, and a message has attachments, then warn the user that the pdf file will not include the attachments.

                    if (UploadManager.Instance.UploadMode == UploadModeType.BulkUpload)
                    {
                        // Set when at least one pasted object will be turned into a PDF while
                        // carrying paperclip attachments.
                        bool ShowPDFAttachmentWarning = false;

                        // The scan stops at the first match, so a paste gets at most one warning
                        // however many items qualify.
                        foreach (object outlookObj in selection)
                        {
                            if (UploadHelper.CanSaveAsPdf(outlookObj) && AttachmentHelper.HasPaperClipAttachments(outlookObj))
                            {
                                ShowPDFAttachmentWarning = true;
                                break;
                            }
                        }

                        if (ShowPDFAttachmentWarning)
                        {
                            // The warning is only informational; the upload below still runs after
                            // it.
                            ShowAlert(Strings.Title_DragDrop_PdfAttachmentWarning, null, Strings.Message_DragDrop_PdfAttachmentWarning);
                        }


                    }


                    // The whole selection and the target content item go to the upload manager.
                    // Cancel then stays true, so Outlook itself never copies the items.
                    UploadManager.Instance.UploadSelector(selection, contentItem, false);
                }
                else
                {
                    // The target folder name, wrapped in double quotes, becomes the alert's tile
                    // title.
                    ShowAlert(Strings.Invalid_Location, "\"" + Target.Name + "\"", Strings.Upload_Not_Supported);
                }
            }
            //set the cancel to true, so the item won't paste. Let Sync Service do the pasting.
            Cancel = true;
        }

        /// <summary>
        /// Guards the check-and-set of m_currentFolder at the start of FolderSwitch and the block
        /// that installs a new Hermes view session and Outlook view.
        /// </summary>
        object m_lockDocLoad = new Object();

        /// <summary>
        /// Entry ID of the last selected document whose storage had an OutlookDocument entry;
        /// selecting it again does nothing. SelectionChange also locks on this field.
        /// </summary>
        String m_lastItem = "";

        /// <summary>
        /// The handler returns to Outlook at its first await (GetViewsForItem or Task.Run); the
        /// later steps run as continuations. The Hermes view state is cleared before the
        /// broadcasts, and TopInterestedFolder and CurrentView are set again only once a default
        /// view is found.
        /// </summary>
        protected override async void Explorer_FolderSwitch()
        {
            var activeExplorer = HostAddIn.ActiveExplorer;
            var folder = activeExplorer.CurrentFolder;
            var currentView = folder.CurrentView;
            // The entry ID identifies the folder in ContentManager and in m_currentFolder,
            // m_previousFolder and m_folderIDForLogging.
            String EntryID = folder.EntryID;

            // Locks the comparison and the assignment together, so two overlapping switch events
            // for the same folder cannot both pass the check.
            lock (m_lockDocLoad)
            {
                //if we are most likely already at the folder, just short cut and skip the first two switch requests
                if (!string.IsNullOrWhiteSpace(m_currentFolder) && EntryID == m_currentFolder)
                {
                    LoggingManager.Instance.Debug("EFS:Explorer '{0}' Ignore FolderSwitch to {1} (already there)", 
                        m_explorer.Caption, Interfaces.HostAddIn.ActiveExplorer.CurrentFolder.Name);
                    return;
                }
                // The ID is recorded before any work is done, so a second event for this folder
                // arriving during the awaits below is ignored.
                m_currentFolder = EntryID;
            }
            //if we are going to a new folder, close the LI if it is up.
            //Otherwise the destination folder is recorded incorrectly when left click moving
            if (PSTManager.Instance.loadingWindowVM != null)
            {
                // Dispatcher.Invoke closes the indicator on the UI dispatcher thread and waits for
                // it, so the window is gone before the new folder is processed.
                Interfaces.HostAddIn.Dispatcher.Invoke(
                    new System.Action(
                            () =>
                            {
                                PSTManager.Instance.loadingWindowVM.CloseWindow();
                            }
                    )
                );
            }


            //Remove the current interest folder
            HermesManager.Instance.TopInterestedFolder = 0;
            // Leaving CurrentView null means that, unless a default view is applied below, no
            // Hermes view is active for the new folder.
            HermesManager.Instance.CurrentView = null;
            
            LoggingManager.Instance.Debug("EFS:Explorer '{0}' FolderSwitch to {1}", m_explorer.Caption, Interfaces.HostAddIn.ActiveExplorer.CurrentFolder.Name);

            //Dispatch first so the views below can have functionality added by message handlers

            //Tell VMs to handle this folder switch
            ViewMessenger.Broadcast(ViewMessage.FolderSwitchedHandler);

            //Tell side panel VM selection was changed
            ViewMessenger.Broadcast(ViewMessage.NavigationAction, "ChangeView");

            //Tell side panel VM if need to show the get next button
            ViewMessenger.Broadcast(ViewMessage.NavigationAction, "ButtonGetNextGalsarelTab");

            //Is this a Galsarel PST or non Galsarel PST location?
            if (PSTManager.Instance.IsInGalsarelPst((Folder)folder) && ContentManager.Instance.Contains(EntryID))
            {
                // The unresolved item is kept only for the IsLink test that sets ByLink; the
                // indexer below gives the resolved item used for everything else.
                IContentItem unresolvedContentItem = ContentManager.Instance.GetUnresolved(EntryID);
                
                //Galsarel location - is it already loaded or not?
                IContentItem outlookDocContentItem = ContentManager.Instance[EntryID];
                // A null resolved item skips all folder handling; only m_previousFolder is updated
                // at the end.
                if (outlookDocContentItem != null)
                {
                    // Without Outlook storage there is no IPSTFolder to configure, so the error
                    // below is logged but the SyncEngine fetch further down still runs.
                    if (outlookDocContentItem.Contains(Galsarel.General.Interfaces.Enums.StorageTypes.Outlook))
                    {
                        // PSTManager is told the current folder before either the placeholder
                        // dialog or the view setup runs.
                        PSTManager.Instance.SetCurrentFolder(folder);

                        IPSTFolder fldr = (IPSTFolder)outlookDocContentItem[Galsarel.General.Interfaces.Enums.StorageTypes.Outlook];
                        // A placeholder folder opens a modal navigator rooted at its parent
                        // content item. ShowDialog blocks until it closes, no view session is
                        // started and m_isInWebView is left unchanged.
                        if (fldr.IsPlaceholderFolder)
                        {
                            IContentItem rootItem = ContentManager.Instance[outlookDocContentItem.ParentID];
                            OutlookNavigator navigator = new OutlookNavigator();
                            navigator.DataContext = new OutlookNavigatorVM
                            {
                                View = navigator,
                                Root = rootItem,
                                Previous = m_previousFolder
                            };
                            navigator.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            navigator.ShowDialog();
                        }
                        else
                        {
                            //Cancel any pending tasks waiting on results, they are no longer valid
                            HermesManager.Instance.RemoveNonPersistentOperationIdsFromCurrentGetList();

                            // Everything from here to the UI switch needs the SyncEngine item,
                            // because it holds the Hermes store item and its numeric ID.
                            if (outlookDocContentItem.Contains(StorageTypes.SyncEngine))
                            {
                                ISyncEngineItem item = outlookDocContentItem[StorageTypes.SyncEngine] as ISyncEngineItem;
                                if (item != null)
                                {
                                    // StoreItemID is cast to int; the loading indicator is
                                    // considered only for a positive ID, while the view lookup
                                    // below runs for any ID.
                                    int engineItemId = (int)item.StoreItemID;
                                    if (engineItemId > 0)
                                    {
                                        // The indicator appears only when the UseWebView local
                                        // setting is false (missing counts as false), the folder
                                        // has no child documents and its Prefix is empty or
                                        // whitespace.
                                        if (outlookDocContentItem.Contains(StorageTypes.Outlook)
                                            && !LocalSettings.Value<bool>("UseWebView", false))
                                        {
                                            IPSTFolder testFolder = (IPSTFolder)outlookDocContentItem[Galsarel.General.Interfaces.Enums.StorageTypes.Outlook];
                                            if (testFolder.ChildDocuments.Count == 0 && string.IsNullOrWhiteSpace(testFolder.Prefix))
                                            {
                                                // The view model is created and shown on the
                                                // dispatcher thread and kept in PSTManager; the next
                                                // FolderSwitch closes it through the check near the
                                                // top of this method.
                                                Interfaces.HostAddIn.Dispatcher.Invoke(
                                                    new System.Action(
                                                        () =>
                                                        {
                                                            //If the LI is not already up then show it
                                                            PSTManager.Instance.loadingWindowVM = new Galsarel.Outlook.LoadingIndicator.LoadingWindowVM(engineItemId);
                                                            PSTManager.Instance.loadingWindowVM.ShowWindow();
                                                        }
                                                    )
                                                );
                                            }
                                        }
                                    }

                                    // The Hermes store item and its Field are needed to find and
                                    // apply a default view; if either is null, no view session is
                                    // set up.
                                    TItem tItem = item.StoreItem;

                                    if (tItem != null)
                                    {
                                        ZenvoLin.IItem field = tItem.Field;

                                        if (field != null)
                                        {
                                            IView defaultView = null;

                                            // The node ID is read before
                                            // ClearChangeTokenIfInvalid, which takes field by ref
                                            // and may replace the reference.
                                            int nId = field.getId();
                                            HermesManager.Instance.ClearChangeTokenIfInvalid(ref field);

                                            // The default view is found in two stages: the view ID
                                            // for the item or its parent is loaded directly, and
                                            // only if that gives null is the item's view list
                                            // awaited and the entry marked IsDefault taken. Any
                                            // exception is logged and leaves defaultView null,
                                            // which skips the session setup.
                                            try
                                            {
                                                //Have Hermes mark as navigated to
                                                HermesManager.Instance.MarkNodeNavigated(nId);

                                                int viewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(field);

                                                defaultView = HermesManager.Instance.LoadViewById(viewId);

                                                if (defaultView == null)
                                                {
                                                    // ConfigureAwait(true) resumes on the captured
                                                    // synchronization context, and the Outlook view
                                                    // update further down runs there.
                                                    List<ItemView> views = await HermesManager.Instance.GetViewsForItem(field, viewId).ConfigureAwait(true);
                                                    // If no view is marked default, Find returns null
                                                    // and defaultView stays null.
                                                    ItemView defaultItemView = views.Find(v => v.IsDefault);
                                                    if (defaultItemView != null)
                                                    {
                                                        defaultView = defaultItemView.View;
                                                    }
                                                }
                                            }
                                            catch (System.Exception ex)
                                            {
                                                LoggingManager.Instance.Error(ex, "Unable to determine the default view for a location. [\"{0}\"]", tItem.DisplayName);
                                                defaultView = null;
                                            }

                                            // Session setup has its own try, so a failure while
                                            // building the Outlook view is logged apart from a
                                            // failure while finding the view.
                                            try
                                            {
                                                if (defaultView != null)
                                                {
                                                    List<ViewProperty> viewFields;
                                                    List<ViewPropertySort> sortFields;
                                                    List<ViewPropertyGroupBy> groupByFields;

                                                    // The same lock as the early folder check, so the
                                                    // Hermes session fields and the Outlook view change
                                                    // together.
                                                    lock (m_lockDocLoad)
                                                    {
                                                        //Setup a new view session
                                                        HermesManager.Instance.GetViewProperties(defaultView, out viewFields, out sortFields, out groupByFields);
                                                        HermesManager.Instance.TopInterestedFolder = nId;

                                                        // The session is keyed by the node ID and the view's
                                                        // own ID, and CurrentView records the same pair.
                                                        HermesManager.Instance.StartNewViewSession(nId, defaultView.getId());
                                                        HermesManager.Instance.CurrentView = new KeyValuePair<int, IView>(nId, defaultView);

                                                        //Update the outlook view
                                                        var outlookView = PST.FolderView.SetupBasicView(folder, viewFields, sortFields, groupByFields);
                                                        // The view is assigned through
                                                        // Application.ActiveExplorer(), not through the
                                                        // activeExplorer value read at the start of the
                                                        // handler.
                                                        HostAddIn.Application.ActiveExplorer().CurrentView = outlookView;
                                                    }
                                                } //End if (defaultView != null)
                                            }
                                            catch (System.Exception ex)
                                            {
                                                LoggingManager.Instance.Error(ex, "EFS: Error getting default view for \"{0}\". ", tItem.DisplayName);
                                            }

                                            defaultView = null;

                                        }//End if (field != null)

                                        tItem = null;

                                    }//if (tItem != null)
                                }
                            }

                            //Logic to switch the UI
                            if ( fldr.ShowHomePage )
                            {
                                // The preview pane is hidden when the Outlook major version string
                                // is "14" and shown for any other version.
                                activeExplorer.ShowPane(OlPane.olPreview, General.Utilities.EnvironmentInfo.OutlookMajorVersion.Equals("14") ? false : true);

                                // The gesture is logged only when this folder differs from the
                                // last one logged, so repeated switches to the same folder count
                                // once.
                                if (m_folderIDForLogging != EntryID)
                                {
                                        LoggingManager.Instance.Gesture(new Galsarel.Diagnostics.Client.Gesture(Diagnostics.Client.Gesture.EngageGesture.NavigatedToLocationWebView));
                                        m_folderIDForLogging = EntryID;
                                }
                                // Web view is recorded so that BeforeFolderSwitch does not
                                // overwrite the saved classic pane state when leaving.
                                m_isInWebView = true;
                            }
                            else
                            {
                                //Show the pane in the classic view
                                activeExplorer.ShowPane(OlPane.olPreview, fldr.IsPreviewPaneOn);

                                // The classic-view gesture shares m_folderIDForLogging with the
                                // web-view branch, so a given folder ID is logged once until
                                // another Galsarel folder is logged.
                                if (m_folderIDForLogging != EntryID)
                                {
                                    LoggingManager.Instance.Gesture(new Galsarel.Diagnostics.Client.Gesture(Diagnostics.Client.Gesture.EngageGesture.NavigatedToLocationClassicView));
                                        m_folderIDForLogging = EntryID;
                                }
                                // Classic view is recorded so that BeforeFolderSwitch saves this
                                // folder's pane state when the user leaves it.
                                m_isInWebView = false;
                            }
                        }

                        // Runs for placeholder and normal folders alike: this folder starts
                        // listening and every other listening folder with a different StoreItemID
                        // is switched off.
                        fldr.IsListeningForChildDocuments = true;
                        // If StoreItemID is not a string, null is passed, and folders whose ID is
                        // also not a string then keep listening.
                        ResetOtherFoldersToNoLongerListen((fldr.StoreItemID as String));
                        // ByLink holds this folder's entry ID only when the unresolved content
                        // item is a link; otherwise it is cleared to null.
                        fldr.ByLink = ContentManager.Instance.IsLink(unresolvedContentItem) ? EntryID : null;
                    }
                    else
                    {
                        LoggingManager.Instance.Error("EFS:Unable to set the listening state of a ContentItem. ID={0} Name={1}", outlookDocContentItem.ID, outlookDocContentItem.Name);
                    }

                    // The child-item fetch runs even when the Outlook storage branch above logged
                    // an error or showed the placeholder dialog.
                    if (outlookDocContentItem.Contains(StorageTypes.SyncEngine))
                    {
                        ISyncEngineItem engineItem = outlookDocContentItem[Galsarel.General.Interfaces.Enums.StorageTypes.SyncEngine] as ISyncEngineItem;
                        if (engineItem != null)
                        {
                            // The ID is read before Release so the task can reload the item by
                            // number.
                            int itemId = (int)engineItem.StoreItemID;
                            engineItem.Release(false);
                            if( itemId > 0)
                            {
                                // For a root content item the deferred Hermes login is lifted
                                // before any child items are requested.
                                if (outlookDocContentItem.IsRoot)
                                {
                                    HermesManager.Instance.UndeferLogin(outlookDocContentItem);
                                }

                                // The child-item fetch runs on a pool thread; only the integer
                                // itemId is captured, and the item is reloaded by id inside the
                                // task instead of using the engine item object.
                                await Task.Run(() =>
                                    {

                                        // Exceptions are caught inside the task, so the awaiting
                                        // handler continues normally to the m_previousFolder
                                        // update.
                                        try
                                        {
                                            // The second argument to StartGetChildItemsForParent
                                            // is true; if the reload returns null, no fetch is
                                            // started.
                                            ZenvoLin.IItem item = HermesManager.Instance.ItemFactory.LoadItemById(itemId);
                                            if (item != null)
                                                HermesManager.Instance.StartGetChildItemsForParent(item, true);

                                            engineItem.Release(false);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // Task errors go to LocalLogger, not to LoggingManager
                                            // as in the rest of this handler.
                                            LocalLogger.Instance.Error(ex, "An exception was thrown in a Task. Explorer_FolderSwitch. ");
                                        }
                                    }
                                );
                            }
                        }
                    }
                    else
                        LoggingManager.Instance.Error("EFS:SyncEngine storage item not found. ID={0} Name={1}", outlookDocContentItem.ID, outlookDocContentItem.Name);
                }
            }
            else
            {
                //there is no Hermes sync engine store (documents really only for now)

                //Folder not found - ignore for now.
                HermesManager.Instance.TopInterestedFolder = 0;
                // The same resets as at the top are repeated here for folders outside the store or
                // unknown to ContentManager.
                HermesManager.Instance.CurrentView = null;

                // Passing an empty ID turns off listening on every folder whose StoreItemID is not
                // an empty string.
                ResetOtherFoldersToNoLongerListen("");

                // Pending non-persistent Hermes get operations are dropped, just as on a switch
                // into a Galsarel folder.
                HermesManager.Instance.RemoveNonPersistentOperationIdsFromCurrentGetList();

                LoggingManager.Instance.Info("EFS:Folder not found. Switching to a folder not controlled by Galsarel. ID={0} Name={1}", EntryID, folder.Name);
            }
            // Updated only after all awaits finish, so a placeholder navigator opened on this
            // switch received the folder from the switch before.
            m_previousFolder = EntryID;
        }

        /// <summary>
        /// Finds every ContentManager item with Outlook storage that is listening for child
        /// documents and whose StoreItemID, read as a string, differs from the given ID, then
        /// clears its flag. The matches are collected with FindAll before the flags change.
        /// Example: if X and Y are listening and the ID is Y's, only X is switched off.
        /// </summary>
        private void ResetOtherFoldersToNoLongerListen(string currentFolderId)
        {
            List<IContentItem> resetNotListeningFolders = ContentManager.Instance.Items.FindAll(x => x.Contains(StorageTypes.Outlook)
                                                                         && ((IPSTFolder)x[StorageTypes.Outlook]).IsListeningForChildDocuments
                                                                         && ((IPSTFolder)x[StorageTypes.Outlook]).StoreItemID as string != currentFolderId);
            
            foreach (IContentItem otherFolderCs in resetNotListeningFolders)
            {
                ((IPSTFolder)otherFolderCs[Galsarel.General.Interfaces.Enums.StorageTypes.Outlook]).IsListeningForChildDocuments = false;
            }
        }

        /// <summary>
        /// The preview popup is closed and the selection change broadcast on every call, before the
        /// selection is read. Only the first selected item is examined. A document item starts a
        /// load of its OutlookDocument storage when it differs from m_lastItem and is known to
        /// ContentManager.
        /// </summary>
        protected override void Explorer_SelectionChange()
        {
            lock (m_lastItem)
            {
                // Holds the selected document's subject for the closing debug line; it stays empty
                // when no document is selected.
                String info = "";

                ViewMessenger.Broadcast(ViewMessage.ClosePreview); //close popup in browsers
                ViewMessenger.Broadcast(ViewMessage.ItemSelectionChanged);

                try
                {
                    // Selection is read from the active explorer, which may not be the explorer
                    // these handlers were built for.
                    Selection selection = HostAddIn.ActiveExplorer.Selection;
                    LoggingManager.Instance.Debug(DebugTags.ExplorerEvents, "Explorer '{0}' SelectionChange {1} items", m_explorer.Caption, selection.Count);
                    if (selection.Count > 0)
                    {
                        // Outlook collections are 1-based, so this is the first selected item; the
                        // rest of a multi-selection is ignored.
                        object selectedItem = selection[1];

                        // When event tracking is on, mail items get a new handler object, which is
                        // not stored here.
                        if (HostAddIn.TrackEvents)
                        {
                            if (selectedItem is MailItem)
                                new MailItemEventHandlers(selectedItem as MailItem);
                        }
                        if ( selectedItem is DocumentItem)
                        {
                            DocumentItem oItem = selectedItem as DocumentItem;
                            info = oItem.Subject;

                            LoggingManager.Instance.Info("Explorer '{0}' SelectionChange item is '{1}'\nentryid = '{2}'", 
                                m_explorer.Caption, oItem.Subject, oItem.EntryID);

                            // Reselecting the document last loaded only logs "same as last" and
                            // does nothing else.
                            if (m_lastItem != oItem.EntryID)
                            {
                                if (ContentManager.Instance.Contains(oItem.EntryID))
                                {
                                    if (HostAddIn.TrackEvents)
                                        new DocumentEventHandlers(oItem);
                        
                                    if (m_lastItem != oItem.EntryID && ContentManager.Instance.Contains(oItem.EntryID))
                                    { 
                                        // If the item was released between the Contains check and
                                        // this lookup, the indexer gives null and the branch is
                                        // skipped.
                                        IContentItem contentItem = ContentManager.Instance[oItem.EntryID];
                                        //because of timing in event firing this item might have been release already
                                        if(contentItem != null)
                                        {
                                            if(contentItem.Contains(StorageTypes.OutlookDocument))
                                            {
                                                IPSTDocument docLoad = contentItem[StorageTypes.OutlookDocument] as IPSTDocument;
                                                // A new load starts only when the document ID
                                                // differs from the previous load; the same ID just
                                                // refreshes m_lastItem.
                                                if (m_prevDocLoad == null || m_prevDocLoad.ID != docLoad.ID)
                                                {
                                                    //Cancel any outstanding loads that haven't finished
                                                    if (m_prevDocLoad != null && !m_prevDocLoad.IsLoaded && m_prevDocLoad.IsLoading)
                                                    {
                                                        // Only a load still in progress is cancelled; a
                                                        // finished load or one not yet started is just
                                                        // replaced below.
                                                        m_prevDocLoad.CancelLoad();
                                                        m_prevDocLoad = null;
                                                    }
                                                    //chains into DocumentOpen if item already open
                                                    //dispatches in background - gives us chance to view
                                                    //permissions UI before COM returns
                                                    m_prevDocLoad = docLoad;
                                                    m_prevDocLoad.Load();
                                                }
                                                // m_lastItem changes only for items with
                                                // OutlookDocument storage, so other items are
                                                // processed again each time they are selected.
                                                m_lastItem = oItem.EntryID;
                                            }
                                        }
                                    } 
                                }
                                else
                                {
                                    LoggingManager.Instance.Info("Explorer '{0}' SelectionChange - item is not in ContentManager - '{1}'",m_explorer.Caption, oItem.Subject);
                                }
                            }
                            else
                            {
                                LoggingManager.Instance.Info("Explorer '{0}' SelectionChange - item is same as last - '{1}'", m_explorer.Caption, oItem.Subject);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors are logged and not rethrown, so the closing debug line still runs and
                    // the lock is released.
                    LoggingManager.Instance.Error(ex, "Explorer '{0}': An error occurred in the processing the SelectionChange in Outlook.", m_explorer.Caption);
                }

                LocalLogger.Instance.Debug("Explorer '{0}' SelectionChange ends = '{1}'", m_explorer.Caption, info);
            }

        }
        /// <summary>
        /// Raises AlertNotification only if someone is subscribed; otherwise the alert is dropped
        /// silently. The callers in this class pass a null tile title or the quoted folder name.
        /// </summary>
        private void ShowAlert(string paneTitle, string tileTitle, string body = null)
        {
            if (AlertNotification != null)
            {
                AlertEventArgs alertEventArgs = new AlertEventArgs
                {
                    PaneTitle = paneTitle,
                    TileTitle = tileTitle,
                    Body = body
                };

                AlertNotification(sender: this, e: alertEventArgs);
            }
        }

        //takes care of cut/copy/paste between Galsarel locations
        bool IsInContentManager(IEnumerable selection)
        {
            // Combined with OR across the whole selection without stopping early; only MailItem
            // and DocumentItem are checked. Example: an unknown mail item plus a known document
            // gives true, and an empty selection gives false.
            bool isInContentManager = false;
            foreach (object outlookObj in selection)
            {
                if (outlookObj is MailItem)
                {
                    MailItem mailItem = outlookObj as MailItem;
                    isInContentManager |= ContentManager.Instance.Contains(mailItem.EntryID);
                }
                else if (outlookObj is DocumentItem)
                {
                    DocumentItem docItem = outlookObj as DocumentItem;
                    isInContentManager |= ContentManager.Instance.Contains(docItem.EntryID);
                }
            }
            // True means at least one pasted item already belongs to a Galsarel location, and
            // BeforeItemPaste then refuses the paste.
            return isInContentManager;
        }
    }
}

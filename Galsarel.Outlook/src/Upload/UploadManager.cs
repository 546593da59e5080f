using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;
using Galsarel.Notifications;
using Galsarel.Notifications.Interface;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Utilities;
using Galsarel.Metadata;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;

namespace Galsarel.Outlook.Upload
{
    public class UploadManager
    {
        /// <summary>
        /// Created by the static initializer, so the private constructor and its messenger
        /// registration run once, before Instance first returns.
        /// </summary>
        private static UploadManager _singleton = new UploadManager();
        private PendingUploads _pendingUploads;

        // Alert notification to be used externally
        public EventHandler<AlertEventArgs> AlertNotification;

        public static UploadManager Instance
        {
            get { return _singleton; }
        }

        private UploadManager()
        {
            _pendingUploads = new PendingUploads();
            m_UploadLock = new object();
            // Falls back to 50 when the local setting is absent, as in SendPlusFileManager.
            MaxUploadCount = Galsarel.General.Configuration.LocalSettings.Value<int>("MaxUploads", 50);
            // Subscribes MessageReceived to the five messages it handles;
            // PreparingLocationForUploadCompleted is the one that ends the tile wait in
            // KeepTileAliveUntilCanUpload.
            ViewMessenger.Register(MessageReceived, null, ViewMessage.UploadFolder, ViewMessage.DragDropPstFolderAttempt,
                ViewMessage.FoldersNeedToBeMovedBackToGalsarel, ViewMessage.UploadFailedDueToPermissions, ViewMessage.PreparingLocationForUploadCompleted);
        }

        public PendingUploads PendingUploads
        {
            get { return _pendingUploads; }
        }

        /// <summary>
        /// Upper bound on items per upload request; UploadFiles and CopyFilesToLocation use 1
        /// instead when the UseSharePointMetadataEditor setting is on.
        /// </summary>
        public int MaxUploadCount { get; private set; }

        // Make copy mode configurable (default = Update)
        public UploadModeType UploadMode = UploadModeType.Update;

        /// <summary>
        /// Created for each unprepared-location tile in ShowUnpreparedLocationNotification. The
        /// polling loop cancels it when the prepare completes, and the tile code cancels and clears
        /// it once the pane returns.
        /// </summary>
        private CancellationTokenSource _locationPrepareTokenSource;
        /// <summary>
        /// Serialises the UploadHelper.AddUpload calls made from BeginUploadSequence, which can run
        /// on different threads.
        /// </summary>
        private object m_UploadLock;
        /// <summary>
        /// A caller sets this false just before it starts a prepare, MessageReceived sets it true
        /// on PreparingLocationForUploadCompleted, and KeepTileAliveUntilCanUpload polls it every
        /// 500 ms.
        /// </summary>
        private bool _isCurrentPrepareComplete;

        /// <summary>
        /// Routes a drop onto an Outlook folder as email items in the current UploadMode. Special
        /// folders are redirected to the streams root virtual folder, and roots, subsites and
        /// placeholder folders open the location prompt. Plain folders upload straight to the
        /// destination. A null destination does nothing.
        /// </summary>
        public void UploadSelector(IEnumerable uploadItems, IContentItem destination, bool isExternalSource = false)
        {
            if (destination == null)
            {
                return;
            }
            
            else
            {
                var destinationFolder = destination[StorageTypes.Outlook] as IPSTFolder;
                var destinationOutlookFolder = destinationFolder.StoreItem;
                // Null when the destination has no sync-engine storage, which makes the subsite
                // test below false.
                var destinationSeItem = destination.Contains(StorageTypes.SyncEngine) ? destination[StorageTypes.SyncEngine] as ISyncEngineItem : null;

                // The enumerable can only be counted by walking it; the count is used only for the
                // gesture log.
                int selectedCount = 0;
                foreach (object selectedItem in uploadItems)
                {
                    selectedCount++;
                }

                UploadModeType uploadMode = UploadManager.Instance.UploadMode;

                if (destination.IsSpecialFolder)
                {
                    // Only folders inside the special hierarchy, or special folders that are not a
                    // specific stream folder, are redirected; for any other special folder this
                    // branch starts nothing.
                    if (PSTManager.Instance.IsInSpecialFolderHierarchy(destinationOutlookFolder)
                        || (PSTManager.Instance.IsSpecialFolder(destinationOutlookFolder) && !PSTManager.Instance.IsSpecificStreamFolder(destinationOutlookFolder)))
                    {
                        IContentItem streamsRootFolder = null;
                        // Looks for the content item whose sync-engine StoreItemID equals the
                        // StreamsRootVirtualFolder value; the first match wins.
                        foreach (IContentItem item in ContentManager.Instance.Items.Where(it => it.IsSpecialFolder && it.Contains(StorageTypes.SyncEngine)))
                        {
                            if ((int)item[StorageTypes.SyncEngine].StoreItemID == (int)VirtualFolderType.StreamsRootVirtualFolder)
                            {
                                streamsRootFolder = item;
                                break;
                            }
                        }

                        if (streamsRootFolder != null)
                        {
                            LogDragAndDropGesture(true, uploadMode, selectedCount, isExternalSource);

                            // showStreams is true only when PSTManager reports the drop target as
                            // the streams folder or the root folder; other folders in the
                            // hierarchy still target the streams root, but with showStreams false.
                            bool showStreams = false;
                            if (PSTManager.Instance.IsStreamsFolder(destinationOutlookFolder)
                                || PSTManager.Instance.IsGalsarelRootFolder(destinationOutlookFolder))
                            {
                                showStreams = true;
                            }

                            UploadManager.Instance.UploadFiles(uploadItems, streamsRootFolder, UploadItemType.Email, uploadMode, true, showStreams);
                        }
                        else
                        {

                            // No streams root is loaded, so the drop is refused with an alert that
                            // names the destination.
                            ShowAlert(Strings.Invalid_Location, string.Format(Strings.Upload_Not_Supported, destination.Name));
                        }
                    }
                }

                else if (destination.IsRoot || ((destinationSeItem != null ) && destinationSeItem.IsSubSite))
                {
                    LogDragAndDropGesture(true, uploadMode, selectedCount, isExternalSource);

                    UploadManager.Instance.UploadFiles(uploadItems, destination, UploadItemType.Email, uploadMode, true);
                }
                else if (destinationFolder.IsPlaceholderFolder && ContentManager.Instance.Contains(destinationFolder.StoreParentID))
                {
                    // A placeholder is replaced by its store parent, but only when ContentManager
                    // holds that parent; otherwise the drop falls through to the last branch.
                    IContentItem root = ContentManager.Instance[destinationFolder.StoreParentID];

                    LogDragAndDropGesture(true, uploadMode, selectedCount, isExternalSource);
                    UploadManager.Instance.UploadFiles(uploadItems, root, UploadItemType.Email, uploadMode, true);
                }
                else
                {
                    // Logged as a non-virtual destination and uploaded without a location prompt,
                    // unless UploadFiles finds that the folder is a placeholder.
                    LogDragAndDropGesture(false, uploadMode, selectedCount, isExternalSource);

                    UploadManager.Instance.UploadFiles(uploadItems, destination, UploadItemType.Email, uploadMode);
                }

                // Releases the Outlook folder wrapper taken at the start, on every path past the
                // null check.
                destinationFolder.Release();
            }
        }

        /// <summary>
        /// Entry point for all item uploads. Returns false when a site is pending removal or when
        /// the chosen path reports a cancel, and true otherwise, including when items is null and
        /// nothing happens. Example: 51 items with MaxUploadCount 50, or 2 items with the metadata
        /// editor setting on, show the limit error and return false.
        /// </summary>
        public bool UploadFiles(IEnumerable items, IContentItem destination, UploadItemType itemType, UploadModeType mode, bool locationPrompt = false, bool showStreams = true)
        {
            bool cancel = false;

            // While any site removal is pending, the whole feature is blocked with a modal tile
            // before the items are even counted.
            if (ContentManager.Instance.PendingRemovedSites.Count > 0)
            {
                INotificationTile tile = Dialogs.FeatureUnavailableDialog();
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Modal, tile);
                return false;
            }
            else
            {

                if (items != null)
                {
                    int itemCount = 0;
                    foreach (var v in items)
                    {
                        itemCount++;
                    }
                    bool useSharePointMetadataEditor = Galsarel.General.Configuration.LocalSettings.Value<bool>("UseSharePointMetadataEditor", false);
                    int totalUploadItemsAllowed = useSharePointMetadataEditor ? 1 : MaxUploadCount; //If the metadata editor is enabled we can only upload one file at a time.

                    if (itemCount > totalUploadItemsAllowed)
                    {
                        ShowErrorWindow(itemCount, totalUploadItemsAllowed);
                        cancel = true;
                    }
                    else if (destination == null || locationPrompt || (destination.Contains(StorageTypes.Outlook) && (destination[StorageTypes.Outlook] as IPSTFolder).IsPlaceholderFolder))
                    {
                        // A null destination, an explicit prompt request or a placeholder Outlook
                        // folder all go through the checklist and upload window, where the user
                        // picks the target.
                        CopyFilesWithLocationPrompt(items, destination, itemType, mode, showStreams, out cancel);
                    }
                    else
                    {
                        // Direct path: parentItems is null because no attachment checklist is
                        // built here.
                        CopyFilesToLocation(items, null, destination, mode, out cancel);
                    }
                }

                return (cancel) ? false : true;
            }
        }

        /// <summary>
        /// Adapter for upload events. It ignores the boolean result and does not pass showStreams,
        /// so the prompt uses its default of true.
        /// </summary>
        public void CopyFiles_EventHandler(object sender, UploadEventArgs e)
        {
            this.UploadFiles(e.Items, e.Destination, e.ItemType, e.UploadModeType, e.ChooseLocation);
        }

        /// <summary>
        /// Builds the checklist, resolves the root shown in the upload window, and sets cancel from
        /// the value ProcessUploads returns combined with the not-found flag.
        /// </summary>
        private void CopyFilesWithLocationPrompt(IEnumerable items, IContentItem destination, UploadItemType itemType, UploadModeType mode, bool showStreams, out bool cancel)
        {
            bool locationCancel = false;
            bool locationDoesNotExist = false;

            List<object> parentItems = null;
            List<ChecklistItem> checklistItems = this.CreateCheckListItems(items, itemType, out parentItems);

            if (destination == null)
            {
                // With no destination, the root is the accounts folder, and it is shown without
                // itself as a choice (includeRoot false). If that folder is loaded but has no
                // Outlook storage, nothing is shown and nothing is reported.
                Microsoft.Office.Interop.Outlook.Folder accountsFolder = PSTManager.Instance.AccountsFolder;
                if (ContentManager.Instance.Contains(accountsFolder.EntryID))
                {
                    destination = ContentManager.Instance[accountsFolder.EntryID];
                    if (destination != null && destination.Contains(StorageTypes.Outlook))
                    {
                        locationCancel = ProcessUploads(checklistItems, parentItems, destination, itemType, mode, false);
                    }
                }
                else
                {
                    locationDoesNotExist = true;
                }
            }
            else
            {
                // A placeholder cannot serve as the root: TryGet replaces destination with its
                // parent through ref, and a missing parent counts as a missing location.
                if ((destination[StorageTypes.Outlook] as IPSTFolder).IsPlaceholderFolder)
                {
                    if (!ContentManager.Instance.TryGet(destination.ParentID, ref destination))
                    {
                        locationDoesNotExist = true;
                    }
                }

                if (!locationDoesNotExist)
                {
                    locationCancel = ProcessUploads(checklistItems, parentItems, destination, itemType, mode, true, showStreams);
                }
            }

            if (locationDoesNotExist)
            {
                // Falls back to Unknown for the log and the tile when destination is still null
                // (the accounts folder is not loaded) or has no name.
                string locationName = "Unknown";
                if (destination != null && !String.IsNullOrEmpty(destination.Name))
                {
                    locationName = destination.Name;
                }
                LoggingManager.Instance.Error("Cannot find folder in content manager for upload: {0}", locationName);
                ShowInvalidLocationNotification(locationName);
            }

            cancel = locationCancel || locationDoesNotExist;
        }

        /// <summary>
        /// Turns the selection into checklist rows. In attachment mode, only mail items are used:
        /// each mail whose attachments can be read goes into parentItems, and each of its
        /// attachments becomes a row labelled with its display name if AttachmentHelper treats it
        /// as a paper-clip attachment for the mail's HTML body and it has a non-empty name. In the
        /// other mode, every item with a non-empty name becomes a row and parentItems stays empty.
        /// </summary>
        private List<ChecklistItem> CreateCheckListItems(IEnumerable items, UploadItemType itemType, out List<object> parentItems)
        {
            List<ChecklistItem> listItems = new List<ChecklistItem>();
            parentItems = new List<object>();

            // Add all the attachments for the selected mail items to the checklist
            if (itemType == UploadItemType.Attachment)
            {
                foreach (var item in items)
                {
                    if (item is MailItem)
                    {
                        MailItem mailItem = item as MailItem;
                        IEnumerable<Attachment> attachments = null;
                        if (OutlookItemUtility.GetAttachments(item, out attachments))
                        {
                            parentItems.Add(item);

                            foreach (Attachment att in attachments)
                            {
                                string name = string.Empty;
                                if (AttachmentHelper.IsPaperClipAttachment(att, mailItem.HTMLBody) && OutlookItemUtility.GetName(att, out name) && name != String.Empty)
                                {
                                    listItems.Add(new ChecklistItem(att.DisplayName, att, true));
                                    LoggingManager.Instance.Debug(">>>>>>>>>Add Attachment Item: {0}", att.FileName);
                                }
                            }
                        }
                    }
                }
            }

            // Add all the selected items to checklist
            else
            {
                foreach (var item in items)
                {
                    var name = string.Empty;
                    if (OutlookItemUtility.GetName(item, out name) && name != String.Empty)
                    {
                        listItems.Add(new ChecklistItem(name, item, true));
                    }
                }
            }

            return listItems;
        }

        /// <summary>
        /// Queues the items with UploadHelper, logs a copy or mirror gesture by mode, then shows
        /// the toast window. Because the toast is a dialog invoked synchronously on the dispatcher,
        /// this blocks until the user closes it.
        /// </summary>
        private void BeginUploadSequence(IEnumerable items, List<object> parentItems, IContentItem destination, UploadModeType mode, ref bool cancel)
        {
            int itemCount = 0;
            // Counted before AddUpload, so the gesture and the toast report the number of items
            // passed in.
            foreach (var checkedItems in items)
            {
                itemCount++;
            }

            UploadHelper uploadHelper = new UploadHelper();

            // AddUpload can set cancel through ref, and the caller reads it after this method
            // returns.
            lock (m_UploadLock)
            {
                uploadHelper.AddUpload(items, parentItems, destination, mode, false, ref cancel);
            }

            if (mode == UploadModeType.Copy || mode == UploadModeType.CopyPersonal)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragDropCopyToLocation, itemCount));
            }
            else if (mode == UploadModeType.Update)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragDropMirrorToLocation, itemCount));
            }

            ShowToastWindow(itemCount, destination);
        }

        /// <summary>
        /// Uploads to a destination that is already chosen and must not be null. The limit is
        /// checked again because the items may come from the upload window. A location that can
        /// take uploads now starts at once, and one that can take them only after preparation
        /// triggers a prepare and a waiting tile. Any other case, including a destination without
        /// sync-engine storage, shows the unsupported-location tile. cancel ends true unless
        /// BeginUploadSequence ran and left it false.
        /// </summary>
        private void CopyFilesToLocation(IEnumerable items, List<object> parentItems, IContentItem destination, UploadModeType mode, out bool cancel)
        {
            bool isItemSelectionCanceled = false;
            bool unpreparedLocation = false;

            int itemCount = 0;
            foreach (var checkedItems in items)
            {
                itemCount++;
            }
            bool useSharePointMetadataEditor = Galsarel.General.Configuration.LocalSettings.Value<bool>("UseSharePointMetadataEditor", false);
            int totalUploadItemsAllowed = useSharePointMetadataEditor ? 1 : MaxUploadCount; //If the metadata editor is enabled we can only upload one file at a time.

            if (itemCount > totalUploadItemsAllowed)
            {
                ShowErrorWindow(itemCount, totalUploadItemsAllowed);
                isItemSelectionCanceled = true;
            }
            else if (destination.Contains(StorageTypes.SyncEngine))
            {
                // Cast to the concrete SyncEngineItem; CanUploadTo and EverCanUploadTo decide
                // between the three outcomes below.
                var syncItem = destination[StorageTypes.SyncEngine] as SyncEngineItem;

                if (syncItem.CanUploadTo)
                {
                    BeginUploadSequence(items, parentItems, destination, mode, ref isItemSelectionCanceled);
                }
                else
                {
                    // Records that preparation could help, so the cancel branch below asks for a
                    // prepare instead of reporting an invalid location.
                    if (syncItem.EverCanUploadTo)
                    {
                        unpreparedLocation = true;
                    }
                    isItemSelectionCanceled = true;
                }
            }
            else
            {
                isItemSelectionCanceled = true;
            }

            if (isItemSelectionCanceled)
            {
                if (unpreparedLocation)
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AskToPreapreUploadLocation, -1));

                    var syncItem = destination[StorageTypes.SyncEngine] as SyncEngineItem;
                    // Cleared before StartPrepareLocationForUpload, so the tile waits for the
                    // completion message of this prepare.
                    _isCurrentPrepareComplete = false;
                    HermesManager.Instance.StartPrepareLocationForUpload(syncItem.StoreItem.Field, false);

                    // The helper returns false when the prepare finished and closed the tile,
                    // which makes upload true; a tile dismissed by the user gives false.
                    bool upload = !ShowUnpreparedLocationNotification(destination.Name, syncItem);
                    if (upload)
                    {
                        isItemSelectionCanceled = false;

                        // If preparation took a while, the SyncEngineItem may be left with a StoreItemReference.
                        // Release it and try again.
                        syncItem.ClearStoreItemReference();

                        // Checked again because the prepare can end with the location still not
                        // accepting uploads; the request is then cancelled without a further tile.
                        if (syncItem.CanUploadTo)
                        {
                            BeginUploadSequence(items, parentItems, destination, mode, ref isItemSelectionCanceled);
                        }
                        else
                        {
                            isItemSelectionCanceled = true;
                        }
                    }
                    else
                    {
                        isItemSelectionCanceled = true;
                    }

                    // Releases the sync-engine item on both outcomes of the prepare path.
                    syncItem.Release(); //Release SyncEngine
                }
                else
                {
                    // The location is unsupported or can never be prepared, so only an
                    // informational tile is shown, using Unknown when there is no name.
                    string locationName = "Unknown";
                    if (destination != null && !String.IsNullOrEmpty(destination.Name))
                    {
                        locationName = destination.Name;
                    }
                    ShowInvalidLocationNotification(locationName);
                }
            }

            cancel = isItemSelectionCanceled;
        }

        /// <summary>
        /// Shows the UploadWindow modally with the checklist rooted at root. If the user confirms
        /// with both a location and a selection, the selected items go to CopyFilesToLocation.
        /// Returns false for a null root or a dismissed window, and true when CopyFilesToLocation
        /// did not cancel; an empty checklist also returns true, because no window is shown.
        /// </summary>
        private bool ProcessUploads(List<ChecklistItem> items, List<object> parentItems, IContentItem root, UploadItemType itemType, UploadModeType mode, bool includeRoot = false, bool showStreams = true)
        {
            bool? result = null;
            IContentItem destinationSelection = null;
            IList itemsForUpload = null;
            if (root == null)
            {
                return false;
            }

            bool isCancel = false;
            bool isItemSelectionCanceled = false;

            if (items.Count > 0)
            {
                // Invoke blocks this thread until the dialog closes, and the lambda copies the
                // result, location and selection into locals for the checks below.
                Interfaces.HostAddIn.Dispatcher.Invoke(() =>
                        {
                            var win = new Outlook.UI.Upload.UploadWindow(items, root, itemType, includeRoot, showStreams);
                            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            result = win.ShowDialog();
                            destinationSelection = win.SelectedLocation;
                            itemsForUpload = win.SelectedItems;
                        });

                // ShowDialog gives null or false when the window closes without confirming, and
                // either counts as a cancel.
                if (result.HasValue && result.Value && (destinationSelection != null) && (itemsForUpload != null))
                {
                    CopyFilesToLocation(itemsForUpload, parentItems, destinationSelection, mode, out isItemSelectionCanceled);
                }
                else
                {
                    isCancel = true;
                }
            }

            GC.Collect();

            return !isCancel && !isItemSelectionCanceled;
        }

        /// <summary>
        /// Maps a drop to a single gesture. An external source takes precedence over everything
        /// else; otherwise the destination kind and the mode pick a copy or mirror gesture. Modes
        /// other than Copy, CopyPersonal and Update log nothing.
        /// </summary>
        private void LogDragAndDropGesture(bool isDestinationVirtual, UploadModeType uploadMode, int itemCount, bool isExternalSource = false)
        {
            if (isExternalSource)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragFromExternalSource, itemCount));
            }
            else if (isDestinationVirtual)
            {
                switch (uploadMode)
                {
                    case UploadModeType.Copy:
                    case UploadModeType.CopyPersonal:
                        {
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragEmailToCopyFolder, itemCount));
                            break;
                        }
                    case UploadModeType.Update:
                        {
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragEmailToMirrorFolder, itemCount));
                            break;
                        }
                }
            }
            else
            {
                switch (uploadMode)
                {
                    case UploadModeType.Copy:
                    case UploadModeType.CopyPersonal:
                        {
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragEmailToCopyLocation, itemCount));
                            break;
                        }
                    case UploadModeType.Update:
                        {
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DragEmailToMirrorLocation, itemCount));
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Creates a remote folder by uploading an empty temporary directory that carries the
        /// user's chosen name. Returns false if no name is given; otherwise it returns true as soon
        /// as the upload is started, before it finishes.
        /// </summary>
        private bool BeginUploadFolderSequence(IContentItem destination, SyncEngineItem syncItem)
        {
            // Spaces in paths (percent-20 in urls) cause an incorrect upload target to be selected.
            try
            {
                int folderMetaId;
                // Rewrites the stored remote URL with literal spaces, so Shared%20Documents
                // becomes Shared Documents. Any exception in this block is caught and ignored, and
                // the folder flow continues.
                string remoteUrlPath = Direct.Hermes.HermesDirect.Instance.GetRemoteUrlForItem((int)syncItem.StoreItemID, out folderMetaId);
                if (remoteUrlPath.Contains("%20"))
                {
                    string newRemotePath = remoteUrlPath.Replace("%20", " ");
                    Direct.Hermes.HermesDirect.Instance.UpdateRemoteUrlForItem(folderMetaId, newRemotePath);
                }
            }
            catch (System.Exception)
            {
            }

            // Outlook folder of the destination; its ID becomes the parent of the new PST folder.
            var folder = destination[StorageTypes.Outlook] as IPSTFolder;

            string folderName = string.Empty;
            // folderName stays empty when the dialog is cancelled, which ends the sequence with
            // nothing created.
            PromptForFolderName(ref folderName);
            if (string.IsNullOrEmpty(folderName))
            {
                return false;
            }

            // Each call gets its own GUID-named temp location; the subdirectory with the user's
            // name inside it is the path that gets uploaded.
            string basePath = UploadHelper.CreateTempLocation(Guid.NewGuid().ToString());
            var tempStoragePath = Path.Combine(basePath, folderName);

            if (!Directory.Exists(tempStoragePath))
            {
                Directory.CreateDirectory(tempStoragePath);
            }

            // The batch ID is a second, separate GUID, and Destination holds the destination's
            // display name rather than its ID.
            var uploadItem = new UploadItem()
            {
                BatchID = Guid.NewGuid(),
                Destination = destination.Name,
                FilePath = tempStoragePath
            };

            // Describes the new folder to the content model: a content item under destination,
            // holding a PST folder under the Outlook folder.
            var contentItem = new ContentItem()
            {
                ParentID = destination.ID,
                Name = folderName
            };

            var pstFolder = new PSTFolder()
            {
                Name = folderName,
                ParentID = folder.ID,
                StoreParentID = folder.ID,
            };

            contentItem.Add(pstFolder);

            uploadItem.Document = contentItem;

            var list = new UploadItems();
            list.Add(uploadItem);

            // Registered as pending before the sync engine is asked to add it.
            UploadManager.Instance.PendingUploads.Add(list);

            // Items are added without editing metadata. The continuation deletes the whole temp
            // location, including the GUID directory, and broadcasts UploadedFolder to the
            // activity and grid views and waits for them. It then removes the destination from
            // ContentManager if its Outlook folder is a one-time discovery node.
            syncItem.AddItemsWithResult(list, MetadataEditor.DontEditMetadata).ContinueWith(tsk =>
            {
                var addResults = tsk.Result;

                // remove temp files
                Directory.Delete(basePath, true);

                ViewMessenger.BroadcastAndWait(ViewMessage.UploadedFolder, destination, ViewTarget.SharePointActivitiesView, ViewTarget.GridView);
                if (destination.Contains(StorageTypes.Outlook) && (destination[StorageTypes.Outlook] as PSTFolder).IsOneTimeDiscoveryNode)
                {
                    ContentManager.Instance.Remove(destination.ID);
                }
            });

            return true;
        }

        // Called from the Upload Activity and from SPFolderRibbon
        public bool UploadFolder(IContentItem destination)
        {
            // Cast to sync engine item, if possible
            if (destination == null)
            {
                return false;
            }

            // With no sync-engine storage this logs an error and returns false, and an uploadable
            // location goes straight to the folder sequence. A location that can be prepared
            // starts a prepare, waits on the tile, and creates the folder only if the location
            // then accepts uploads; every other case returns false.
            var syncItem = destination[StorageTypes.SyncEngine] as SyncEngineItem;

            if (syncItem == null)
            {
                LoggingManager.Instance.Error("Unable to add folder to {0}.", destination.Name);
                return false;
            }

            if (syncItem.CanUploadTo)
            {
                return BeginUploadFolderSequence(destination, syncItem);
            }
            // Same prepare steps as CopyFilesToLocation: clear the completion flag, start the
            // prepare, then block on the tile.
            if (syncItem.EverCanUploadTo)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AskToPreapreUploadLocation, -1));
                var seItem = destination[StorageTypes.SyncEngine] as ISyncEngineItem;
                _isCurrentPrepareComplete = false;
                HermesManager.Instance.StartPrepareLocationForUpload(seItem.StoreItem.Field, false);
                syncItem.Release(); //Release SyncEngineItem

                // false means the prepare completed and closed the tile; CanUploadTo is still
                // checked before the folder is created.
                bool unprepared = ShowUnpreparedLocationNotification(destination.Name, syncItem);
                if (!unprepared)
                {
                    if (syncItem.CanUploadTo)
                    {
                        return BeginUploadFolderSequence(destination, syncItem);
                    }
                }
            }

            return false;
        }

        // Only do prepare (e.g. for ribbon need for create new folder)
        public bool ForcePrepareForUpload(IContentItem destination)
        {
            // Cast to sync engine item, if possible
            if (destination == null)
            {
                return false;
            }

            // Same checks as UploadFolder, but no folder is created. Returns true when the
            // location already accepts uploads or accepts them after a completed prepare. Returns
            // false for a null destination, missing sync-engine storage, a location that can never
            // take uploads, or a dismissed tile.
            SyncEngineItem syncItem = destination[StorageTypes.SyncEngine] as SyncEngineItem;

            if (syncItem == null)
            {
                LoggingManager.Instance.Error("Unable to prepare for upload {0}.", destination.Name);
                return false;
            }

            if (syncItem.CanUploadTo)
            {
                return true;
            }

            if (syncItem.EverCanUploadTo)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AskToPreapreUploadLocation, -1));
                var seItem = destination[StorageTypes.SyncEngine] as ISyncEngineItem;
                _isCurrentPrepareComplete = false;
                HermesManager.Instance.StartPrepareLocationForUpload(seItem.StoreItem.Field, false);
                syncItem.Release(); //Release SyncEngineItem

                bool unprepared = ShowUnpreparedLocationNotification(destination.Name, syncItem);
                if (!unprepared)
                {
                    return syncItem.CanUploadTo;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the folder name from the user.
        /// </summary>
        private void PromptForFolderName(ref string folderName)
        {
            // The view model's AddFolder and Cancel events call the window's OK and Cancel
            // handlers, so the dialog result shows which one fired.
            var vm = new NewFolderWindowVM();
            var win = new Outlook.UI.NamePromptWindow()
            {
                DataContext = vm
            };

            vm.AddFolder += new EventHandler(win.OnOK);
            vm.Cancel += new EventHandler(win.OnCancel);
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var result = win.ShowDialog();
            // Any result other than true, including null, leaves folderName as it was passed in.
            if (result.HasValue ? !result.GetValueOrDefault() : true)
            {
                return;
            }
            folderName = vm.Name;
        }

        /// <summary>
        /// For UploadFolder messages, Data carries the target content item, and the gesture is
        /// logged only when UploadFolder returns true. The three error messages use the alert
        /// variant without try-again-later, and the prepare-completed message sets the flag that
        /// the tile loop polls.
        /// </summary>
        public void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.UploadFolder:
                    if ((e.Data is IContentItem) && UploadFolder(e.Data as IContentItem))
                    {
                        LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AttemptToCreateNewFolder, -1));
                    }
                    break;
                case ViewMessage.DragDropPstFolderAttempt:
                    ShowAlertWithoutTryAgainLater(Strings.Invalid_Action, AppStrings.Format("Error_MovingFoldersNotSupported"));
                    break;
                case ViewMessage.FoldersNeedToBeMovedBackToGalsarel:
                    ShowAlertWithoutTryAgainLater(Strings.Invalid_Action, Strings.Error_FoldersNeedToBeMovedBack);
                    break;
                case ViewMessage.UploadFailedDueToPermissions:
                    ShowAlertWithoutTryAgainLater(Strings.Invalid_Action, Strings.Error_UnauthorizedUpload);
                    break;
                case ViewMessage.PreparingLocationForUploadCompleted:
                    _isCurrentPrepareComplete = true;
                    break;
            }
        }

        /// <summary>
        /// Returns true when the tile was not cancelled: the user closed it with Cancel, and the
        /// location counts as still unprepared. The end of the prepare lets the tile's ShowFor run
        /// out, which closes it as cancelled: false, and the callers go on with the upload where the
        /// location now takes items. Everything runs on the UI dispatcher.
        /// The callers reset the completion flag before they start the prepare, so an earlier
        /// prepare cannot end this one early and an end reported before the tile shows still counts.
        /// </summary>
        private bool ShowUnpreparedLocationNotification(string locationName, SyncEngineItem seItem)
        {
            bool success = false;
            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
            {
                INotificationTile tile = Dialogs.UnpreparedUploadLocationDialog(locationName);

                _locationPrepareTokenSource = new CancellationTokenSource();
                // Called without await: the loop sets ShowFor to 0 synchronously before the pane
                // is shown, and its later steps resume on the dispatcher after each delay.
                KeepTileAliveUntilCanUpload(tile, seItem, _locationPrepareTokenSource.Token);

                NotificationManager.Instance.ShowPaneWithTile(PaneType.Toast, tile);

                // After the pane returns, the token is cancelled and the field cleared, which
                // stops the polling loop if the user closed the tile first.
                if (_locationPrepareTokenSource != null)
                {
                    _locationPrepareTokenSource.Cancel();
                    _locationPrepareTokenSource = null;
                }

                success = !tile.IsCancelled;
            });

            return success;
        }

        /// <summary>
        /// Holds ShowFor at 0 while waiting and wakes every 500 ms. Once the prepare reports
        /// completion, it releases seItem and cancels the shared source, so the loop ends at its
        /// next check. A cancel from outside during a delay ends the loop through
        /// TaskCanceledException. Either way, ShowFor becomes 0.5 at the end.
        /// </summary>
        private async Task KeepTileAliveUntilCanUpload(INotificationTile tile, SyncEngineItem seItem, CancellationToken token = default(CancellationToken))
        {
            tile.ShowFor = 0;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(500), token);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
                if (_isCurrentPrepareComplete)
                {
                    seItem.Release();
                    _locationPrepareTokenSource.Cancel();
                }
            }
            tile.ShowFor = 0.5;
        }

        /// <summary>
        /// Like the other tile helpers, this marshals to the dispatcher with Invoke, so it can be
        /// called from any thread and returns only after ShowPaneWithTile returns.
        /// </summary>
        private void ShowInvalidLocationNotification(string locationName)
        {
            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
            {
                INotificationTile tile = Dialogs.UnsupportedUploadLocationDialog(locationName);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Toast, tile);
            });
        }
        /// <summary>
        /// Shows the upload toast as a modal window; any exception from building or showing it,
        /// such as one from a null destination, is caught and ignored.
        /// </summary>
        public void ShowToastWindow(int itemCount, IContentItem destination)
        {
            try
            {
                Interfaces.HostAddIn.Dispatcher.Invoke(() =>
                {
                    var vm = new ToastWindowVM(itemCount, destination.Name);
                    vm.Host.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    vm.Host.ShowDialog();
                });
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Tile for a request over the limit; callers pass 1 as maxCount when the metadata editor
        /// setting is on, and MaxUploadCount otherwise.
        /// </summary>
        public void ShowErrorWindow(int itemCount, int maxCount)
        {
            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
            {
                INotificationTile tile = Dialogs.UploadExceedingMaxItemsDialog(itemCount, maxCount);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Toast, tile);
            });
        }

        /// <summary>
        /// Used by UploadSelector when no streams root is loaded for a special-folder drop.
        /// </summary>
        private void ShowAlert(string title, string body)
        {
            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
            {
                INotificationTile tile = Dialogs.ErrorMessageDialog(title, body);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Toast, tile);
            });
        }

        /// <summary>
        /// Variant used for the three error messages handled in MessageReceived.
        /// </summary>
        private void ShowAlertWithoutTryAgainLater(string title, string body)
        {
            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
            {
                INotificationTile tile = Dialogs.ErrorMessageDialogWithoutTryAgainLater(title, body);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Toast, tile);
            });
        }
    }
}

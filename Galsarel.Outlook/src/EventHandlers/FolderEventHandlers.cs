using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Upload;
using Galsarel.Outlook.Utilities;
using Microsoft.Office.Interop.Outlook;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Interfaces;
using Exception = System.Exception;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// FolderEventHandlers intercepts folder events and handles them approriately.
    /// Class had been used to mirror the Outlook object model and catch item additions,
    /// moving, and removing.
    /// </summary>
    public class FolderEventHandlers : FolderEventHandlerBase
    {
        #region Fields

        private static SemaphoreSlim m_processingLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Recreated for every item added to a content-item folder, so a burst of adds keeps
        /// pushing the upload back until 50 ms pass with no new item.
        /// </summary>
        private System.Timers.Timer m_uploader;

        /// <summary>
        /// Used to track EntryId of items being moved into folders.
        /// </summary>
        private static List<string> m_ItemsBeingAdded = new List<string>();

        /// <summary>
        /// This gets used to determine if we are in the middle of drag and drop operation.
        /// Key properties are 1) items are dragged to a new folder or 2) in an existing folder ...
        /// then are moved as a group to a new (collaborative) folder.
        /// Called is upload on the first, but the second will be called individually so upload will look like ..
        /// 1) "Item --> New Folder"... rest OK
        /// 2) "Item --> Recent" ... our handler will force a "Document --> Recent" (which is wrong).
        /// </summary>
        public static List<string> ItemsBeingAdded { get { return m_ItemsBeingAdded; } }
        /// <summary>
        /// Raw Outlook items collected during one burst; emptied only after the timer has handled
        /// them, whether the upload succeeded or failed.
        /// </summary>
        private List<object> m_uploadItems = new List<object>();

        /// <summary>
        /// Used to supplement the functionality of <see cref="IValidateableList.IsValidMove"/> when dragging
        /// items from the Addin's List UI.
        /// </summary>
        public bool AllowMove { get; set; }

        #endregion Fields

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder">The folder from which to intercept calls.</param>
        public FolderEventHandlers(Folder folder) : base(folder) { }

        /// <summary>
        /// Outlook event handler when a folder is moved.
        /// </summary>
        /// <param name="MoveTo"></param>
        /// <param name="Cancel"></param>
        protected override void Folder_BeforeFolderMove(MAPIFolder MoveTo, ref bool Cancel)
        {
            base.Folder_BeforeFolderMove(MoveTo, ref Cancel);
            // A folder move goes ahead only if the host add-in or this handler allows moves; with
            // neither flag set it is cancelled.
            Cancel = !HostAddIn.AllowMoves && !AllowMove;

            // If we are not potentially supporting a Move which will not be allowed then bail within.
            if (Cancel)
            {
                ViewMessenger.Broadcast(ViewMessage.AddInItemDropFailure, ViewTarget.OutlookExplorer);
            }
        }

        /// <summary>
        /// Handles event when item is added.
        /// </summary>
        /// <param name="Item"></param>
        protected override void Items_ItemAdd(object Item)
        {
            base.Items_ItemAdd(Item);

            bool isBeingMoved = false;
            string entryId = string.Empty;

            // Reading the entry id and checking the list happen under one lock, so another handler
            // cannot remove the id between the two steps.
            lock (ItemsBeingAdded)
            {
                OutlookItemUtility.GetEntryID(Item, out entryId);
                if (!string.IsNullOrEmpty(entryId))
                {
                    isBeingMoved = ItemsBeingAdded.Contains(entryId);
                }
                else
                {
                    isBeingMoved = false;
                }
            }

            // An item that is listed belongs to a group drop already being uploaded, so it is not
            // queued again; its id is removed so a later add of the same item is treated as new.
            if (isBeingMoved) // If this item is part of a group being dropped we want to bail early.
            {
                lock (ItemsBeingAdded) // Remove from the Outlook Item being added.
                {
                    if (!string.IsNullOrEmpty(entryId) && ItemsBeingAdded.Contains(entryId))
                    {
                        ItemsBeingAdded.Remove(entryId);
                    }
                }
            }
            else
            {
                // The check runs before anything is queued, so an item refused by the folder is
                // never uploaded or deleted.
                if (!IsAuthorizedUpload(this.m_folder.EntryID)) // Disallow drag and drop of items to a folder that does not allow all item types.
                {
                    ViewMessenger.Broadcast(ViewMessage.AddInItemDropFailure, ViewTarget.OutlookExplorer);
                    return;
                }

                if (ContentManager.Instance.Contains(m_folder.EntryID)) // If the folder event handler is dealing with a CI
                {
                    // Stopping the old timer before starting a new one restarts the 50 ms delay,
                    // so every item from one drop goes out in a single upload.
                    lock (this.m_uploadItems)
                    {
                        this.m_uploadItems.Add(Item);
                    }
                    if (this.m_uploader != null)
                    {
                        this.StopUploader();
                    }

                    this.SetUploader();
                }
            }
        }

        private void SetUploader()
        {
            // AutoReset is false, so the timer fires once; the elapsed handler then stops and
            // closes it.
            this.m_uploader = new System.Timers.Timer()
            {
                Interval = 50,
                Enabled = true,
                AutoReset = false
            };

            this.m_uploader.Elapsed += this.OnUploaderTimeElapsed;
        }

        private void StopUploader()
        {
            this.m_uploader.Stop();
            this.m_uploader.Elapsed -= this.OnUploaderTimeElapsed;
            this.m_uploader.Close();
        }

        private bool IsAuthorizedUpload(string entryId)
        {
            //Do not allow drag/drop if the folder does not support the item type being uploaded
            //AND if the Collaboration ID of the item is null. Otherwise, ignore any errors.
            IContentItem ci = ContentManager.Instance[entryId];
            // Any step that finds nothing (no content item, no sync-engine storage, no store item)
            // leaves the check null, and the drop is then allowed.
            SyncEngineItem engineItem = (ci != null && ci.StorageItems.Exists(x => x is SyncEngineItem))
                                            ? ci[StorageTypes.File] as SyncEngineItem : null;
            TItem storeItem = (engineItem != null) ? engineItem.StoreItem : null;
            var addItemsCheck = (storeItem != null)
                                    ? HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(storeItem.Field) : null;

            // Refused only when the check applies (first) and gives no second value; in every
            // other case, null included, the drop is allowed.
            if (addItemsCheck != null && addItemsCheck.first && addItemsCheck.second == null)
            {
                return false;
            }

            return true;
        }

        //after counting is done, do the upload
        private void OnUploaderTimeElapsed(object source, ElapsedEventArgs args)
        {
            // Read before the lock is taken, so the upload goes to the content item that matched
            // this folder when the timer fired.
            IContentItem ci = ContentManager.Instance[m_folder.EntryID];
            //Not wonderful but wait if drag and drop features have entered the picture.
            //We will want to suppress a temporary upload, and then resume as desired.
            // Taking and releasing the lock waits for a Release in progress; it is not held
            // across the upload, whose dialogs need the UI thread that Release may block.
            m_processingLock.Wait();
            m_processingLock.Release();

            // Each timer takes the items queued so far, so an item added during the upload
            // stays queued for the next timer.
            List<object> items;
            lock (m_uploadItems)
            {
                items = m_uploadItems.ToList();
                m_uploadItems.Clear();
            }

            string uploadMode = string.Empty;
            try
            {
                // Runs with the upload mode switched, and the finally block switches it back even
                // if the upload throws.
                SetTempUploadMode(ref uploadMode);
                UploadManager.Instance.UploadSelector(items, ci, true);

                //Delete the item and replace it with the one that we uploaded/collaborated.
                items.ForEach(e =>
                {
                    string entryId = string.Empty;
                    // Each uploaded local copy is saved and then deleted so only the library
                    // version is left; if one item fails, it is logged and the rest still go
                    // ahead.
                    if (OutlookItemUtility.GetEntryID(e, out entryId) && !string.IsNullOrEmpty(entryId))
                    {
                        try
                        {
                            dynamic ol_item = HostAddIn.GetMapiSession().GetItemFromID(entryId, System.Type.Missing);
                            ol_item.Save();
                            ol_item.Delete();
                        }
                        catch (System.Exception exception)
                        {
                            LocalLogger.Instance.Error(string.Format("{0} threw an error: {1}", "Items_ItemAdd", exception.Message));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LocalLogger.Instance.Error(string.Format("{0} threw an error: {1}", "OnUploaderTimeElapsed", ex.Message));
            }
            finally
            {
                // Only the timer that fired is closed, not one started by a later add.
                var timer = (System.Timers.Timer)source;
                timer.Elapsed -= this.OnUploaderTimeElapsed;
                timer.Close();
                SetTempUploadMode(ref uploadMode);
            }
        }

        private void SetTempUploadMode(ref string uploadMode)
        {
            // The first call stores the current mode and moves to collaborate mode only if file
            // mode was set; the second call sees a stored value, clears it and sets file mode
            // again.
            if (string.IsNullOrEmpty(uploadMode))  //save initial mode
            {
                if (LocalSettings.Instance["UploadMode"].Value == UploadModeType.FileMode.ToString()) //If user added upload setting then, suppress it.
                {
                    uploadMode = LocalSettings.Instance["UploadMode"].Value;
                    UploadManager.Instance.UploadMode = UploadModeType.CollaborateMode;
                }
            }
            else // restore initial mode
            {
                uploadMode = string.Empty;
                UploadManager.Instance.UploadMode = UploadModeType.FileMode;
            }
        }

        /// <summary>
        /// Outlook event handler when folder is added.
        /// </summary>
        /// <param name="Folder"></param>
        protected override void Folders_FolderAdd(object Folder)
        {
        }

        /// <summary>
        /// Release() cleans up all the hook ups to events.
        /// </summary>
        public override void Release()
        {
            Galsarel.Diagnostics.Client.LoggingManager.Instance.Debug(DebugTags.OutlookEvents, "Folder '{0}' RemoveEventHandlers", this.m_folder.Name);

            // Taking and releasing the lock lets any upload already holding it finish before the
            // timer is torn down.
            m_processingLock.Wait(); //used to wait for any pending FolderAdd's to pass through within Outlook.
            m_processingLock.Release();

            if (m_uploader != null)
            {
                this.StopUploader();
            }

            base.Release();
        }

        #endregion Methods
    }
}

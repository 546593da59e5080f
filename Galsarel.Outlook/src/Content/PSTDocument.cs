using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Utilities;
using Galsarel.General;
using Galsarel.General.Classes;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;
using Client = Galsarel.Diagnostics.Client;
using DocumentItem = Microsoft.Office.Interop.Outlook.DocumentItem;
using Folder = Microsoft.Office.Interop.Outlook.Folder;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;

namespace Galsarel.Outlook.Content
{
        /// <summary>
        /// Wraps one Outlook DocumentItem for a content item. The live COM object is held only
        /// between a StoreItem access and the matching Release calls, and is fetched again by entry
        /// ID when needed.
        /// </summary>
        public class PSTDocument : StorageItemBase, IPSTDocument
        {

        public PSTDocument() : base()
        {
            IsVirtual = false;
        }

        // NOTE: The mutex lock introduce here should go away once the Hermes API is
        // updated to include a cancelable OpenNotification.
        object m_loadingLock = new Object();

        public event EventHandler<IContentItem> ItemLoaded;
        public event EventHandler<IContentItem> ItemLoadRequested;
        public event EventHandler<Exception> ItemLoadFailed;
        public override Galsarel.General.Interfaces.Enums.StorageTypes StorageType
        {
            get
            {
                return Galsarel.General.Interfaces.Enums.StorageTypes.Document;
            }
        }

        DocumentItem m_StoreItem = null;
        object m_itemLock = new object();

        /// <summary>
        /// Every read runs Restore, so reading this after a Release fetches the item again by
        /// StoreItemID and raises the attach count. Read it into a local when several calls are
        /// needed in a row.
        /// </summary>
        public DocumentItem StoreItem
        {
            get
            {
                Restore();
                return m_StoreItem;
            }
            set
            {
                // Setting a non-null item resets the loading flags and the attach count, so a
                // document given a new Outlook item counts as unloaded again.
                lock (m_itemLock)
                {
                    if (value != null)
                    {
                        // When event tracking is on, each assigned item gets a new event-handler
                        // object, including an item assigned again.
                        if (HostAddIn.TrackEvents)
                        {
                            new Galsarel.Outlook.EventHandlers.DocumentEventHandlers(value);
                        }

                        WasLoadingSuccessful = false;
                        IsLoaded = false;
                        m_StoreItem = value; // Set this so we can save live references to the store item.
                        m_attachCount = 1; // By intializing attachcount with one, the item won't go away unless release gets called at least twice.
                        StoreItemID = value.EntryID;
                        // Reading Parent here needs the item to be in a folder already; a detached
                        // item throws before StoreParentID changes.
                        StoreParentID = value.Parent.EntryID;
                        // An empty subject leaves the current Name as it is instead of blanking
                        // it.
                        if (!string.IsNullOrEmpty(value.Subject))
                        {
                            Name = value.Subject;
                        }
                    }
                    else
                    {
                        // Clearing drops both IDs, so Restore cannot bring the item back and
                        // IsReleased becomes false.
                        StoreItemID = null;
                        StoreParentID = null;
                        m_StoreItem = null;
                    }

                    OnPropertyChanged(nameof(StoreItem));
                }
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // The Outlook item is renamed only when it already has a subject that differs,
                // which avoids a COM write when nothing changes.
                if (StoreItem != null && StoreItem.Subject != null && StoreItem.Subject != value)
                {
                    StoreItem.Subject = value;
                }

                // Balances the Restore done by the StoreItem reads above.
                Release();
                base.Name = value;
            }
        }

        public string SourceItemID { get; set; }

        public SourceType SourceItemType { get; set; }

        #region IPSTDocument Members
        public bool IsLoading
        {
            get;
            private set;
        }

        public bool IsLoaded
        {
            get;
            private set;
        }

        public bool WasLoadingSuccessful
        {
            get;
            private set;
        }

        public string AttachmentPath { get; set; }
        public bool IsVirtual { get; set; }

        #endregion

        #region IProperties Members
        public override bool HasMetadata
        {
            get
            {
                return true;
            }
        }

        public override bool CanDownloadFrom
        {
            get
            {
                return true;
            }
        }

        public override bool CanUploadTo
        {
            get
            {
                return true;
            }
        }

        public override bool EverCanUploadTo
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds the folder names from the top down by walking StoreParentID links through the
        /// content manager.
        /// </summary>
        public override List<string> PathList
        {
            get
            {
                List<string> result = new List<string>();
                var currentParent = StoreParentID;
                // Browse up the chain finding all parents, stopping if parent missing, or top of tree reached
                while (ContentManager.Instance.Contains(currentParent))
                {
                    var parentItem = ContentManager.Instance[currentParent];
                    if (parentItem == null)
                    {
                        break;
                    }
                    var pst = parentItem[StorageTypes.Outlook] as PSTFolder;
                    // Stops at a non-Outlook parent, or at a folder whose parent key is its own
                    // key. Without the second check, a root that points to itself would loop
                    // forever.
                    if (pst == null || currentParent == pst.StoreParentID)
                    {
                        break;
                    }

                    // The prefix is removed wherever it appears in the name, not only at the
                    // start.
                    if (!string.IsNullOrEmpty(pst.Prefix))
                    {
                        result.Add(pst.Name.Replace(pst.Prefix, string.Empty));
                    }
                    else
                    {
                        result.Add(pst.Name);
                    }
                    currentParent = pst.StoreParentID;
                }
                // parents are found top-down, so need to reverse the result.
                result.Reverse();

                //assume the the tree begins with the account (i.e. remove the first element)
                if (result.Count > 2)
                {
                    // With more than two names, the first two are dropped. For example, [R, A,
                    // Docs, Q1] becomes [Docs, Q1], while [R, A] stays as it is.
                    result.RemoveAt(0);
                    result.RemoveAt(0);
                }
                return result;
            }
        }
        public override string Path
        {
            get
            {
                // Joins with the platform separator. An empty list gives an empty string.
                return System.IO.Path.Combine(PathList.ToArray());
            }
        }

  
        /// <summary>
        /// Copies the message properties of the given item into MetadataDefaults, passing each one
        /// through SanitizeTag. An empty or null result adds nothing.
        /// </summary>
        public override void GetMetadataDefaults(object item = null)
        {
            // Reference -> http://msdn.microsoft.com/en-us/library/bb644783(v=office.12).aspx
            IDictionary<string, object> values;
            OutlookItemUtility.GetMessageProperties(item, out values);
            if (values == null || values.Count == 0)
            {
                return;
            }
            // Store these defaults
            foreach (var kvp in values)
            {
                // Entries are added, never replaced, so calling this twice leaves duplicates.
                MetadataDefaults.Add(SanitizeTag(new Tag
                {
                    Name = kvp.Key,
                    Data = kvp.Value
                }));
            }
        }

        #endregion

        #region IStorageItem Members
        public override bool IsFolder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True when only the entry-ID token is held and the live object has been dropped, meaning
        /// Restore could fetch it again. Virtual documents never count as released.
        /// </summary>
        public override bool IsReleased
        {
            get
            {
                return  m_StoreItem == null && m_StoreItemID != null &&
                        !string.IsNullOrEmpty((string)m_StoreItemID) && !IsVirtual;
            }
        }

        /// <summary>
        /// Creates the Outlook DocumentItem in the parent folder, or reuses the one that already
        /// exists. It holds m_pstLock so that SetParent cannot change StoreParentID partway
        /// through.
        /// </summary>
        public override bool AddToStore()
        {
            lock (m_pstLock)
            {
                IContentItem parentItem = null;
                // The Outlook parent key is tried first and the content parent ID second. If
                // neither is known, the method throws instead of creating an orphan item.
                if (ContentManager.Instance.Contains(StoreParentID))
                {
                    parentItem = ContentManager.Instance[StoreParentID];
                }
                else if (ContentManager.Instance.Contains(ParentID))
                {
                    //Means there is no outlook folder for parent of the content item.
                    parentItem = ContentManager.Instance[ParentID];
                }
                else
                {
                    throw new IndexOutOfRangeException(string.Format("Document has no parent {0}", Name));
                }

                if (parentItem != null) // If the parent of the document item isn't an Outlook, this should be null.
                {
                    if (!parentItem.Contains(StorageTypes.Outlook))
                    {
                        //This may happen for shortcut folders in outlook.
                        throw new IndexOutOfRangeException(string.Format("Document parent has no Outlook storage {0}", Name));
                    }
                    else
                    {


                        IPSTFolder parent = parentItem[StorageTypes.Outlook] as IPSTFolder;
                        bool isShortCutFolder = false;
                        Folder folder = null;
                        // A folder key that differs from the parent's store ID means the item
                        // lives in another Outlook folder. That folder is opened directly, and the
                        // document is never virtual there.
                        if (parent.StoreItemID != StoreParentID) //This may happen for shortcut folders in outlook.
                        {
                            isShortCutFolder = true;
                            folder = HostAddIn.GetMapiSession().GetFolderFromID(StoreParentID as string) as Folder;
                            IsVirtual = false;
                        }
                        else
                        {
                            IsVirtual = parent.IsVirtual;
                            folder = parent.StoreItem;
                        }


                        if (isShortCutFolder || !parent.IsVirtual) //Don't add actual item to store is parent folder is virtual or it is a shortcut to an outlook folder.
                        {
                            if (folder == null)
                            {
                                throw new IndexOutOfRangeException(string.Format("Parent missing {0}", Name));
                            }

                            // See if this item already exists in the folder and if so return it.
                            if (StoreItem != null)
                            {
                                // Asks the MAPI session whether the entry still exists. If it
                                // does, only the parent is released and no duplicate item is
                                // created.
                                var storedItem = HostAddIn.GetMapiSession().GetItemFromID(StoreItem.EntryID);
                                if (storedItem != null)
                                {
                                    parent.Release();
                                    return true;
                                }
                            }
                           
                            // create the item using its StoreItem property
                            DocumentItem item = folder.Items.Add("IPM.Document") as DocumentItem;
                            item.Subject = this.Name;
                            item.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", false);

                            // The lock on ItemsBeingAdded keeps the folder event handlers from
                            // reading the list while this new entry ID is being added.
                            lock (Galsarel.Outlook.EventHandlers.FolderEventHandlers.ItemsBeingAdded)
                            {
                                // Update items collection which triggers a name update.
                                item.Save(); // Trigger as early a save as possible to close any context we're in now.

                                //Collect the entryids of the items being added to colud outlook profile in a list.
                                //This list should be cleared once the item or items are added to Cloud source,
                                Galsarel.Outlook.EventHandlers.FolderEventHandlers.ItemsBeingAdded.Add(item.EntryID);

                                // Assigning through the setter resets the attach count to 1 and
                                // records both IDs, which SetCustomFields needs.
                                StoreItem = item;
                                SetCustomFields(item);
                                StoreItem.Save();

                                // The final property write and save run on the WPF dispatcher
                                // thread. Invoke blocks here while m_pstLock and the
                                // ItemsBeingAdded lock are still held.
                                Interfaces.HostAddIn.Dispatcher.Invoke(new Action(() => {
                                    StoreItem.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", true);       
                                    StoreItem.Save();                                
                                }));
                            }
                        }
                        // Drops the reference gained above, so the item stays only as an ID until
                        // it is next read.
                        this.Release();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes the Outlook item by the entry ID captured first, because Release and the
        /// StoreItem setter both clear what is held.
        /// </summary>
        public override bool RemoveFromStore()
        {
            // Some code paths call this more than once in conjunction with
            // making a document inactive.  Don't allow the actual store item
            // to reappearing through a restore call.
            lock (m_pstLock)
            {
                string id = StoreItemID as string;
                string parentId = StoreParentID as string;
                Release(false);
                StoreItem = null;
                // The setter has just nulled StoreParentID; it is put back so the document still
                // knows its folder.
                StoreParentID = parentId; // Preserve a StoreParentID just in case
                return PSTManager.Instance.DeleteDocumentByItemID(id);
            }
        }

        /// <summary>
        /// Writes the current metadata to the existing item. It does nothing when the item cannot
        /// be restored.
        /// </summary>
        public override bool ReplaceInStore()
        {
            lock (m_pstLock)
            {
                if (StoreItem != null)
                {
                    SetCustomFields(StoreItem);
                    StoreItem.Save();
                    Release();
                }
            }
            return true;
        }

        #endregion

        #region IPSTDocument Methods
        public Galsarel.Outlook.Interfaces.Status SetAttachment(string filename, bool htmlAttachment = false, bool clearAttachments = true)
        {
            // We shouldn't throw in the UI thread, so we will set the raw
            // result of the attempt into this and return it.
            Outlook.Interfaces.Status result = Status.E_FAIL;

            // Virtual documents only record the path. The S_OK result then skips the file branch
            // below.
            if (IsVirtual)
            {
                AttachmentPath = filename;
                result = Status.S_OK;
            }

            // Notices are recognised by the marker before the pipe. An unknown marker still
            // returns S_OK and attaches nothing.
            if (filename.StartsWith("@"))
            {
                string[] messageData = filename.Split(new char[] { '|' });
                switch (messageData[0])
                {
                    case "@AttachPreviewerNotAvailableMessage":
                        AttachPreviewerNotAvailableMessage(messageData[1]);
                        break;
                    case "@AttachFileNotAvailableMessage":
                        AttachFileNotAvailableMessage(messageData[1]);
                        break;
                    case "@AttachWaitingToDownloadMessage":
                        AttachWaitingToDownloadMessage(messageData[1]);
                        break;
                    case "@AttachFileTooBigMessage":
                        AttachFileTooBigMessage(messageData[1]);
                        break;
                }
                result = Status.S_OK;
            }

            // ASPX files referred to natively are useless since they are full webpages. A simplified, representative version
            // in HTML is much more useful.
            if (result != Status.S_OK && filename.EndsWith(".aspx", StringComparison.InvariantCultureIgnoreCase))
            {
                result = AttachAspxAsSimplifiedHtml(filename);
            }
            else if (result != Status.S_OK)
            {
                try
                {
                    // Make sure the file exists before we attempt to attach it.
                    var fi = new FileInfo(filename);
                    if (fi.Exists)
                    {
                        try
                        {
                            // m_itemLock is the same lock that Release, Restore and MakeVirtual
                            // take, so the item cannot be dropped while attachments change.
                            lock (m_itemLock)
                            {
                                if (StoreItem != null)
                                {
                                    // The default of clearing attachments was added when converting virtual documents.  I don't have the
                                    // test cases available to assess if there are cases in Preview mode where leaving them behind would 
                                    // help or hurt.
                                    if (clearAttachments)
                                    {
                                        var attachments = StoreItem.Attachments.Cast<Attachment>().ToList();
                                        if (attachments.Any())
                                        {
                                            // Removing from the highest index down keeps the
                                            // indexes of the attachments still waiting to be
                                            // removed valid.
                                            attachments.Reverse();
                                            attachments.ForEach(attachment => StoreItem.Attachments.Remove(attachment.Index));
                                            StoreItem.Save();
                                        }
                                    }

                                    // The display name follows the document name, not the file
                                    // name on disk.
                                    StoreItem.Attachments.Add(filename).DisplayName = Name;

                                    // An explicit save happens only when the major version is
                                    // below 16; on newer versions the item is left unsaved here.
                                    if (Convert.ToInt32(EnvironmentInfo.OutlookMajorVersion) < 16)
                                    {
                                        // Possibly needed for someone running Outlook 2010 or earlier
                                        StoreItem.Save();
                                    }

                                    // What gets reported to the shell POV?
                                    if (htmlAttachment)
                                    {
                                        // HTML notices and ASPX summaries report an empty path, so
                                        // callers see no real file behind them.
                                        AttachmentPath = "";
                                    }
                                    else
                                    {
                                        AttachmentPath = filename;
                                    }

                                    WasLoadingSuccessful = true;
                                    result = Galsarel.Outlook.Interfaces.Status.S_OK;
                                }
                            }
                        }
                        catch (COMException ex)
                        {
                            // HRESULT 0x80004005 is read as the file being too large. For a file
                            // that is not itself a notice, the too-big notice is attached and that
                            // HRESULT is returned as the status. Other COM errors leave E_FAIL.
                            if (!htmlAttachment && ex.ErrorCode == unchecked((int)Galsarel.Outlook.Interfaces.Status.ERROR_ATTACHMENT_TOO_LARGE)) // File too big for ExchangeServer to accept
                            {
                                AttachFileTooBigMessage(filename);
                                result = Galsarel.Outlook.Interfaces.Status.ERROR_ATTACHMENT_TOO_LARGE;
                            }
                        }
                        catch (Exception ex)
                        {
                            Client.LoggingManager.Instance.Error(ex, "Attaching file to document failed.");
                        }

                        Release();
                    }
                }
                catch (Exception)
                {
                    // If there is an issue loading the file.
                    // This will happen if the user did not have the right credentials to load the file or the file does not exist.
                    AttachFileNotAvailableMessage(filename);
                    result = Outlook.Interfaces.Status.E_FAIL;
                }

                // A missing file also reaches this point with E_FAIL, so the not-available notice
                // is attached for it.
                if(result == Outlook.Interfaces.Status.E_FAIL && !htmlAttachment)
                {
                    AttachFileNotAvailableMessage(filename);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes every non-empty tag of the content item as a named string property called prefix
        /// + tag name, all in one SetProperties call.
        /// </summary>
        private void SetItemPropertyValuesFromTagCollection(string fieldNamePrefix)
        {
            try
            {
                var item = ContentManager.Instance[ID];
                if (item != null)
                {

                    var tagsToSet = item.GeneralProperties.Tags.TagList
                        .Where(tag => !string.IsNullOrEmpty(tag.Data.ToString())) // To exclude NaN values for Sensitivity and Importance..
                        .ToDictionary<ITag, string, object>(tag => "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + fieldNamePrefix + tag.Name,
                                                            tag => {
                                                                object value = tag.Data;
                                                                if (value is DateTime)
                                                                {
                                                                    // Dates are stored as UTC through the property
                                                                    // accessor.
                                                                    return StoreItem.PropertyAccessor.LocalTimeToUTC((DateTime)value);
                                                                }
                                                                // Lookup text of the form "id;#label;#id;#label"
                                                                // keeps only the labels, each cut at its first
                                                                // comma. For example, "1;#Alpha;#2;#Beta,x" becomes
                                                                // "Alpha,Beta".
                                                                if(value is string && value.ToString().Contains(";#"))
                                                                {
                                                                    string[] separators = new string[] { ";#" };
                                                                    List<string> cleanedList = new List<string>();
                                                                    string[] parts = value.ToString().Split(separators, StringSplitOptions.RemoveEmptyEntries);
                                                                    bool next = false;
                                                                    foreach (string part in parts)
                                                                    {
                                                                        if (next)
                                                                        {
                                                                            string label = part;
                                                                            if (part.Contains(","))
                                                                            {
                                                                                label = part.Substring(0, part.IndexOf(","));
                                                                            }

                                                                            cleanedList.Add(label);
                                                                        }
                                                                        next = !next;
                                                                    }
                                                                    value = string.Join(",", cleanedList);
                                                                }
                                                                return value;
                                                            });
                    StoreItem.PropertyAccessor.SetProperties(tagsToSet.Keys.ToArray(), tagsToSet.Values.ToArray());
                    Release();
                }
            }
            catch (Exception e)
            {
                Client.LoggingManager.Instance.Error($"Cannot add properties, \"{fieldNamePrefix}\" to an Outlook DocumentItem. " + e);
            }
        }

        /// <summary>
        /// Sets one named property from a single tag. It skips the write when the value's text is
        /// empty.
        /// </summary>
        private void SetItemPropertyValueFromTagCollection(string fieldName, string propertyTag)
        {
            try
            {
                var item = ContentManager.Instance[ID];
                if (item != null && item.GeneralProperties.Tags.Contains(propertyTag))
                {
                   
                    var value = item.GeneralProperties.Tags[propertyTag].Data;
                    if(value is DateTime)
                    {
                        value = StoreItem.PropertyAccessor.LocalTimeToUTC((DateTime)value);
                    }
                    if (!string.IsNullOrEmpty(value.ToString()))
                    {
                        StoreItem.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/" + fieldName, value);
                    }
                    Release();
                }
            }
            catch (Exception e)
            {
                Client.LoggingManager.Instance.Error($"Cannot add property, \"{string.Format("{0}", fieldName)}\" to an Outlook DocumentItem. " + e);
            }
         }


        /// <summary>
        /// Copies metadata into the item and picks the message class that decides which application
        /// opens it.
        /// </summary>
        private void SetCustomFields(DocumentItem item)
        {
            if (item != null)
            {
                var ci = ContentManager.Instance[ID];
                if (ci != null)
                {
                    // Set Galsarel metadata values
                    SetItemPropertyValuesFromTagCollection("GalsarelField"); // common to SP, F9, etc.

                    if (ci.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
                    {
                        var filename = Strings.Default_Filename;
                        try
                        {
                            filename = ci.GeneralProperties.Tags[GeneralProperties.TagFileName].Data.ToString();
                            // Assigning Document refreshes the content item's cached filename.
                            ci.Document = filename; // Forces a reload of the filename property to make sure we're not using a stale value.
                        }
                        catch (Exception)
                        {
                            // Failed to get the filename from contentitem, should be minimum common property for both
                            // SP and F9 items.
                            // Known Issue - For F9 items, there are two more additional common properties file-name and description 
                            // that can not be loded while saving a metadata.. So,the filename might not show up for F9 items..
                            filename = Strings.Default_Filename;
                        }

                        //message class specifies which application handles the document
                        item.MessageClass = GetMessageClass(filename);
                    }
                }
            }
            else
            {
                Client.LoggingManager.Instance.Error("Setting custom fields without a document {0}", this.Name);
            }
        }

        /// <summary>
        /// Runs once per Load. Opens of other items are ignored, and it unsubscribes once its own
        /// item opens, so a later open of another item does not reach this document.
        /// </summary>
        void ItemsObserver_OpenNotification(object sender, IItemOpenNotification e)
        {
#pragma warning disable 612
            var openedId = e.getItem().getId();
            if (!ContentManager.Instance.Contains(openedId) || ContentManager.Instance[openedId] != ContentManager.Instance[StoreItemID])
            {
                return;
            }
            HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
            // Clearing m_cancelDownload under the loading lock makes a CancelLoad that arrives
            // afterwards a no-op instead of cancelling a finished open.
            lock (m_loadingLock) // Synchronizing access to resetting the member variable that is the open cancellable object. This is to hold off a cancel during open work.
            {
                IsLoading = false;
                IsLoaded = true;
                m_cancelDownload = null;
            }
            Client.LoggingManager.Instance.Info("Getting '{0}' done.", this.Name);

            var path = e.getItemPath().std_str();


            var valueType = e.getItem().getId();

            // Only integer IDs are handled. Other ID types leave IsLoaded true without raising
            // ItemLoaded.
            switch (valueType)
            {
                case int id:
                    if (!ContentManager.Instance.Contains(id))
                    {
                        WasLoadingSuccessful = false;
                        Client.LoggingManager.Instance.Error("Open called on undefined content item.");
                        return;
                    }

                    var contentItem = ContentManager.Instance[id];
                    if (contentItem != null)
                    {
                        if (!ContentManager.Instance.Contains(contentItem.ParentID))
                        {
                            WasLoadingSuccessful = false;
                            Client.LoggingManager.Instance.Error("Outlook parent of content item missing.");
                        }
                    }

                    WasLoadingSuccessful = true;
                    if (ItemLoaded != null)
                    {
                        ItemLoaded(this, contentItem);
                    }
                    break;
            }
#pragma warning restore 612
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Maps a file name to an IPM.Document message class. For example, "Plan.v2.XLSX" gives the
        /// extension ".xlsx", which goes to the registered class lookup. A name with no dot, or a
        /// failure, gives the txtfile class.
        /// </summary>
        internal static string GetMessageClass(string fileName)
        {
            // Needed for most scenarios now that Outlook recognizes subject filenames as extensions
            string MessageClass = "IPM.Document.txtfile";
            try
            {
                int extIndex = fileName.LastIndexOf('.');
                var extension = string.Empty;
                if (extIndex > -1)
                {
                    extension = fileName.Substring(fileName.LastIndexOf('.')).ToLowerInvariant();
                }                
                var appClass = EnvironmentInfo.GetApplicationClassForExtension(extension);
                if (!string.IsNullOrEmpty(appClass))
                {
                    // registered apps use this prefix and one of the following elements followed by the extension
                    MessageClass = "IPM.Document." + appClass;
                    // e.g. IPM.Document.XL9.xlsx
                    // e.g. IPM.Document.XL10.xlsx
                    // e.g. IPM.Document.XL12.xlsx
                    // e.g. IPM.Document.XL14.xlsx
                    // e.g. IPM.Document.XL15.xlsx
                    // e.g. IPM.Document.XL16.xlsx
                    // e.g. IPM.Document.XL16.docx
                    // e.g. IPM.Document.Word.Document.12
                    // e.g. IPM.Document.Word.Document.14
                    // e.g. IPM.Document.Word.Document.15
                    // e.g. IPM.Document.Word.Document.16
                    // e.g. IPM.Document.Word.Document.16.docx
                    // e.g. IPM.Document.Word.docx
                    // e.g. IPM.Document.Excel.Sheet.8
                    // e.g. IPM.Document.Excel.Sheet.11
                    // e.g. IPM.Document.Excel.Sheet.12
                    // e.g. IPM.Document.Excel.Sheet.14
                    // e.g. IPM.Document.Excel.Sheet.15
                    // e.g. IPM.Document.Excel.Sheet.16
                    // e.g. IPM.Document.Excel.xlsx
                }
                else
                {
                    // all else fails
                    switch (extension)
                    {
                        // With no registered class, only PDF gets a fixed class.
                        case ".pdf":
                            MessageClass = "IPM.Document.AcroExch.Document"; // Command this to use Acrobat
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return MessageClass;
        }
        #endregion

        #region Private Methods
        private ZenvoLin.ICancellable m_cancelDownload = null;

        /// <summary>
        /// True only when a previewer with a handler is registered for the file's lowercase
        /// extension. In every other case a notice is attached instead and the result is false.
        /// </summary>
        public bool CheckPreview()
        {
            Client.LoggingManager.Instance.Info("Getting '{0}' started.", this.Name);

            var item = ContentManager.Instance[ID];
            if (item != null && Galsarel.General.Previewers.PreviewersManager.Instance.PreviewersLoaded && item.GeneralProperties.Tags.Contains(GeneralProperties.TagFileName))
            {
                var fi = new FileInfo(item.GeneralProperties.Tags[GeneralProperties.TagFileName].Data.ToString());
                if (Galsarel.General.Previewers.PreviewersManager.Instance.Extensions.ContainsKey(fi.Extension.ToLower()))
                {
                    if (Galsarel.General.Previewers.PreviewersManager.Instance[fi.Extension.ToLower()].Handler == null)
                    {
                        AttachPreviewerNotAvailableMessage(Name);
                        Client.LoggingManager.Instance.Warn("Requested document {0} has no previewer.", Name);
                        return false;
                    }
                    return true;
                }
                else
                {
                    AttachPreviewerNotAvailableMessage(Name);
                    Client.LoggingManager.Instance.Warn("Requested document {0} has no previewer.", Name);
                    return false;
                }
            }
            else
            {
                // With no content item, no loaded previewers or no filename tag, a waiting notice
                // is shown and false is returned.
                AttachWaitingToDownloadMessage("Unknown File");
            }
            return false;
        }

        private Outlook.Interfaces.Status AttachPreviewerNotAvailableMessage(string filename)
        {
            AttachmentPath = $"@AttachPreviewerNotAvailableMessage|{filename}";
            return AttachMessageToDocumentItem(Strings.Message_NativeView_PreviewerNotAvailable, filename, true);
        }

        private Outlook.Interfaces.Status AttachFileNotAvailableMessage(string filename)
        {
            AttachmentPath = $"@AttachFileNotAvailableMessage|{filename}";
            return AttachMessageToDocumentItem(Strings.Message_NativeView_FileNotAvailable, filename, true);
        }

        private Outlook.Interfaces.Status AttachWaitingToDownloadMessage(string filename)
        {
            AttachmentPath = $"@AttachWaitingToDownloadMessage|{filename}";
            return AttachMessageToDocumentItem(Strings.Message_NativeView_DownloadingFile, filename, true);
            
        }

        private Outlook.Interfaces.Status AttachFileTooBigMessage(string filename)
        {
            AttachmentPath = $"@AttachFileTooBigMessage|{filename}";
            return AttachMessageToDocumentItem(Strings.Message_NativeView_FileTooLarge, filename, true);
        }

        /// <summary>
        /// Reads the whole file. A missing file throws to the caller, because this path sits
        /// outside SetAttachment's try.
        /// </summary>
        private Outlook.Interfaces.Status AttachAspxAsSimplifiedHtml(string filename)
        {
            string results = string.Empty;
            // Read an ASPX file and attach it pretty much as is 
            using (var sr = new StreamReader(filename))
            {
                results = sr.ReadToEnd();
                sr.Close();
            }

            AttachmentPath = $"@AttachFileTooBigMessage|{filename}";

            // Outlook really doesn't like SPWebControl images and will fail to display them nor show as having to fix the image
            // Phase 1: Remove any image - in the parent and child directories, as well as those by web control (_layouts/images)
            results = Regex.Replace(results, "<img(.*?)>", string.Empty);

            // Convert the ASPX to a more HTML friendly document.
            results = results.Replace("<a href=", "<a target=\"_blank\" href=").Trim();

            // Phase 2: keep only the property sheet table
            results = Regex.Match(results, "<table.width=.100%. class=.propertysheet.*[\\n]+.*?</table>", RegexOptions.Singleline).Value;

            return AttachMessageToDocumentItem(results, "", true);
        }

        /// <summary>
        /// Writes the message to a new temp folder, attaches it through SetAttachment, then deletes
        /// the folder.
        /// </summary>
        private Outlook.Interfaces.Status AttachMessageToDocumentItem(string msg, string itemURL = "", bool html = false)
        {
            Outlook.Interfaces.Status result = Status.E_FAIL;

            // Because the document item has to attach files by pathname and we don't want to conflict with user items
            // we generate a unique tempdir into which we drop a txt file containing the message

            // Need to create a stable unique file path per run
            var tmpFileName = Guid.NewGuid().ToString("N");
            var tmpDir = Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), tmpFileName));
            // The file takes the document name with invalid characters removed. The extension is
            // .html or .txt.
            var filepathname = System.IO.Path.Combine(System.IO.Path.GetTempPath(), tmpFileName, StringUtils.RemoveInvalidFileNameCharacters(Name) + (html ? ".html" : ".txt"));

            // Always wrap the message as valid HTML even if we write it to a txt file
            if (html)
            {
                //Set a minimum font display size so that messages with no font size set don't display so small that they can't
                //be read. No more than 25% scale is allowed.
                msg = string.Format(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">" +
                    @"<html xmlns=""http://www.w3.org/1999/xhtml""><head><meta content=""text/html; charset=utf-8"" http-equiv=""Content-Type"" />" +
                    @"<title>{0}</title>" +
                    @"<style type=""text/css"">" +
                    @".auto-style1 {{" +
                    "\tfont-family: Verdana, Geneva, Tahoma, sans-serif;" +
                    @"}}" +
                    @"</style>" +
                    @"</head><body><span class=""auto-style1"">{0}<br /></span></body></html>", msg);
            }

            try
            {
                using (var fs = new StreamWriter(filepathname))
                {
                    fs.Write(msg);
                    fs.Close();
                }

                // This call goes back into SetAttachment with an existing temp file;
                // htmlAttachment true makes it report an empty AttachmentPath.
                result = SetAttachment(filepathname, true, true);
            }
            catch (Exception)
            {
                result = Status.E_FAIL;
            }

            // The temp folder is removed once the attachment has been added. A failure to delete
            // is only logged.
            try
            {
                tmpDir.Delete(true);
            }
            catch (Exception)
            {
                Client.LoggingManager.Instance.Warn($"Unable to cleanup preview item in {tmpDir.FullName}");
            }
            return result;
        }

        #endregion

        #region IStorage Methods

        /// <summary>
        /// Does something only while a download started by Load is pending. It clears all three
        /// load flags before cancelling.
        /// </summary>
        public void CancelLoad()
        {
            lock (m_loadingLock)
            {
                if(m_cancelDownload != null)
                {
                    LocalLogger.Instance.Debug("PSTDocument cancelling download '{0}'", Name);
                    IsLoaded = false;
                    IsLoading = false;
                    WasLoadingSuccessful = false;
                    m_cancelDownload.cancel();
                    m_cancelDownload = null;
                    HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
                }
            }
        }


        /// <summary>
        /// Starts at most one download. It is skipped while the document is loading or already
        /// loaded, and the loading lock serialises it with CancelLoad and the open notification.
        /// </summary>
        public bool Load()
        {
            bool result = false;
            lock (m_loadingLock)
            {
                if (IsLoaded == false && IsLoading == false)
                {
                    try
                    {
                        // The content item is looked up by StoreItemID, not by ID.
                        var contentItem = ContentManager.Instance[StoreItemID];
                        if (contentItem != null)
                        {
                            // Only hosting providers for sharepoint and F9 needing to download the file from the server.
                            if (contentItem.Contains(StorageTypes.Hosting))
                            {
                                // Assume use of document source syncitem structure

                                var contentItemWithHosting = contentItem[StorageTypes.Hosting] as Galsarel.Hermes.Content.SyncEngineItem;
                                var item = contentItemWithHosting.StoreItem.Field;
                                if (item != null)
                                {
                                    var canOpen = HermesManager.Instance.BehaviorConsultant.supportsCanOpen(item);
                                    if (canOpen.first && canOpen.second != null)
                                    {
                                        // Warning! There used to be a mysterious synchronization baked into the open call on the item. It is possible this may now fail!  OpenNotification handles the synchronization on the server side.
                                        try
                                        {
                                            // The handler is subscribed before open is started, so
                                            // a notification that fires at once is not missed.
                                            HermesManager.Instance.ItemsObserver.OpenNotification += ItemsObserver_OpenNotification;
                                            if (CheckPreview())
                                            {
                                                // Shows a waiting notice until the open notification
                                                // arrives.
                                                AttachWaitingToDownloadMessage("Unknown File");
                                                // cancellable is handled on the hermes side for the OpenNotification event - cancel will stop fire of the notification - the cancelled object itself is never used.
                                                m_cancelDownload = canOpen.second.open().getCancellable();
                                                LocalLogger.Instance.Debug("PSTDocument starting download of {0} (is cancellable {1})", contentItem.Name, m_cancelDownload != null);
                                                IsLoading = true;
                                                if (ItemLoadRequested != null)
                                                {
                                                    ItemLoadRequested(this, contentItem);
                                                }
                                                result = true;
                                            }
                                        }
                                        catch (System.AccessViolationException ex)
                                        {
                                            if (ItemLoadFailed != null)
                                            {
                                                ItemLoadFailed(this, ex);
                                            }
                                            Client.LoggingManager.Instance.Error(ex, "Access violation accessing {0}.", Name);                                              
                                        }
                                        finally
                                        {
                                            if (!result)
                                            {
                                                HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Note: This happen a lot for F9..
                                        if (ItemLoadFailed != null)
                                        {
                                            ItemLoadFailed(this, new IndexOutOfRangeException("Requested document is offline."));
                                        }
                                        Client.LoggingManager.Instance.Warn("Requested document {0} is offline.", Name);
                                        // An offline document still returns true after raising
                                        // ItemLoadFailed.
                                        result = true;
                                    }
                                }
                                // Balances the access to the hosting item's StoreItem above.
                                contentItemWithHosting.Release();
                            }
                            else
                            {
                                if (ItemLoadFailed != null)
                                {
                                    ItemLoadFailed(this, new ArgumentException("Cannot load document item without a sync item."));
                                }
                                Client.LoggingManager.Instance.Warn("Cannot load document item without a sync item. {0}", this.Name);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ItemLoadFailed != null)
                        {
                            ItemLoadFailed(this, ex);
                        }
                        Client.LoggingManager.Instance.Error(ex, "Problem accessing {0}.\nError: {1}", this.Name, ex.Message);
                    }
                }
            }
            return result;
        }

        public bool Save()
        {
            return false;
        }

        #endregion

        #region IStorageItem Methods

        /// <summary>
        /// IsVirtual is set first so that the StoreItem reads below never fetch the item again.
        /// </summary>
        public override void MakeVirtual(bool removeFromStore = true)
        {
            lock (m_itemLock)
            {
                IsVirtual = true;
                if (StoreItem != null)
                { 
                    Marshal.ReleaseComObject(StoreItem);
                }
                if (removeFromStore)
                {
                    // Deletes by the ID still held; the setter below then clears both IDs.
                    PSTManager.Instance.DeleteDocumentByItemID((string)StoreItemID);
                }
                Release();
                StoreItem = null;
            }
        }

        /// <summary>
        /// Creates the real Outlook item only when the content parent has a non-virtual Outlook
        /// folder, then syncs the content item.
        /// </summary>
        public override void MakeActual()
        {
            lock (m_itemLock)
            {
                if (ContentManager.Instance.Contains(ParentID))
                {
                    var parent = ContentManager.Instance[ParentID];
                    if (parent != null)
                    {
                        if (parent.Contains(StorageTypes.Outlook))
                        {
                            var parentOutlook = parent[StorageTypes.Outlook] as IPSTFolder;
                            if (!parentOutlook.IsVirtual)
                            {
                                // Don't add in virtual folders.
                                AddToStore();
                                var contentItem = ContentManager.Instance[ID];
                                if(contentItem != null)
                                {
                                    ContentManager.Instance.Sync(contentItem);
                                }
                            }
                        }

                    }
                }
            }
        }

        public override void Show()
        {
        }

        public override void Hide()
        {
        }


        int m_attachCount = 0;
        /// <summary>
        /// Counts down the references taken by the StoreItem setter and Restore. The
        /// non-short-circuit "|" means the count is lowered even when force is set. For example, a
        /// count of 1 after the setter reaches 0 on one Release and the object is dropped.
        /// </summary>
        public override void Release(bool force = false)
        {
            lock (m_itemLock)
            {
                if (m_StoreItem != null && (--m_attachCount) <= 0 | force)
                {
                    m_StoreItem = null;
                    m_attachCount = 0;
                }
                else if(m_StoreItem == null)
                {
                    m_attachCount = 0;
                }
            }
        }

        /// <summary>
        /// Fetches the item again by entry ID only for a released, non-virtual document. The count
        /// is raised even if the fetch fails or returns something that is not a DocumentItem.
        /// </summary>
        public override void Restore()
        {
            lock (m_itemLock)
            {
                // We release the source item and store a token (for now) that can be used to restore the item.
                if (m_StoreItem == null && m_StoreItemID != null && !IsVirtual)
                {
                    ++m_attachCount;
                    try
                    {
                        object mySource = HostAddIn.GetMapiSession().GetItemFromID((string)m_StoreItemID);
                        if (mySource is DocumentItem)
                        {
                            m_StoreItem = (DocumentItem)mySource;
                        }
                        else
                        {
                            Client.LoggingManager.Instance.Error("Failure trying to recover document item {0} - not a DocumentItem", !string.IsNullOrEmpty(Name) ? Name : "N/A");
                        }
                    }
                    catch (Exception ex)
                    {
                        Client.LoggingManager.Instance.Error(ex, "Failure trying to recover document item {0}", !string.IsNullOrEmpty(Name) ? Name : "N/A");
                    }
                }
            }
        }

        /// <summary>
        /// Fills null data for known message fields: dates stay null, text fields become "", and
        /// Importance and Sensitivity become NaN. Any string is then trimmed. The same tag object
        /// is changed and returned.
        /// </summary>
        public Tag SanitizeTag(Tag tag)
        {
            if ((tag.Data == null))
            {
                switch (tag.Name)
                {
                    case "Received":
                    case "Received-UTC":
                    case "Sent":
                    case "Sent-UTC":
                        break;
                    case "From":
                    case "From-Address":
                    case "From-Type":
                    case "Cc-Address":
                    case "To":
                    case "To-Address":
                    case "To-Type":
                    case "Cc":
                    case "Cc-Type":
                    case "Bcc":
                    case "Bcc-Address":
                    case "Bcc-Type":
                    case "Attachment":
                    case "Categories":
                    case "Conversation":
                    case "Signed-By":
                    case "Subject":
                        tag.Data = "";
                        break;
                    case "Importance":
                    case "Sensitivity":
                        tag.Data = Double.NaN;
                        break;
                }
            }
            if (tag.Data is string)
            {
                tag.Data = ((string)tag.Data).Trim();
            }
            return tag;
        }
        #endregion
        object m_pstLock = new object();
        /// <summary>
        /// Takes m_pstLock so that a new parent key never lands partway through AddToStore or
        /// RemoveFromStore.
        /// </summary>
        public override void SetParent(object key)
        {
            lock (m_pstLock)
            {
                StoreParentID = key;
            }
        }

        private void SetHostInitiated()
        {
            StoreItem.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B", true);
            StoreItem.Save();
        }
    }
}

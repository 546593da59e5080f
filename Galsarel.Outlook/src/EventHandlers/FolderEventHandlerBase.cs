/*
 * Tracks one Outlook folder: moves of the folder and its items, items added to it, and subfolders
 * added under it, logging each at debug level through virtual handlers. The constructor reads the
 * folder's Items and Folders collections once, sets Name and Key from the folder's name and entry
 * ID when they are empty, then calls Init. Attach and Detach wire and unwire the folder's own
 * events and the events of the two stored collections, so removal targets the same objects the
 * handlers were added to. The FolderAdd event goes through a private adapter to an object-typed
 * virtual handler.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking a folder, its items and its subfolders
    /// </summary>
    public class FolderEventHandlerBase : OutlookEventHandlersBase
    {
        protected OutlookInterop.Folder m_folder;
        // The collections are held so their events stay wired while the folder is tracked.
        protected OutlookInterop.Items m_items;
        protected OutlookInterop.Folders m_folders;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folder"></param>
        public FolderEventHandlerBase(OutlookInterop.Folder folder)
        {
            m_folder = folder;
            // Items and Folders are read once here; Attach and Detach use these same objects.
            m_items = folder.Items;
            m_folders = folder.Folders;
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Name = folder.Name;
            }

            if (string.IsNullOrEmpty(this.Key))
            {
                // The entry ID identifies the folder as its key.
                this.Key = folder.EntryID;
            }

            // Init comes after the folder, both collections, Name and Key are set.
            Init();
        }

        protected override void Attach()
        {
            m_folder.BeforeFolderMove += Folder_BeforeFolderMove;
            m_folder.BeforeItemMove += Folder_BeforeItemMove;
            m_items.ItemAdd += Items_ItemAdd;
            m_folders.FolderAdd += Folders_FolderAdded;
            base.Attach();
        }

        protected override void Detach()
        {
            m_folder.BeforeFolderMove -= Folder_BeforeFolderMove;
            m_folder.BeforeItemMove -= Folder_BeforeItemMove;
            m_items.ItemAdd -= Items_ItemAdd;
            m_folders.FolderAdd -= Folders_FolderAdded;
            // Each removal mirrors an addition in Attach, so none stays wired to the folder or its
            // collections.
            base.Detach();
        }

        /// <summary>
        /// FolderAdd passes a MAPIFolder; this adapter forwards it to the virtual handler, which
        /// takes an object.
        /// </summary>
        private void Folders_FolderAdded(OutlookInterop.MAPIFolder Folder)
        {
            Folders_FolderAdd(Folder);
        }

        #region Event Handlers
        /// <summary>
        /// Cancel is left unchanged, so the folder move goes ahead.
        /// </summary>
        protected virtual void Folder_BeforeFolderMove(OutlookInterop.MAPIFolder MoveTo, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Folder '{0}' BeforeFolderMove", Name);
        }

        /// <summary>
        /// Cancel is left unchanged, so the item moves to MoveTo.
        /// </summary>
        protected virtual void Folder_BeforeItemMove(object Item, OutlookInterop.MAPIFolder MoveTo, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Folder '{0}' BeforeItemMove '{1}'", Name, GetItemName(Item));
        }

        protected virtual void Items_ItemAdd(object Item)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Folder '{0}' ItemAdd '{1}'", Name, GetItemName(Item));
        }

        protected virtual void Folders_FolderAdd(object Folder)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Folder '{0}' FolderAdd '{1}'", Name, GetItemName(Folder));
        }
        #endregion
    }
}

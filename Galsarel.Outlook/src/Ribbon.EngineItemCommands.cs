/*
 * Turns ribbon and context-menu clicks into events and calls on the sync engine side. Outlook
 * entry IDs are mapped through ContentManager to a content item's SyncEngine storage, and from
 * there to the engine item. Click handlers raise their event with SyncEventArgs, carrying one
 * item, its account or the whole selected list. Folder uploads go to UploadManager. GetCopiedPaths
 * copies files into a folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.Upload;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using ZenvoLin;

namespace Galsarel.Outlook
{
    public partial class Ribbon
    {
        /// <summary>
        /// The engine item of the content item known by this Outlook entry ID, or null.
        /// </summary>
        private IItem GetEngineItem(string entryID)
        {
            // A null or unknown entry ID yields null before GetUnresolved is called.
            IContentItem citem = entryID == null || !ContentManager.Instance.Contains(entryID) ? null : ContentManager.Instance.GetUnresolved(entryID);
            // A content item with no SyncEngine storage gives null.
            var syncItem = (citem != null && citem.Contains(StorageTypes.SyncEngine)) ? citem[StorageTypes.SyncEngine] as SyncEngineItem : null;
            // Any missing link in the chain (store item or field) makes the result null.
            return syncItem?.StoreItem?.Field;
        }

        /// <summary>
        /// The engine items of the selected documents; entries the engine does not hold are left out.
        /// </summary>
        private List<IItem> GetSelectedEngineItems(IRibbonControl control)
        {
            int count;
            var items = new List<IItem>();
            // The count is not needed here; only the selection is enumerated.
            IEnumerable selection = GetSelectionAndCount(control, out count);
            if (selection != null)
            {
                // Members are bound at run time, so each selected object only needs an EntryID
                // property; one without it throws when accessed.
                foreach (dynamic selected in selection)
                {
                    IItem item = GetEngineItem((string)selected.EntryID);
                    if (item != null)
                    {
                        items.Add(item);
                    }
                }
            }
            return items;
        }

        public void ViewInBrowserClick(string entryID)
        {
            IItem item = GetEngineItem(entryID);
            // No event is raised when the entry is unknown or nobody subscribed.
            if (item != null && ViewInBrowserOnClick != null)
            {
                ViewInBrowserOnClick(this, new SyncEventArgs { SyncEntity = item });
            }
        }

        /// <summary>Opens the page of each selected document.</summary>
        public void OpenInSharePointClick(IRibbonControl control)
        {
            foreach (IItem item in GetSelectedEngineItems(control))
            {
                // Each selected document raises its own event.
                ViewInBrowserOnClick?.Invoke(this, new SyncEventArgs { SyncEntity = item });
            }
        }

        public void RemoveAccountContextClick(IRibbonControl control)
        {
            try
            {
                // The context is bound at run time, and any failure here, such as a missing
                // EntryID, is caught below.
                IItem item = GetEngineItem((string)((dynamic)control.Context).EntryID);
                if (item != null && RemoveAccountOnClick != null)
                {
                    // The event carries the item's account rather than the item itself.
                    RemoveAccountOnClick(this, new SyncEventArgs { SyncEntity = item.getAccount() });
                }
            }
            catch (System.Exception e)
            {
                // The error is logged and not rethrown, so the click ends quietly.
                LoggingManager.Instance.Error(e, "Failed to obtain the account for the context menu click.");
            }
        }

        public void CopyLinkToClipboardClick(IRibbonControl control)
        {
            var items = GetSelectedEngineItems(control);
            // An empty or unknown selection raises nothing; otherwise the whole list goes out as
            // one SyncEntity.
            if (items.Count > 0 && CopyLinkToClipboardOnClick != null)
            {
                CopyLinkToClipboardOnClick(this, new SyncEventArgs { SyncEntity = items });
            }
        }

        public void SendLinkByMailClick(IRibbonControl control)
        {
            var items = GetSelectedEngineItems(control);
            if (items.Count > 0 && SendLinkByMailOnClick != null)
            {
                SendLinkByMailOnClick(this, new SyncEventArgs { SyncEntity = items });
            }
        }

        /// <summary>
        /// Uploads to the folder the folder menu was opened on (the context Office hands it).
        /// </summary>
        public void UploadCurrentFolderItem(IRibbonControl control)
        {
            // The context Office passes here must be a Folder for this cast to succeed.
            string id = ((Folder)control.Context).EntryID;
            // A folder the content tree does not hold is not uploaded.
            if (ContentManager.Instance.Contains(id))
            {
                UploadManager.Instance.UploadFolder(ContentManager.Instance[id]);
            }
        }

        /// <summary>
        /// Copies each file into the folder and gives the copies' paths.
        /// </summary>
        private List<string> GetCopiedPaths(string folder, List<string> paths)
        {
            var copies = new List<string>();
            foreach (var path in paths)
            {
                // Only the file name is kept, so C:\a\report.docx copied into D:\tmp becomes
                // D:\tmp\report.docx.
                string copy = Path.Combine(folder, Path.GetFileName(path));
                // An existing file at that path is overwritten; two sources with the same file
                // name end on one path, the later copy kept, and that path is listed twice.
                File.Copy(path, copy, true);
                copies.Add(copy);
            }
            return copies;
        }
    }
}

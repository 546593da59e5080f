/*
 * Mirrors changes in the ContentManager collection into the Outlook store. The constructor
 * subscribes to the collection's change notifications, and the handler sends each action to a
 * matching routine: added items become folders, linked folders or attached documents; replaced
 * items are renamed, moved or swapped; removed items are deleted from the store. Each content item
 * holds one view per StorageTypes key (Outlook folder, Attachment document, Database sync item),
 * and parents are looked up in ContentManager by ID. Every store call goes through the WPF
 * application dispatcher with Invoke, which runs the delegate on the UI thread and waits for it to
 * finish. After an add, the item is written back into ContentManager under the new store item id.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes.Interfaces;
using Galsarel.General.Content.Attributes;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.AddIn
{
    /// <summary>
    /// Listens to ContentManager and applies each add, replace or remove to the matching Outlook
    /// folder or document. Initialize stores a policy callback that the caller supplies.
    /// </summary>
    public class ContentManagerEventHandlers
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentManagerEventHandlers"/> class.
        /// </summary>
        public ContentManagerEventHandlers()
        {
            // The subscription happens per instance, so each instance created reacts to every
            // change; two instances would mirror each change into the store twice.
            ContentManager.Instance.CollectionChanged += this.ItemCollection_CollectionChanged;
        }

        /// <summary>
        /// Handles the CollectionChanged event of the ItemCollection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void ItemCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move is matched but does nothing, and Reset calls an empty routine, so only Add,
            // Replace and Remove reach the store.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.AddPSTItems(e.NewItems);
                    break;
                // Both lists are passed because replacements are paired by index, old item i
                // against new item i.
                case NotifyCollectionChangedAction.Replace:
                    this.ReplacePSTItems(e.NewItems, e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.RemovePSTItems(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    this.ResetPSTItems();
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        /// <summary>Asks whether the content server's policies allow the add-in's content; handed in at start-up.</summary>
        public System.Func<bool> CheckForValidCECPolicies { get; private set; }

        /// <summary>
        /// Only records the callback for the property; nothing else in the shown code is set up
        /// here.
        /// </summary>
        public void Initialize(System.Func<bool> checkForValidCECPolicies)
        {
            CheckForValidCECPolicies = checkForValidCECPolicies;
        }

        #region Private methods

        /// <summary>
        /// Gets the selected stream folder id.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetSelectedStreamFolderId()
        {
            // During shutdown no explorer lookup is attempted, and callers then fall back to the
            // item's own parent.
            if (HostAddIn.IsShuttingDown)
            {
                return null;
            }

            // The result is the current folder's EntryID only when that folder's parent is a known
            // content item marked as a stream; every other case returns null. Example: the user is
            // viewing folder F under stream S, so F's EntryID is returned; viewing a folder under
            // a plain account returns null.
            Folder folder = (Folder)HostAddIn.ActiveExplorer.CurrentFolder;
            string parentStoreId = null;

            if (folder != null && ContentManager.Instance.Contains(folder.Parent.EntryID))
            {
                if (ContentManager.Instance[folder.Parent.EntryID] is IContentItem parentItem)
                {
                    if (parentItem.IsStream) return folder.EntryID;
                }
            }

            return parentStoreId;
        }

        /// <summary>
        /// Adds the PST items.
        /// </summary>
        /// <param name="list">The list of items to add.</param>
        private void AddPSTItems(IList list)
        {
            // The shutdown check runs before each item, so shutting down mid-list stops the
            // remaining items without processing them.
            foreach (object o in list)
            {
                IContentItem item;
            
                if (HostAddIn.IsShuttingDown)
                {
                    return;
                }
                // Entries that are not content items are skipped silently.
                if (o is IContentItem)
                {
                    item = o as IContentItem;
                    PSTFolder fldr = null;
                    ISyncEngineItem sei = null;
                    // Both optional views are fetched first, because the home-page rule below
                    // needs the Outlook folder and the Database sync item.
                    if (item.Contains(StorageTypes.Outlook))
                    {
                        fldr = item[StorageTypes.Outlook] as PSTFolder;
                    }
                    if (item.Contains(StorageTypes.Database))
                    {
                        sei = item[StorageTypes.Database] as ISyncEngineItem;
                    }
                    // && binds tighter than ||, so both halves require a folder: account, stream,
                    // root and special folders always get a home page, and other folders get one
                    // only when their sync item has no web view.
                    if (item.IsFolder && (item.IsAccount || item.IsStream || item.IsRoot || item.IsSpecialFolder) || (item.IsFolder && sei != null && !sei.HasWebView))
                    {
                        if (fldr != null)
                        {
                            fldr.ShowHomePage = true;
                            fldr.AlwaysShowHomePage = true;
                        }
                    }
                    // Deleted or invisible items are not placed in the store, although their
                    // home-page flags above have already been set.
                    if (!item.Attributes.ContainsType(AttributeTypes.Deleted) && !item.IsInvisible)
                    {
                        // Branches are tried in order: link, then Attachment view, then Outlook
                        // view, so an item with both an Attachment and an Outlook view is treated
                        // as a document.
                        if (item.IsLink)
                        {
                            LinkAttribute linkattr = item.Attributes[AttributeTypes.Link] as LinkAttribute;
                            IContentItem linkitem = item;
                            // A missing link target skips only this item; later items in the same
                            // change are still added.
                            if (!ContentManager.Instance.Contains(linkattr.LinkID))
                            {
                                LoggingManager.Instance.Warn("CMEH/API-fld: Could not find link ID={0} Name='{1}'", linkattr.LinkID, item.Name);
                                continue;
                            }
                            // From here item is the link target, while linkitem keeps the link
                            // entry; the link's own Outlook folder is what gets added, and the
                            // target is what gets indexed.
                            item = ContentManager.Instance[linkattr.LinkID];
                            if (item != null)
                            {

                                IPSTFolder fldrlink = null;

                                if (linkitem != null)
                                {
                                    fldrlink = linkitem[StorageTypes.Outlook] as IPSTFolder;
                                }

                                // When the link's parent is unknown, the folder keeps whatever
                                // StoreParentID and ParentID it already had, and it is still added
                                // after the warning.
                                if (ContentManager.Instance.Contains(linkattr.ParentID))
                                {
                                    IContentItem parent = ContentManager.Instance[linkattr.ParentID];
                                    if (parent != null && parent.Contains(StorageTypes.Outlook))
                                    {
                                        IPSTFolder fp = parent[StorageTypes.Outlook] as IPSTFolder;
                                        fldrlink.StoreParentID = fp.StoreItemID;
                                        fldrlink.ParentID = fp.ID;
                                    }
                                }
                                else
                                {
                                    LoggingManager.Instance.Warn("CMEH/API-fld: Could not find link parent ID={0} Name='{1}'", linkattr.ParentID, item.Name);
                                }
                                // AddToStore runs on the UI thread, and because Invoke waits for
                                // it, StoreItemID is read below only after the add has finished.
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    fldrlink.AddToStore();
                                }));

                                // The target item becomes reachable in ContentManager through the
                                // link folder's store id, so a lookup by that Outlook id returns
                                // the target, not the link.
                                ContentManager.Instance[fldrlink.StoreItemID] = item;
                            }
                        }
                        else if (item.Contains(StorageTypes.Attachment))
                        {
                            // A missing parent only logs; placement below can still succeed
                            // through the selected stream folder.
                            if (!ContentManager.Instance.Contains(item.ParentID))
                            {
                                LoggingManager.Instance.Warn("CMEH/API-doc: Could not find parent ID={0} Name='{1}'", item.ParentID, item.Name);
                            }

                            // The folder the user is currently viewing inside a stream wins over
                            // the item's own parent. Example: with a stream folder selected, a
                            // document whose ParentID points elsewhere is still attached in the
                            // selected folder; with nothing suitable selected, the parent's
                            // Outlook StoreItemID is used.
                            string parentStoreId = GetSelectedStreamFolderId();
                            if (string.IsNullOrEmpty(parentStoreId) && ContentManager.Instance.Contains(item.ParentID))
                            {
                                IContentItem parentItem = ContentManager.Instance[item.ParentID];
                                if (parentItem.Contains(StorageTypes.Outlook))
                                {
                                    parentStoreId = parentItem[StorageTypes.Outlook].StoreItemID as string;
                                }
                            }

                            // Without any parent store id the document is neither added to the
                            // store nor indexed.
                            if (string.IsNullOrEmpty(parentStoreId))
                            {
                                LoggingManager.Instance.Warn("CMEH/API: Could not find a parent folder in which to place a document in the PST. Item = \"{0}\"'", item.Name);
                            }
                            else
                            {
                                IPSTDocument doc = item[StorageTypes.Attachment] as IPSTDocument;

                                // Setting the parent and path, adding to the store and indexing
                                // all happen inside one delegate, so the index is updated only
                                // after AddToStore returns.
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    doc.StoreParentID = parentStoreId;
                                    doc.AttachmentPath = item.Document;
                                    doc.AddToStore();

                                    // Add is used for a new store id; an existing entry under that
                                    // id is overwritten with this item.
                                    if (!ContentManager.Instance.Contains(doc.StoreItemID))
                                    {
                                        ContentManager.Instance.Add(item);
                                    }
                                    else
                                    {
                                        ContentManager.Instance[doc.StoreItemID] = item;
                                    }

                                }));
                            }
                        }
                        else if (item.Contains(StorageTypes.Outlook))
                        {
                            // The folder is placed under the parent's Outlook store item when the
                            // parent is known; otherwise its StoreParentID is left unchanged.
                            IPSTFolder folder = item[StorageTypes.Outlook] as IPSTFolder;
                            IContentItem itemparent = null;
                            IPSTFolder fldrparent = null;
                            if (ContentManager.Instance.Contains(item.ParentID))
                            {
                                itemparent = ContentManager.Instance[item.ParentID];
                                if (itemparent != null && itemparent.Contains(StorageTypes.Outlook))
                                {
                                    fldrparent = itemparent[StorageTypes.Outlook] as IPSTFolder;
                                    folder.StoreParentID = fldrparent.StoreItemID;
                                }
                            }
                            else
                            {
                                LoggingManager.Instance.Warn("CMEH/API-fld: Could not find parent ID={0} Name='{1}'", item.ParentID, item.Name);
                            }

                            if (!item.Attributes.ContainsType(AttributeTypes.Deleted))
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    folder.AddToStore();
                                }));


                                // An item already indexed under the folder's store id is replaced
                                // only when the incoming folder is virtual, so a virtual stream
                                // entry is never overwritten by a real one.
                                if (!ContentManager.Instance.Contains(folder.StoreItemID))
                                {
                                    ContentManager.Instance.Add(item);
                                }
                                else if (folder.IsVirtual) //if it exists in the ContentManager as a virtual folder (stream) and the incomming block of stream is all real (not virtual) - ignore the incoming. 
                                {
                                    ContentManager.Instance[folder.StoreItemID] = item;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the PST items.
        /// </summary>
        /// <param name="newItems">The new items.</param>
        /// <param name="oldItems">The old items.</param>
        private void ReplacePSTItems(IList newItems, IList oldItems)
        {
            // Replacements are handled only when both lists exist and hold the same nonzero count;
            // any other shape is ignored entirely.
            if (newItems != null && oldItems != null && newItems.Count == oldItems.Count && newItems.Count > 0)
            {
                for (int i = 0; i < newItems.Count; i++)
                {
                    // Pairs where either side is not a content item are skipped, and the remaining
                    // pairs are still processed.
                    if (newItems[i] is IContentItem && oldItems[i] is IContentItem)
                    {
                        IContentItem ciNew = newItems[i] as IContentItem;
                        IContentItem ciOld = oldItems[i] as IContentItem;
                        // Only pairs whose old and new items share a storage kind are handled; a
                        // folder replaced by a document, or the reverse, does nothing.
                        if (ciNew.Contains(StorageTypes.Outlook) && ciOld.Contains(StorageTypes.Outlook))
                        {
                            PSTFolder fldNew = ciNew[StorageTypes.Outlook] as PSTFolder;
                            var fldOld = ciOld[StorageTypes.Outlook];
                            // A rename wins over a move. Example: same ID, new name and new
                            // parent, so only the rename runs; a different ID with a different
                            // parent takes the move branch.
                            if (ciNew.ID == ciOld.ID && ciNew.Name != ciOld.Name)
                            {
                                // Like the other handlers this uses the application dispatcher,
                                // so it runs on the UI thread.
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    try
                                    {
                                        // The new folder view receives the new name, is written
                                        // back to the store, and is then released.
                                        fldNew.Name = ciNew.Name;
                                        fldNew.ReplaceInStore();
                                        fldNew.Release(false);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // Errors are logged and swallowed, so one failed
                                        // replacement does not stop the pairs after it.
                                        LoggingManager.Instance.Error(ex, "Replacing PST Item failed.");
                                    }
                                }));
                            }
                            else if (ciNew.ParentID != ciOld.ParentID)
                            {
                                IContentItem itemnewparent = null;
                                IContentItem itemoldparent = null;
                                if (ContentManager.Instance.Contains(ciNew.ParentID))
                                {

                                    itemnewparent = ContentManager.Instance[ciNew.ParentID];
                                    itemoldparent = ContentManager.Instance[ciOld.ParentID];

                                    if (itemnewparent != null && itemnewparent.Contains(StorageTypes.Outlook))
                                    {
                                        var fldrnewparent = itemnewparent[StorageTypes.Outlook];
                                    }

                                }
                                // The move uses only the new folder view; the parent lookups above
                                // do not feed into it.
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                {
                                    try
                                    {
                                        fldNew.MoveInStore();
                                    }
                                    catch (System.Exception ex)
                                    {
                                        LoggingManager.Instance.Error(ex, "Replacing PST Item failed.");
                                    }
                                }));
                            }
                        }
                        else if (ciNew.Contains(StorageTypes.Attachment) && ciOld.Contains(StorageTypes.Attachment))
                        {
                            // Document views are taken with a cast to the concrete PSTDocument
                            // type, so a different IPSTDocument implementation yields null here.
                            Galsarel.Outlook.Content.PSTDocument pstNew = ciNew[StorageTypes.Attachment] as Galsarel.Outlook.Content.PSTDocument;
                            Galsarel.Outlook.Content.PSTDocument pstOld = ciOld[StorageTypes.Attachment] as Galsarel.Outlook.Content.PSTDocument;

                            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                try
                                {
                                    // The new document takes over the old one's store item, so
                                    // ReplaceInStore updates the existing Outlook entry instead of
                                    // creating a second one.
                                    pstNew.StoreItem = pstOld.StoreItem;
                                    pstNew.ReplaceInStore();
                                    pstNew.Release(false);
                                    // Both views are released after the replacement, because the
                                    // old document's store item now belongs to the new view.
                                    pstOld.Release(false); //dispose of the old document.
                                }
                                catch (System.Exception e)
                                {
                                    // As with folders, the error is only logged, and later pairs
                                    // still run.
                                    LoggingManager.Instance.Error(e, "Replacing PST document failed.");
                                }
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the PST items.
        /// </summary>
        private void ResetPSTItems()
        {
        }

        /// <summary>
        /// Removes the PST items.
        /// </summary>
        /// <param name="list">The list of items to remove.</param>
        private void RemovePSTItems(IList list)
        {
            // Each removed content item is taken out of the store through its Outlook folder view
            // if it has one, otherwise through its Attachment document view; other entries are
            // ignored.
            foreach (object o in list)
            {
                IContentItem ci = o as IContentItem;
                if (ci != null)
                {
                    if (ci.Contains(StorageTypes.Outlook))
                    {
                        IPSTFolder fld = ci[StorageTypes.Outlook] as IPSTFolder;

                        IContentItem itemparent = null;                        
                        if (ContentManager.Instance.Contains(fld.ParentID))
                        {
                            itemparent = ContentManager.Instance[fld.ParentID];
                            if (itemparent != null && itemparent.Contains(StorageTypes.Outlook))
                            {
                                var fldrparent = itemparent[StorageTypes.Outlook];
                            }
                        }
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Removal goes through the dispatcher like every other store call and
                            // waits for the UI thread to finish it.
                            fld.RemoveFromStore();
                        }));
                    }
                    else if (ci.Contains(StorageTypes.Attachment))
                    {
                        IPSTDocument doc = ci[StorageTypes.Attachment] as IPSTDocument;
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Unlike replacement, removal is not wrapped in a try/catch here, so
                            // nothing in this method logs a failure.
                            doc.RemoveFromStore();
                        }));
                    }
                }
            }
        }

        #endregion
    }
}

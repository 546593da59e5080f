/*
 * Keeps one process-wide registry of content items in a concurrent dictionary, where each item is
 * stored under its own ID and again under the StoreItemID of each of its storage items, so a
 * lookup by either kind of key finds the same object. Add and Sync fill both kinds of key, and the
 * StoreAdded and StoreRemoved handlers that Add attaches keep the store keys in step as storage
 * items come and go. The indexer follows one level of link when AutoResolveLinks is on. Remove,
 * Hide and Show first turn a key into an item or storage item before acting. Changes raise
 * CollectionChanged for bound listeners.
 */
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Galsarel.General
{
    public class ContentManager : INotifyCollectionChanged
    {
        /// <summary>
        /// Created by the static initializer; with the private constructor this is the only
        /// instance, reached through Instance.
        /// </summary>
        static ContentManager m_singleton = new ContentManager();

        public static ContentManager Instance { get { return m_singleton; } }

        /// <summary>
        /// Maps an item ID or a store ID to its content item, so one item usually sits under
        /// several keys. The constructor arguments are the concurrency level and the initial
        /// capacity.
        /// </summary>
        private ConcurrentDictionary<object, IContentItem> m_items = new ConcurrentDictionary<object, IContentItem>(5, 10000);

        private ObservableDictionary<int, PendingAction> m_pendingChanges = new ObservableDictionary<int, PendingAction>();
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        bool m_AutoResolveLinks = true;

        private Dictionary<int, Dictionary<int, int>> m_unlinkedstreamitems = new Dictionary<int, Dictionary<int, int>>();
        /// <summary>
        /// Returned as the live dictionary, so callers change the manager's own copy directly.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> UnlinkedStreamItems { get { return m_unlinkedstreamitems; } }

        public List<int> m_pendingremovedlocations = new List<int>();
        public List<int> PendingRemovedLocations { get { return m_pendingremovedlocations; } }


        private ContentManager()
        {}

        private void citem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// Called when a registered item drops a storage item: removes that storage item's store
        /// key so lookups by it stop finding the owner. The owner's own ID key stays.
        /// </summary>
        private void citem_StoreRemoved(object sender, IStorageItem e)
        {
            if (e.StoreItemID != null)
            {
                if (m_items.ContainsKey(e.StoreItemID))
                {

                    IContentItem o;
                    if (!m_items.TryRemove(e.StoreItemID, out o))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM citem_StoreRemoved could not remove {0}", e.StoreItemID);
                    }
                }
            }
            else
            {
                LocalLogger.Instance.Error(DebugTags.CONTENT_MAN, "CM Attempt to remove item with no StoreItemID");
            }
        }

        /// <summary>
        /// Called when a registered item gains a storage item: maps the new store key to the
        /// raising item, so sender must be an IContentItem. A key that is already present is left
        /// pointing where it was.
        /// </summary>
        private void citem_StoreAdded(object sender, IStorageItem e)
        {
            if (e.StoreItemID != null)
            {
                if (!m_items.ContainsKey(e.StoreItemID))
                {
                    if (!m_items.TryAdd(e.StoreItemID, (IContentItem)sender))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM citem_StoreAdded could not add {0}", e.StoreItemID);
                    }
                }
            }
            else
            {
                LocalLogger.Instance.Error(DebugTags.CONTENT_MAN, "CM Attempt to add item with no StoreItemID");
            }
        }


        /// <summary>
        /// Lookup by item ID or store ID. A missing or null key gives null rather than throwing,
        /// and a null key is also logged.
        /// </summary>
        public IContentItem this[object id]
        {
            get
            {
                IContentItem item = null;
                if (id == null)
                {
                    LocalLogger.Instance.Error(DebugTags.CONTENT_MAN, "Content Manager - cannot use null for key in [] get");
                }
                else
                {
                    if (m_items.ContainsKey(id))
                    {
                        item = m_items[id];


                        // Only one level is followed: if the target is itself a link, that link is
                        // returned. A link whose target is not registered gives null.
                        if (AutoResolveLinks && item.Attributes.ContainsType(AttributeTypes.LinkAttribute))
                        {
                            LinkAttribute la = item.Attributes[AttributeTypes.LinkAttribute] as LinkAttribute;
                            m_items.TryGetValue(la.LinkID, out item);
                        }

                    }
                }
                return item;
            }
            set
            {
                if (id == null)
                {
                    LocalLogger.Instance.Error(DebugTags.CONTENT_MAN, "Content Manager - cannot use null for key in [] set");
                }
                else if (m_items.ContainsKey(id))
                {
                    // Read through the getter, so with AutoResolveLinks on, a key that holds a
                    // link yields the link's target, and it is the target that gets replaced.
                    IContentItem oldItem = this[id];

                    if (oldItem != value)
                    {
                        AddEvent(oldItem.ID, "Update Content Item {0}", value.Name);

                        bool failed = false;
                        // There may be more than one replace them all
                        foreach (var e in m_items.Where(e => e.Value == oldItem))
                        {
                            // TryUpdate only swaps an entry that still holds oldItem, so a key
                            // changed by another thread in the meantime is left alone and counted
                            // as a failure. Example: an item under its ID and two store IDs has
                            // all three keys moved to value.
                            if (!m_items.TryUpdate(e.Key, value, oldItem))
                            {
                                LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM [] could not update {0}", e.Key);
                                failed = true;
                            }
                        }

                        // The old item is reset and the handlers moved to value only when every
                        // key was swapped; after a partial failure value is registered without
                        // them.
                        if (!failed)
                        {
                            oldItem.Reset();
                            value.StoreAdded += citem_StoreAdded;
                            value.StoreRemoved += citem_StoreRemoved;
                            value.PropertyChanged += citem_PropertyChanged;
                        }
                    }

                    // Replace is raised even when value is the item already registered.
                    if (CollectionChanged != null)
                    {
                        CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem));
                    }
                }
                else
                {
                    // A new key is added without attaching the store handlers, unlike Add.
                    AddEvent(value.ID, "Update Content Item - adding missing item {0}", value.Name);
                    if (!m_items.TryAdd(id, value))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM [] could not add {0}", id);
                    }
                    if (CollectionChanged != null)
                    {
                        CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value));
                    }
                }
            }
        }

        public IStorageItem this[object id, StorageTypes type]
        {
            get
            {
                // Indexes the single-key result directly, so id must resolve to an item or this
                // throws.
                return this[id][type];
            }
        }

        /// <summary>
        /// The live dictionary, including the store-ID keys and links that have not been resolved.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentDictionary<object, IContentItem> RawItems
        {
            get { return m_items; }
        }
        /// <summary>
        /// Read by the getter on every lookup; turning it off makes a key holding a link return the
        /// link itself, which also changes which dependent links Remove finds.
        /// </summary>
        public bool AutoResolveLinks
        {
            get
            {
                return m_AutoResolveLinks;
            }
            set
            {
                m_AutoResolveLinks = value;
            }
        }

        public bool IsLink(IContentItem item)
        {
            if (item == null) return false;
            else return item.Attributes.ContainsType(AttributeTypes.LinkAttribute);
        }

        public ObservableDictionary<int, PendingAction> PendingChanges
        {
            get { return m_pendingChanges; }
        }

        public List<IContentItem> Items
        {
            get
            {
                KeyValuePair<object, IContentItem>[] items = null;

                // Dictionary.ToArray can throw - m_items is thread safe but not this.
                // There seems to be some race conditions that can occur as a result.
                try
                {
                    items = m_items.ToArray();
                }
                catch (Exception)
                {
                    items = null;
                }

                List<IContentItem> list = new List<IContentItem>();
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        // Only entries keyed by a Guid are kept, which skips the store-ID
                        // duplicates; an entry whose store ID is itself a Guid passes the same
                        // test.
                        if (item.Key is Guid)
                        {
                            list.Add(item.Value);
                        }
                    }
                }
                return list;
            }
        }
        
        public bool DoesExistAccountWithProviderName(string providerName)
        {
            // Scans every item returned by Items, not only accounts, comparing the provider name
            // with ==.
            return Instance.Items.Any(x => x.SyncProviderName == providerName);
        }
        

        /// <summary>
        /// Helper method to lookup the content manager
        /// </summary>
        /// <param name="id"></param>
        /// <param name="item"></param>
        /// <returns>True if item was found</returns>
        public bool TryGet(object id, ref IContentItem item)
        {
            bool found = false;
            // Found is judged on the raw key, but the item comes from the resolving getter: for a
            // link whose target is not registered this returns true with item set to null.
            if (Contains(id))
            {
                item = this[id];
                found = true;
            }
            return found;
        }

        public bool TryGet(object id, StorageTypes type, ref IStorageItem item)
        {
            bool found = false;
            // The type is looked for in the item this[id] gives, the link's target for a link.
            IContentItem citem = null;
            if (TryGet(id, ref citem) && citem != null && citem.Contains(type))
            {
                item = citem[type];
                found = true;
            }
            return found;
        }


        public bool Contains(object id)
        {
            bool contains = false;

            // ContainsKey throws on a null key, so a null id is answered false here instead.
            if (id != null)
            {
                contains = m_items.ContainsKey(id);
            }
            return contains;
        }

        public void Clear()
        {
            // Only the keys are dropped; the items are neither Reset nor detached from the
            // handlers.
            m_items.Clear();
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public bool FreezeDocumentCollection { get; set; }

        /// <summary>
        /// Removes all document items unless the document collection is frozen
        /// </summary>
        /// <param name="parentId">The TSTREAMFOLDERID of the parent</param>
        public void RemoveDocumentItemsNotUnderFolder(object parentId)
        {
            // When the collection is frozen the call does nothing.
            if (!FreezeDocumentCollection)
            {
                if (Contains(parentId))
                {
                    // Taken through the getter, so a link key uses its target's ID as the folder.
                    var thisFolderID = this[parentId].ID; // could be root account or folder
                    // Distinct is needed because one item appears under its own id and each store
                    // id. Every item that is not a folder, account, stream or root is removed,
                    // unless it sits directly under this folder. Values is a snapshot, so removing
                    // during the loop is allowed.
                    foreach (var item in m_items.Values.Where(x => x.IsFolder == false && x.IsAccount == false && x.IsStream == false && x.IsRoot == false && x.ParentID != thisFolderID).Distinct())
                    {
                        // Remove is given the item itself, which goes straight to removing its ID
                        // and store keys.
                        Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the item to the content manager and each store.
        /// </summary>
        /// <param name="citem">The item to add</param>
        /// <returns>The item or any duplicate if link</returns>
        public IContentItem Add(IContentItem citem)
        {
            // Counts keys newly added; a failed TryAdd of the ID still counts.
            int added = 0;

            AddEvent(citem.ID, "Adding '{0}'", citem.Name);

            // Make sure the object has the information its syncprovider needs
            citem.Sync();

            // A link is not stored if a registered link with the same LinkID and Path exists; that
            // existing link is returned instead, with no keys added and no event.
            if (citem.Attributes.ContainsType(AttributeTypes.LinkAttribute))
            {
                foreach (var item in Items.FindAll(i => i.Attributes.ContainsType(AttributeTypes.LinkAttribute)))
                {
                    if ((item.Attributes[AttributeTypes.LinkAttribute] as LinkAttribute).LinkID == (citem.Attributes[AttributeTypes.LinkAttribute] as LinkAttribute).LinkID
                        && item.Path == citem.Path)
                    {
                        return item;
                    }
                }
            }

            if (!m_items.ContainsKey(citem.ID))
            {
                // A new item whose Store storage key is already registered is treated as a
                // duplicate: the registered item (resolved, if it is a link) is returned and
                // nothing is added.
                if (citem.Contains(StorageTypes.Store))
                {
                    IStorageItem storeItem = citem[StorageTypes.Store];
                    if (Contains(storeItem.StoreItemID))
                    {
                        return this[storeItem.StoreItemID];
                    }
                }

                if (!m_items.TryAdd(citem.ID, citem))
                {
                    LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Add could not add {0}", citem.ID);
                }
                else
                {
                    // Handlers are attached only when this call stored the item, so a second Add
                    // of the same ID does not attach them twice.
                    citem.StoreAdded += citem_StoreAdded;
                    citem.StoreRemoved += citem_StoreRemoved;
                    // Listen for when storage changes so we can update the StoreItemID in the list of items
                    citem.PropertyChanged += citem_PropertyChanged;
                }

                added += 1;
            }
            // Storage items are indexed by id and store id.
            foreach (var storeItem in citem.StorageItems)
            {
                // Runs even when the ID was already present, so Add also registers new store keys
                // of a known item. Example: a new item with two store IDs gives added = 3 and one
                // Add event.
                if (storeItem.StoreItemID != null && !m_items.ContainsKey(storeItem.StoreItemID))
                {
                    if (!m_items.TryAdd(storeItem.StoreItemID, citem))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Add could not add {0}", storeItem.StoreItemID);
                    }
                    added += 1;
                }
            }

            // No event is raised when every key was already present.
            if (CollectionChanged != null && added > 0)
            {
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, citem));
            }
            return citem;
        }

        /// <summary>
        /// Depth first, adding each child's descendants before the child, so the deepest folders
        /// come first. Example: ci → B → C gives [C, B]; ci itself is not added.
        /// </summary>
        public void AddFolderChildrenToList(List<Object> idList, IContentItem ci)
        {
            foreach (IContentItem child in ci.ChildFolders)
            {
                if (child.ChildFolders.Count > 0)
                {
                    AddFolderChildrenToList(idList, child);
                }
                idList.Add(child.ID);
            }
        }

        /// <summary>
        /// Looks up the raw entry, so a link key walks the link's own child folders. Only folders
        /// below id are removed, deepest first; id itself stays.
        /// </summary>
        public void RemoveChildFoldersRecursive(object id)
        {
            if (m_items.ContainsKey(id))
            {
                IContentItem thisCi = m_items[id];

                List<Object> childFolderIds = new List<object>();

                AddFolderChildrenToList(childFolderIds, thisCi);

                foreach (Object itemid in childFolderIds)
                {
                    Remove(itemid);
                }
            }
        }

        public void Remove(object id)
        {
            try
            {
                // Key resolution: an item's own ID becomes the item, and another key the item
                // holds, such as a store ID, becomes whatever FindKey returns for it. If the
                // result is neither an IContentItem nor an IStorageItem, nothing is removed.
                if (m_items.ContainsKey(id))
                {
                    IContentItem citem = m_items[id];
                    if (id is Guid && citem.ID == (Guid)id)
                    {
                        id = citem;
                    }
                    else
                    {
                        if (citem.Contains(id))
                        {
                            id = citem.FindKey(id);
                        }
                    }
                }

                if (id is IContentItem)
                {
                    var item = id as IContentItem;

                    AddEvent(item.ID, "Removing Content Item");

                    // Store keys go first, taken from the item's own list of storage items.
                    foreach (var storeItem in item.StorageItems)
                    {
                        if (storeItem.StoreItemID != null)
                        {
                            IContentItem o;
                            if (!m_items.TryRemove(storeItem.StoreItemID, out o))
                            {
                                LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Remove (IContentItem/store) could not remove {0}", storeItem.StoreItemID);
                            }
                        }
                    }


                    // Links are found while item.ID is still registered, because the getter
                    // resolves a link through that key and would give null once it is gone. This
                    // depends on AutoResolveLinks being on.
                    List<IContentItem> possibleLinks = Items.FindAll(e => e.IsLink && this[e.ID] != null && this[e.ID].ID == item.ID);


                    IContentItem contentItem;
                    if (!m_items.TryRemove(item.ID, out contentItem))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Remove (IContentItem/item) could not remove {0}", item.ID);
                    }
                    else
                    {
                        // Reset is called only on the entry actually removed.
                        contentItem.Reset();
                    }

                    // Inform anyone that is bound of the change
                    if (CollectionChanged != null)
                    {
                        // The list overload makes this a single Remove with several items;
                        // contentItem is null if the TryRemove above failed.
                        if (possibleLinks.Count > 0)
                        {
                            CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, possibleLinks));
                        }
                        CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, contentItem));
                    }


                    IContentItem removedLink=null;

                    // Links are taken out after listeners have heard of the removal, and only
                    // under their own ID; their store keys are not touched here.
                    possibleLinks.ForEach(e =>
                    {
                        m_items.TryRemove(e.ID, out removedLink); });
                }
                else if (id is IStorageItem)
                {
                    var item = id as IStorageItem;

                    AddEvent(item.ID, "Removing Storage Item");

                    if (item.StoreItemID != null)
                    {
                        IContentItem o;
                        if (!m_items.TryRemove(item.StoreItemID, out o))
                        {
                            LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Remove (StorageItem/item) could not remove {0}", item.StoreItemID);
                        }
                    }

                    // item.ID is looked up as an item key, and the item found (a link's target
                    // when resolving) drops the storage item.
                    if (Instance.Contains(item.ID))
                    {
                        IContentItem sitem = Instance[item.ID];
                        if (sitem != null)
                        {
                            sitem.Remove(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the ArgumentNullException that ContainsKey throws for a
                // null id, is logged at debug level and swallowed.
                LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, ex, "Unable to remove a ContentItem and associated links. This is not normally a fatal error. Object = \"{0}\"", id);
            }
        }

        /// <summary>
        /// Resolves id the same way Remove does and hides only when that yields an IContentItem;
        /// other keys do nothing, and failures are only logged.
        /// </summary>
        public void Hide(object id)
        {
            try
            {
                if (m_items.ContainsKey(id))
                {
                    IContentItem citem = m_items[id];
                    if (id is Guid && citem.ID == (Guid)id)
                    {
                        id = citem;
                    }
                    else
                    {
                        if (citem.Contains(id))
                        {
                            id = citem.FindKey(id);
                        }
                    }
                }

                if (id is IContentItem)
                {
                    var item = id as IContentItem;
                    item.Hide();
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, ex, "Unable to hide a ContentItem. This is not normally a fatal error. Object = \"{0}\"", id);
            }
        }
        /// <summary>
        /// Mirror of Hide, calling Show on the resolved item.
        /// </summary>
        public void Show(object id)
        {
            try
            {
                if (m_items.ContainsKey(id))
                {
                    IContentItem citem = m_items[id];
                    if (id is Guid && citem.ID == (Guid)id)
                    {
                        id = citem;
                    }
                    else
                    {
                        if (citem.Contains(id))
                        {
                            id = citem.FindKey(id);
                        }
                    }
                }

                if (id is IContentItem)
                {
                    var item = id as IContentItem;
                    item.Show();
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, ex, "Unable to show a hidden a ContentItem. This is not normally a fatal error. Object = \"{0}\"", id);
            }
        }

        /// <summary>
        /// Reads the raw entry without following links, unlike TryGet with a type, which checks the
        /// link's target.
        /// </summary>
        public bool Contains(object id, StorageTypes type)
        {
            bool result = false;

            if (id != null)
            {
                if (m_items.ContainsKey(id))
                {
                    result = m_items[id].Contains(type);
                }
            }

            return result;
        }

        public void DumpCollection()
        {
        }

        /// <summary>
        /// Registers the item under its ID and any new store keys like Add, but without the link or
        /// store duplicate checks, the handlers or CollectionChanged.
        /// </summary>
        public void Sync(IContentItem item)
        {
            if (item != null)
            {
                // Make sure the object has the information its syncprovider needs
                item.Sync();

                if (!m_items.ContainsKey(item.ID))
                {
                    if (!m_items.TryAdd(item.ID, item))
                    {
                        LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Sync (item) could not add {0}", item.ID);
                    }
                }
                foreach (var storeItem in item.StorageItems)
                {
                    if (storeItem.StoreItemID != null && !m_items.ContainsKey(storeItem.StoreItemID))
                    {
                        if (!m_items.TryAdd(storeItem.StoreItemID, item))
                        {
                            LocalLogger.Instance.Debug(DebugTags.CONTENT_MAN, "@@@ - CM Sync (store) could not add {0}", storeItem.StoreItemID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Climbs ParentID through the resolving getter until an item has a ConnectionAttribute or
        /// its parent is not registered. Example: document → folder → account with
        /// ConnectionAttribute returns the account; a null item returns null.
        /// </summary>
        public IContentItem FindRoot(IContentItem item)
        {
            IContentItem root = item;
            if (item != null)
            {
                while (Contains(root.ParentID) && !root.Attributes.ContainsType(AttributeTypes.ConnectionAttribute))
                {
                    // Go up tree  
                    {
                        root = this[root.ParentID];
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Post order delete means that this method will walk down the tree removing all children until it reaches the base
        /// citem and then removes that citem and then returns. It has to do this work post the event so that the event provide
        /// has had an opertunity to remove all references to these items before the actual 'memory' is removed.
        /// </summary>
        /// <param name="citemID">The id of the citem to remove</param>
        public void PostOrderDelete(Guid citemID)
        {
            // Items is rebuilt at every level, and each child subtree is deleted before its
            // parent, so children are removed before the item that holds them.
            foreach (var item2delete in Items.FindAll(x => x.ParentID == citemID))
            {
                PostOrderDelete(item2delete.ID);
            }

            Remove(citemID);
        }

        public List<Guid> PendingRemovedSites
        {
            get
            {
                return m_pendingremovedsites;
            }
        }

        public List<Guid> m_pendingremovedsites = new List<Guid>();

        /// <summary>
        /// Raw lookup that skips link resolution; the dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        public IContentItem GetUnresolved(object folderID)
        {
            return m_items[folderID];
        }

        /// <summary>
        /// Returns a list of links that are linked to (id) and in the same folder (path)
        /// </summary>
        /// <param name="id">the folder the item is linked to</param>
        /// <param name="path">the path of the folder the item is linking to</param>
        /// <returns>list of links</returns>
        public List<IContentItem> GetLinks(Guid id, string path)
        {
            List<IContentItem> results = null;
            // Searches only when id itself is registered and otherwise gives an empty list, so the
            // result is never null.
            if (Contains(id))
            {
                results = ContentManager.Instance.Items.FindAll(c => c.Attributes.ContainsType(AttributeTypes.LinkAttribute))
                    .FindAll(link => (link.Attributes[AttributeTypes.LinkAttribute] as LinkAttribute).LinkID == id && link.Path == path);
            }
            else
            {
                results = new List<IContentItem>();
            }

            return results;
        }

        static ObservableCollection<CMEvent> m_eventLog = new ObservableCollection<CMEvent>();
        public static ObservableCollection<CMEvent> EventLog { get { return m_eventLog; } }
        /// <summary>
        /// The body is empty, so calls from the other methods record nothing and EventLog stays as
        /// callers leave it.
        /// </summary>
        public static void AddEvent(Guid itemID, string msg, params object[] args)
        {
        }

    }

    /// <summary>
    /// One entry for EventLog: when it happened, which item, a name, a sync ID and a message, all
    /// as plain get/set properties.
    /// </summary>
    public class CMEvent
    {
        public DateTime TimeStamp
        {
            get;
            set;
        }
        public Guid ItemID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string SyncID
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }
    }

}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;

namespace Galsarel.General.Content
{
    /// <summary>
    /// One item of content and its copies in the stores (at most one per StorageTypes slot), with
    /// its attributes and general properties.
    /// </summary>
    public class ContentItem : IContentItem
    {
        private readonly List<IStorageItem> m_storageItems = new List<IStorageItem>();
        private readonly ContentAttributes m_attributes = new ContentAttributes();
        private readonly GeneralProperties m_generalProperties = new GeneralProperties();
        private string m_name;
        private Guid m_parentID;

        public ContentItem() : this(Guid.NewGuid()) { }

        public ContentItem(Guid id)
        {
            ID = id;
        }

        public event EventHandler<IStorageItem> StoreAdded;
        public event EventHandler<IStorageItem> StoreRemoved;
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public Guid ID { get; private set; }

        public Guid ParentID
        {
            get { return m_parentID; }
            set
            {
                m_parentID = value;
                foreach (var store in StorageItems)
                {
                    store.ParentID = value;
                }
                OnPropertyChanged(nameof(ParentID));
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; OnPropertyChanged(nameof(Name)); }
        }

        public string OverridenDocumentName { get; set; }

        public string Document { get; set; }

        public bool IsInvisible { get; set; }

        public bool IsTemporaryHidden { get; set; }

        /// <summary>
        /// Names from the root down to this item, following ParentID through the content manager.
        /// </summary>
        public List<string> PathList
        {
            get
            {
                var path = new List<string>();
                IContentItem current = this;
                while (current != null)
                {
                    path.Insert(0, current.Name);
                    if (current.IsRoot || current.ParentID == current.ID || !ContentManager.Instance.Contains(current.ParentID))
                    {
                        break;
                    }
                    current = ContentManager.Instance[current.ParentID];
                }
                return path;
            }
        }

        public string Path { get { return string.Join("/", PathList); } }

        /// <summary>The stores themselves, to lock while adding or removing several.</summary>
        public List<IStorageItem> Storages { get { return m_storageItems; } }

        public List<IStorageItem> StorageItems { get { return m_storageItems.ToList(); } }

        public ContentAttributes Attributes { get { return m_attributes; } }

        public IGeneralProperties GeneralProperties { get { return m_generalProperties; } }

        public IStorageItem this[StorageTypes type]
        {
            get { lock (m_storageItems) return m_storageItems.FirstOrDefault(s => s.StorageType == type); }
            set
            {
                var old = this[type];
                if (old != null)
                {
                    Remove(old);
                }
                if (value != null)
                {
                    Add(value);
                }
            }
        }

        public bool IsSpecialFolder { get { return Attributes.ContainsType(AttributeTypes.SystemFolder); } }

        public bool IsStream { get { return Attributes.ContainsType(AttributeTypes.Stream); } }

        public bool IsAccount { get { return Attributes.ContainsType(AttributeTypes.Account); } }

        public string SyncProviderName
        {
            get { return Attributes.ContainsType(AttributeTypes.Provider) ? Attributes[AttributeTypes.Provider].Name : null; }
        }

        public bool IsLink { get { return Attributes.ContainsType(AttributeTypes.Link); } }

        /// <summary>The data file's root, or the root of a connection (a site under Accounts).</summary>
        public bool IsRoot { get { return ID == Guid.Empty || Attributes.ContainsType(AttributeTypes.Root); } }

        public bool IsFolder { get { return StorageItems.Any(s => s.IsFolder); } }

        public bool IsDocument { get { return StorageItems.Any(s => s.IsDocument) && !IsFolder; } }

        public int ChildFolderCountAtLeast { get; set; }

        public string RecoveryId { get; set; }

        public List<IContentItem> ChildFolders
        {
            get { return ContentManager.Instance.Items.Where(i => i.ParentID == ID && i.ID != ID && i.IsFolder).ToList(); }
        }

        public List<IContentItem> ChildDocuments
        {
            get { return ContentManager.Instance.Items.Where(i => i.ParentID == ID && i.ID != ID && i.IsDocument).ToList(); }
        }

        public bool Contains(object id)
        {
            return FindKey(id) != null;
        }

        public bool Contains(StorageTypes storageTypes)
        {
            return this[storageTypes] != null;
        }

        public IStorageItem FindKey(object id)
        {
            return StorageItems.FirstOrDefault(s => s.StoreItemID != null && s.StoreItemID.Equals(id));
        }

        /// <summary>
        /// Lets go of the item's listeners (the content manager's), as it is replaced or removed:
        /// its stores stay, for the handlers of the replacement or removal.
        /// </summary>
        public void Reset()
        {
            StoreAdded = null;
            StoreRemoved = null;
            PropertyChanged = null;
        }

        /// <summary>
        /// A store of a slot already held replaces the one there.
        /// </summary>
        public void Add(IStorageItem store)
        {
            var old = this[store.StorageType];
            if (old != null && old != store)
            {
                Remove(old);
            }
            lock (m_storageItems)
            {
                if (m_storageItems.Contains(store))
                {
                    return;
                }
                store.ID = ID;
                store.ParentID = ParentID;
                m_storageItems.Add(store);
            }
            StoreAdded?.Invoke(this, store);
        }

        public void Remove(IStorageItem store)
        {
            bool removed;
            lock (m_storageItems)
            {
                removed = m_storageItems.Remove(store);
            }
            if (removed)
            {
                StoreRemoved?.Invoke(this, store);
            }
        }

        public void Hide()
        {
            foreach (var store in StorageItems)
            {
                store.Hide();
            }
        }

        public void Show()
        {
            foreach (var store in StorageItems)
            {
                store.Show();
            }
        }

        /// <summary>
        /// The key is a parent's content ID or one of its store IDs; each store is told the key.
        /// </summary>
        public bool SetParent(object key)
        {
            IContentItem parent = null;
            if (key != null && ContentManager.Instance.TryGet(key, ref parent) && parent != null)
            {
                ParentID = parent.ID;
            }
            foreach (var store in StorageItems)
            {
                store.SetParent(key);
            }
            return parent != null;
        }

        /// <summary>
        /// Each store that is not virtual and holds no store ID yet is written to its store; the
        /// folder of a visible item that has no place there yet goes into its parent's folder. A
        /// document without a place is left to the add's handler, which files it where it is
        /// viewed (its folder, or the link folder it is reached through).
        /// </summary>
        public void Sync()
        {
            IContentItem parent = null;
            IStorageItem parentFolder = ID != ParentID && ContentManager.Instance.TryGet(ParentID, ref parent) ? parent[StorageTypes.PSTFolder] : null;
            foreach (var store in StorageItems)
            {
                if (!store.IsVirtual && store.StoreItemID == null && (store.StoreParentID != null || store.IsFolder))
                {
                    if (store.StoreParentID == null && !IsInvisible && parentFolder?.StoreItemID != null)
                    {
                        store.SetParent(parentFolder.StoreItemID);
                    }
                    if (store.AddToStore())
                    {
                        StoreAdded?.Invoke(this, store);
                    }
                }
            }
        }

        /// <summary>
        /// The item to change and put in the original's place (the content manager's indexer): the
        /// same item, by its ID, with its stores, attributes and properties.
        /// </summary>
        public IContentItem Copy()
        {
            var copy = new ContentItem(ID)
            {
                Name = Name,
                ParentID = ParentID,
                Document = Document,
                OverridenDocumentName = OverridenDocumentName,
                RecoveryId = RecoveryId,
                IsInvisible = IsInvisible,
                IsTemporaryHidden = IsTemporaryHidden,
                ChildFolderCountAtLeast = ChildFolderCountAtLeast,
            };
            foreach (var store in StorageItems)
            {
                copy.Add(store);
            }
            foreach (var attribute in Attributes.Values)
            {
                copy.Attributes.Add(attribute);
            }
            copy.GeneralProperties.Tags.Add(GeneralProperties.Tags);
            return copy;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;

namespace General.Tests
{
    // Test helpers: the add-in's content item and engine store item do not live in 019, so the
    // registry is fed these plain ones.
    class TestItem : IContentItem
    {
        public event EventHandler<IStorageItem> StoreAdded;
        public event EventHandler<IStorageItem> StoreRemoved;
        public event PropertyChangedEventHandler PropertyChanged;

        public Guid ID { get; } = Guid.NewGuid();
        public Guid ParentID { get; set; }
        public string Name { get; set; }
        public string OverridenDocumentName { get; set; }
        public string Document { get; set; }
        public bool IsInvisible { get; set; }
        public List<string> PathList { get { return new List<string> { Name }; } }
        public string Path { get { return Name; } }
        public List<IStorageItem> StorageItems { get; } = new List<IStorageItem>();
        public ContentAttributes Attributes { get; } = new ContentAttributes();
        public IStorageItem this[StorageTypes type]
        {
            get { return StorageItems.First(s => s.StorageType == type); }
            set { Add(value); }
        }
        public bool IsSpecialFolder { get { return false; } }
        public bool IsStream { get { return Attributes.ContainsType(AttributeTypes.Stream); } }
        public bool IsAccount { get { return false; } }
        public string SyncProviderName { get { return null; } }
        public bool IsLink { get { return Attributes.ContainsType(AttributeTypes.Link); } }
        public bool IsRoot { get { return false; } }
        public bool IsFolder { get; set; } = true;
        public bool IsDocument { get { return !IsFolder; } }
        public int ChildFolderCountAtLeast { get; set; }
        public string RecoveryId { get; set; }
        public List<IContentItem> ChildFolders { get; } = new List<IContentItem>();
        public List<IContentItem> ChildDocuments { get; } = new List<IContentItem>();
        public bool Contains(object id) { return StorageItems.Any(s => Equals(s.StoreItemID, id)); }
        public bool Contains(StorageTypes storageTypes) { return StorageItems.Any(s => s.StorageType == storageTypes); }
        public IStorageItem FindKey(object id) { return StorageItems.FirstOrDefault(s => Equals(s.StoreItemID, id)); }
        public IGeneralProperties GeneralProperties { get { return null; } }
        public int Resets;
        public void Reset() { Resets++; }
        public void Add(IStorageItem store) { StorageItems.Add(store); if (StoreAdded != null) StoreAdded(this, store); }
        public void Remove(IStorageItem store) { StorageItems.Remove(store); if (StoreRemoved != null) StoreRemoved(this, store); }
        public void Hide() { IsInvisible = true; }
        public void Show() { IsInvisible = false; }
        public bool SetParent(object key) { return false; }
        public void Sync() { }
        public bool IsTemporaryHidden { get; set; }
        public IContentItem Copy() { return (IContentItem)MemberwiseClone(); }
    }

    class TestStore : IStorageItem
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public StorageTypes StorageType { get; set; } = StorageTypes.SyncEngine;
        public Guid ID { get; set; }
        public Guid ParentID { get; set; }
        public List<string> PathList { get { return new List<string>(); } }
        public string Path { get { return ""; } }
        public object StoreItemID { get; set; }
        public object StoreParentID { get; set; }
        public bool IsVirtual { get { return false; } }
        public bool IsFolder { get { return true; } }
        public bool IsDocument { get { return false; } }
        public bool IsReleased { get { return false; } }
        public string Name { get; set; }
        public bool CanUploadTo { get { return true; } }
        public bool EverCanUploadTo { get { return true; } }
        public bool CanDownloadFrom { get { return true; } }
        public bool HasMetadata { get { return false; } }
        public string BaseImageID { get { return ""; } }
        public ITagCollection MetadataDefaults { get { return null; } }
        public void GetMetadataDefaults(object item = null) { }
        public bool AddToStore() { return true; }
        public bool RemoveFromStore() { return true; }
        public bool ReplaceInStore() { return true; }
        public void Show() { }
        public void Hide() { }
        public void Release(bool force = false) { }
        public void Restore() { }
        public void SetParent(object key) { }
        public void MakeActual() { }
        public void MakeVirtual(bool removeFromStore = true) { }
    }
}

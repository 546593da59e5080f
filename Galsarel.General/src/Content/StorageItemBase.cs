/*
 * Holds the state every store's copy of an item shares: a fresh ID, the store's own identifiers, a
 * name, a tag collection of metadata defaults, and change notification for the store identifiers
 * and the name. Capability flags default to false, and the store operations default to no-ops that
 * report failure. A store subclass overrides what adding, removing, replacing, showing and
 * releasing mean. MakeVirtual and SetParent are built on those overridable members, so they pick
 * up a subclass's behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Utilities;

namespace Galsarel.General.Content
{
    /// <summary>
    /// Shared state of one store's copy of an item: identifiers, name, metadata defaults and change
    /// notification. Each store's class says what adding, removing and showing mean there.
    /// </summary>
    public abstract class StorageItemBase : IStorageItem
    {
        protected object m_StoreItemID;
        protected object m_StoreParentID;
        protected readonly object m_pstLock = new object();
        private string m_name;
        private readonly TagCollection m_metadataDefaults = new TagCollection();

        protected StorageItemBase()
        {
            // Each instance gets a new Guid, so two objects for the same store item differ in ID
            // until a caller sets it; ParentID stays Guid.Empty until assigned.
            ID = Guid.NewGuid();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract StorageTypes StorageType { get; }

        public Guid ID { get; set; }

        public Guid ParentID { get; set; }

        public virtual List<string> PathList { get { return new List<string>(); } }

        /// <summary>
        /// Joins the segments with slashes, so ["A", "B"] gives "A/B"; with the base's empty
        /// PathList the result is an empty string.
        /// </summary>
        public virtual string Path { get { return string.Join("/", PathList); } }

        public virtual object StoreItemID
        {
            get { return m_StoreItemID; }
            // Notifies on every assignment, even when the value is unchanged.
            set { m_StoreItemID = value; OnPropertyChanged(nameof(StoreItemID)); }
        }

        public virtual object StoreParentID
        {
            get { return m_StoreParentID; }
            set { m_StoreParentID = value; OnPropertyChanged(nameof(StoreParentID)); }
        }

        public virtual bool IsVirtual { get; set; }

        public virtual bool IsFolder { get { return false; } }

        /// <summary>
        /// Unless a subclass overrides both, an item is always exactly one of folder or document.
        /// </summary>
        public virtual bool IsDocument { get { return !IsFolder; } }

        public virtual bool IsReleased { get { return false; } }

        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; OnPropertyChanged(nameof(Name)); }
        }

        public virtual bool CanUploadTo { get { return false; } }

        /// <summary>
        /// By default an item that cannot take uploads now is treated as never able to.
        /// </summary>
        public virtual bool EverCanUploadTo { get { return CanUploadTo; } }

        public virtual bool CanDownloadFrom { get { return false; } }

        public virtual bool HasMetadata { get { return false; } }

        public virtual string BaseImageID { get { return null; } }

        public ITagCollection MetadataDefaults { get { return m_metadataDefaults; } }

        public virtual void GetMetadataDefaults(object item = null) { }

        public virtual bool AddToStore() { return false; }

        public virtual bool RemoveFromStore() { return false; }

        public virtual bool ReplaceInStore() { return false; }

        public virtual void Show() { }

        public virtual void Hide() { }

        public virtual void Release(bool force = false) { }

        public virtual void Restore() { }

        /// <summary>
        /// Goes through the StoreParentID setter, so listeners get a StoreParentID change.
        /// </summary>
        public virtual void SetParent(object key) { StoreParentID = key; }

        public virtual void MakeActual() { IsVirtual = false; }

        public virtual void MakeVirtual(bool removeFromStore = true)
        {
            IsVirtual = true;
            // IsVirtual is set before removal, so an overriding RemoveFromStore already sees the
            // item as virtual; passing false keeps the store copy and only flags the item.
            if (removeFromStore)
            {
                RemoveFromStore();
            }
        }
    }
}

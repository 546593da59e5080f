/*
 * Contract for one node in the content tree, backed by storage items that the StorageTypes indexer
 * reaches at one per slot, with events for a store being added or removed. It also carries a
 * parent ID, name and path, child folder and document lists, typed attributes and tag properties,
 * and reports property changes through INotifyPropertyChanged. Hide, Show, Sync, Reset and Copy
 * act on the whole item rather than on one store.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;

using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;

namespace Galsarel.General.Interfaces
{
    public interface IContentItem : INotifyPropertyChanged
    {
        event EventHandler<IStorageItem> StoreAdded;
        event EventHandler<IStorageItem> StoreRemoved;

        Guid ID { get; }

        Guid ParentID { get; set; }

        string Name { get; set; }

        string OverridenDocumentName { get; set; }

        string Document { get; set; }

        bool IsInvisible { get; set; }

        List<string> PathList { get; }

        string Path { get; }

        List<IStorageItem> StorageItems { get; }

        Galsarel.General.Interfaces.ContentAttributes Attributes { get; }

        IStorageItem this[StorageTypes type] { get; set; }

        bool IsSpecialFolder { get; }
        bool IsStream { get; }
        bool IsAccount { get; }

        string SyncProviderName { get; }
        bool IsLink { get; }
        bool IsRoot { get; }
        bool IsFolder { get; }
        bool IsDocument { get; }

        int ChildFolderCountAtLeast { get; set; }
        string RecoveryId { get; set; }

        List<IContentItem> ChildFolders { get; }
        List<IContentItem> ChildDocuments { get; }

        // Methods
        bool Contains(object id);
        bool Contains(StorageTypes storageTypes);
        /// <summary>
        /// FindKey takes a store-side id as object; StorageItems.FindKey matches such an id against
        /// StoreItemID.
        /// </summary>
        IStorageItem FindKey(object id);

        IGeneralProperties GeneralProperties { get; }

        void Reset();
        void Add(IStorageItem store);
        void Remove(IStorageItem store);
        void Hide();
        void Show();

        bool SetParent(object key);

        void Sync();

        bool IsTemporaryHidden { get; set; }
        IContentItem Copy();

    }
}

/*
 * One backing of a content item in a single store, typed by StorageTypes, with a Guid ID for the
 * content tree and object StoreItemID and StoreParentID for the store's own keys. The item can be
 * virtual or actual, released and restored, hidden and shown, and added to, removed from or
 * replaced in its store, with those store calls returning bool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;

namespace Galsarel.General.Interfaces
{
    public interface IStorageItem : INotifyPropertyChanged
    {
        StorageTypes StorageType { get; }

        Guid ID { get; set; }

        Guid ParentID { get; set; }

        List<string> PathList
        {
            get;
        }
        string Path
        {
            get;
        }

        /// <summary>
        /// StorageItems.FindKey matches this value with Equals against the id passed in.
        /// </summary>
        object StoreItemID { get; set; }

        object StoreParentID { get; set; }

        bool IsVirtual { get; }

        bool IsFolder { get; }
        bool IsDocument { get; }     
        bool IsReleased { get; }

        string Name { get; set; }      // The human readable name of this Engage Item.

        bool CanUploadTo { get; }
        bool EverCanUploadTo { get; }
        bool CanDownloadFrom { get; }
        bool HasMetadata { get; }
        string BaseImageID { get; }
        ITagCollection MetadataDefaults { get; }
        void GetMetadataDefaults(object item = null);

        bool AddToStore();
        bool RemoveFromStore();
        bool ReplaceInStore();

        void Show();
        void Hide();

        void Release(bool force = false);
        void Restore();

        void SetParent(object key);
        void MakeActual();
        void MakeVirtual(bool removeFromStore = true);

    }
}

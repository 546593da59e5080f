using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General.Interfaces;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Stored document kept in a personal mail store; loading runs asynchronously and is reported
    /// through the events below.
    /// </summary>
    public interface IPSTDocument : IStorageItem, INotifyPropertyChanged
    {
        /// <summary>
        /// ItemLoadRequested marks the start of a load, then either ItemLoaded or ItemLoadFailed
        /// reports the outcome.
        /// </summary>
        event EventHandler<IContentItem> ItemLoaded;
        event EventHandler<IContentItem> ItemLoadRequested;
        event EventHandler<System.Exception> ItemLoadFailed;

        string SourceItemID { get; set; }

        SourceType SourceItemType { get; set; }

        /// <summary>
        /// Actual Outlook store item
        /// When retrieving from a Storage Model, this is typically null if the storage is a Client Model.
        /// </summary>
        DocumentItem StoreItem { get; set; }

        /// <summary>
        /// True when the document exists only as a record with no backing store item.
        /// </summary>
        bool IsVirtual { get; }

        bool IsLoading { get; }

        bool IsLoaded { get; }

        /// <summary>
        /// Only meaningful once IsLoaded is true; it tells a successful load apart from a failed
        /// one.
        /// </summary>
        bool WasLoadingSuccessful { get; }

        string AttachmentPath { get; set; }

        /// <summary>
        /// Replaces existing attachments by default; pass clearAttachments as false to append
        /// instead. Large files can return ERROR_ATTACHMENT_TOO_LARGE.
        /// </summary>
        Status SetAttachment(string filename, bool deleteAfterAttach = false, bool clearAttachments = true);

        bool Load();

        bool Save();

        void CancelLoad();
    }
}

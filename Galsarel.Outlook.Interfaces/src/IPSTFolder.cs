using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General.Interfaces;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Folder in a personal mail store that mirrors a source folder, which is identified by
    /// SourceItemID and SourceItemType.
    /// </summary>
    public interface IPSTFolder : IStorageItem, INotifyPropertyChanged
    {
        string SourceItemID { get; set; }

        SourceType SourceItemType { get; set; }
        
        /// <summary>
        /// Actual Outlook store item.
        /// When retrieving from a Storage Model, this is typically null if the storage is a Client Model.
        /// </summary>
        Folder StoreItem { get; set; }

        /// <summary>
        /// Marks a folder that stands in the tree without its real content.
        /// </summary>
        bool IsPlaceholderFolder { get; }

        /// <summary>
        /// IsTrimmed reports whether TrimFolder has reduced the folder's content; OverrideTrim lets
        /// a caller keep the full content regardless.
        /// </summary>
        bool IsTrimmed { get; }

        bool OverrideTrim { get; set; }

        bool IsPreviewPaneOn { get; set; }
        
        /// <summary>
        /// Folder home page address; whether it is shown depends on ShowHomePage and
        /// AlwaysShowHomePage.
        /// </summary>
        string HomePage { get; set; }
        
        bool ShowHomePage  { get; set; }
        
        bool AlwaysShowHomePage  { get; set; }
        
        /// <summary>
        /// Child folders are exposed as IContentItem, the same type used for the documents below.
        /// </summary>
        List<IContentItem> ChildFolders { get; }

        /// <summary>
        /// Only child documents that are loaded will be listed.
        /// </summary>
        List<IContentItem> ChildDocuments { get; }

        /// <summary>
        /// Returns false when trimming does not take place.
        /// </summary>
        bool TrimFolder();

        /// <summary>
        /// Will cause a complete reload of the folder in the UI.
        /// </summary>
        /// <param name="preserveLink">
        /// Generally we want to preserve the link when refreshing a folder view. However, when a project
        /// is badged we cannot use the link to preserve the scroll.
        ///</param>
        void RefreshFolderView(bool preserveLink);

        /// <summary>
        /// Documents have different handling when added to a content folder, so a flag is used.
        /// This flag is set only during full refresh operations and cleared on cancellation or completion of full refresh.
        /// </summary>
        bool IsListeningForChildDocuments { get; set; }
        
        /// <summary>
        /// ByLink and Prefix are kept as folder state and must survive a view refresh.
        /// </summary>
        string ByLink { get; set; }
        
        string Prefix { get; set; }
    }
}

using System.Collections.Generic;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;
using Folder = Microsoft.Office.Interop.Outlook.Folder;

namespace Galsarel.Outlook.Content
{
    public class PSTFolder : StorageItemBase, IPSTFolder
    {
        public override StorageTypes StorageType { get { return StorageTypes.Outlook; } }
        public string SourceItemID { get; set; }
        public SourceType SourceItemType { get; set; }
        public Folder StoreItem { get; set; }
        public bool IsPlaceholderFolder { get; set; }
        public bool IsTrimmed { get; private set; }
        public bool OverrideTrim { get; set; }
        public bool IsPreviewPaneOn { get; set; }
        public string HomePage { get; set; }
        public bool ShowHomePage { get; set; }
        public bool AlwaysShowHomePage { get; set; }
        public List<IContentItem> ChildFolders { get; } = new List<IContentItem>();
        public List<IContentItem> ChildDocuments { get; } = new List<IContentItem>();
        public bool TrimFolder() { return false; }
        public void RefreshFolderView(bool preserveLink) { }
        public bool IsListeningForChildDocuments { get; set; }
        public string ByLink { get; set; }
        public string Prefix { get; set; }
        public bool IsOneTimeDiscoveryNode { get; set; }
    }
}

using System.Collections.Generic;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;
using Folder = Microsoft.Office.Interop.Outlook.Folder;
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;

namespace Galsarel.Outlook.Content
{
    /// <summary>
    /// Wraps one Outlook folder of the product's data file for a content item. The folder is made
    /// under its parent's folder (found by StoreParentID) when the content item is added.
    /// </summary>
    public class PSTFolder : StorageItemBase, IPSTFolder
    {
        private const string HiddenProperty = "http://schemas.microsoft.com/mapi/proptag/0x10F4000B";
        private Folder m_StoreItem;
        private string m_homePage;
        private bool m_showHomePage, m_alwaysShowHomePage, m_isHidden;

        public override StorageTypes StorageType { get { return StorageTypes.Outlook; } }

        public string SourceItemID { get; set; }

        public SourceType SourceItemType { get; set; }

        /// <summary>
        /// Setting a folder records its entry ID as StoreItemID, gives it the home page and a
        /// hidden state set before; with event tracking on, the folder's events are handled from
        /// then on.
        /// </summary>
        public Folder StoreItem
        {
            get { return m_StoreItem; }
            set
            {
                lock (m_pstLock)
                {
                    m_StoreItem = value;
                    StoreItemID = value?.EntryID;
                    ApplyWebView();
                    if (m_isHidden)
                    {
                        IsHidden = true;
                    }
                    if (value != null && HostAddIn.TrackEvents)
                    {
                        new Galsarel.Outlook.EventHandlers.FolderEventHandlers(value);
                    }
                }
                OnPropertyChanged(nameof(StoreItem));
            }
        }

        public override bool IsFolder { get { return true; } }

        public override bool IsReleased { get { return m_StoreItem == null && StoreItemID != null; } }

        public bool IsPlaceholderFolder { get; set; }

        public bool IsTrimmed { get; private set; }

        public bool OverrideTrim { get; set; }

        public bool IsPreviewPaneOn { get; set; }

        public string HomePage
        {
            get { return m_homePage; }
            set { m_homePage = value; ApplyWebView(); }
        }

        public bool ShowHomePage
        {
            get { return m_showHomePage; }
            set { m_showHomePage = value; ApplyWebView(); }
        }

        public bool AlwaysShowHomePage
        {
            get { return m_alwaysShowHomePage; }
            set { m_alwaysShowHomePage = value; ApplyWebView(); }
        }

        /// <summary>
        /// The Outlook folder's web view: the home page, shown when it is switched on or always shown.
        /// </summary>
        private void ApplyWebView()
        {
            var folder = m_StoreItem;
            if (folder != null)
            {
                folder.WebViewURL = m_homePage;
                folder.WebViewOn = m_showHomePage || m_alwaysShowHomePage;
            }
        }

        public List<IContentItem> ChildFolders
        {
            get { return ContentManager.Instance.Contains(ID) ? ContentManager.Instance[ID].ChildFolders : new List<IContentItem>(); }
        }

        public List<IContentItem> ChildDocuments
        {
            get { return ContentManager.Instance.Contains(ID) ? ContentManager.Instance[ID].ChildDocuments : new List<IContentItem>(); }
        }

        public bool IsListeningForChildDocuments { get; set; }

        /// <summary>
        /// A folder that only lies on the path to a stream location: the Outlook folder's hidden
        /// MAPI property.
        /// </summary>
        public bool IsHidden
        {
            get { return m_isHidden; }
            set { m_isHidden = value; m_StoreItem?.PropertyAccessor.SetProperty(HiddenProperty, value); }
        }

        public override void Hide() { IsHidden = true; }

        public override void Show() { IsHidden = false; }

        public string ByLink { get; set; }

        public string Prefix { get; set; }

        /// <summary>
        /// A folder under One-time discovery, removed once its upload is done.
        /// </summary>
        public bool IsOneTimeDiscoveryNode { get; set; }

        /// <summary>
        /// Nothing is trimmed from the folders here, so there is nothing to report.
        /// </summary>
        public bool TrimFolder()
        {
            return false;
        }

        /// <summary>
        /// Shows the folder again when it is the explorer's current folder.
        /// </summary>
        public void RefreshFolderView(bool preserveLink)
        {
            var explorer = HostAddIn.ActiveExplorer;
            if (m_StoreItem != null && explorer != null && explorer.CurrentFolder != null && explorer.CurrentFolder.EntryID == m_StoreItem.EntryID)
            {
                explorer.CurrentFolder = m_StoreItem;
            }
        }

        /// <summary>
        /// The folder is made in the parent's Outlook folder, or the one of that name there is
        /// taken; its name starts with its prefix (account, site, subsite, folder or link).
        /// </summary>
        public override bool AddToStore()
        {
            lock (m_pstLock)
            {
                if (m_StoreItem != null)
                {
                    return true;
                }
                MAPIFolder parentFolder = GetParentFolder();
                if (parentFolder == null)
                {
                    return false;
                }
                ApplyPrefix();
                MAPIFolder folder = null;
                foreach (MAPIFolder child in parentFolder.Folders)
                {
                    if (child.Name == Name)
                    {
                        folder = child;
                        break;
                    }
                }
                StoreItem = (Folder)(folder ?? parentFolder.Folders.Add(Name));
                StoreParentID = parentFolder.EntryID;
            }
            return true;
        }

        private void ApplyPrefix()
        {
            if (!string.IsNullOrEmpty(Prefix) && !Name.StartsWith(Prefix))
            {
                Name = Prefix + Name;
            }
        }

        /// <summary>
        /// The Outlook folder takes the folder's name (renamed in the engine), with its prefix.
        /// </summary>
        public override bool ReplaceInStore()
        {
            lock (m_pstLock)
            {
                if (m_StoreItem == null)
                {
                    return false;
                }
                ApplyPrefix();
                m_StoreItem.Name = Name;
            }
            return true;
        }

        /// <summary>
        /// The names of the folders from its account's folder (the site's, under Accounts) down to
        /// this one, prefixes taken out: its parent folder's path, then its own name. A top folder
        /// (Accounts), under the data file's root (its own parent) or under no folder the content
        /// tree holds, has none.
        /// </summary>
        public override List<string> PathList
        {
            get
            {
                var parent = ContentManager.Instance.Contains(StoreParentID) ? ContentManager.Instance[StoreParentID]?[StorageTypes.Outlook] as PSTFolder : null;
                if (parent == null || StoreParentID.Equals(parent.StoreParentID))
                {
                    return new List<string>();
                }
                List<string> path = parent.PathList;
                path.Add(string.IsNullOrEmpty(Prefix) ? Name : Name.Replace(Prefix, string.Empty));
                return path;
            }
        }

        /// <summary>
        /// The folder moves into the Outlook folder of its parent (found by StoreParentID).
        /// </summary>
        public bool MoveInStore()
        {
            lock (m_pstLock)
            {
                MAPIFolder parentFolder = GetParentFolder();
                if (m_StoreItem == null || parentFolder == null)
                {
                    return false;
                }
                if (m_StoreItem.Parent.EntryID != parentFolder.EntryID)
                {
                    m_StoreItem.MoveTo(parentFolder);
                }
                StoreParentID = parentFolder.EntryID;
            }
            return true;
        }

        private MAPIFolder GetParentFolder()
        {
            MAPIFolder parentFolder = null;
            IContentItem parentItem = null;
            if (StoreParentID != null && ContentManager.Instance.TryGet(StoreParentID, ref parentItem) && parentItem.Contains(StorageTypes.Outlook))
            {
                parentFolder = (parentItem[StorageTypes.Outlook] as IPSTFolder).StoreItem;
            }
            if (parentFolder == null && StoreParentID is string)
            {
                parentFolder = HostAddIn.GetMapiSession().GetFolderFromID((string)StoreParentID);
            }
            return parentFolder;
        }

        public override bool RemoveFromStore()
        {
            lock (m_pstLock)
            {
                var folder = m_StoreItem;
                if (folder == null)
                {
                    return false;
                }
                StoreItem = null;
                folder.Delete();
            }
            return true;
        }
    }
}

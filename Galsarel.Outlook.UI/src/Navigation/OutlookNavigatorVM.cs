using System.Collections.Generic;
using System.Windows.Input;
using Galsarel.General.Commands;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Outlook.UI.Navigation
{
    /// <summary>
    /// Opened when the user selects a folder that has no Outlook folder of its own: lists the
    /// folders under Root; Go switches the explorer to the chosen folder's Outlook folder, Cancel
    /// back to the folder the user came from (Previous, an Outlook entry id). Either closes View.
    /// </summary>
    public class OutlookNavigatorVM
    {
        public OutlookNavigator View { get; set; }

        public IContentItem Root { get; set; }

        public string Previous { get; set; }

        public List<IContentItem> Folders
        {
            get { return Root == null ? new List<IContentItem>() : Root.ChildFolders; }
        }

        public IContentItem Selected { get; set; }

        public ICommand GoCommand
        {
            get { return new SimpleCommand(e => { if (GoTo(Selected)) { View.Close(); } }); }
        }

        public ICommand CancelCommand
        {
            get { return new SimpleCommand(e => { GoBack(); View.Close(); }); }
        }

        /// <summary>
        /// Switches the explorer to the item's Outlook folder; false when the item has none.
        /// </summary>
        public bool GoTo(IContentItem item)
        {
            IPSTFolder folder = item != null && item.Contains(StorageTypes.Outlook) ? item[StorageTypes.Outlook] as IPSTFolder : null;
            if (folder == null || folder.StoreItem == null)
            {
                return false;
            }
            HostAddIn.ActiveExplorer.CurrentFolder = folder.StoreItem;
            return true;
        }

        /// <summary>
        /// Switches the explorer back to the folder with entry id Previous, when there is one.
        /// </summary>
        public void GoBack()
        {
            if (!string.IsNullOrEmpty(Previous))
            {
                HostAddIn.ActiveExplorer.CurrentFolder = HostAddIn.GetMapiSession().GetFolderFromID(Previous);
            }
        }
    }
}

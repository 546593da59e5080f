using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.SendPlusFile
{
    public partial class SendPlusFileManager
    {
        /// <summary>
        /// Watches a sent folder: each item added to it goes to Items_ItemAdd. The Items
        /// collection is kept so its event stays wired.
        /// </summary>
        private bool AddFolderToSentItemsMonitors(MAPIFolder folder)
        {
            MapiCollectionInfo info = new MapiCollectionInfo { Folder = folder, Collection = folder.Items };
            info.Collection.ItemAdd += Items_ItemAdd;
            _sentItemsInfo.Add(info);
            return true;
        }
    }
}

/*
 * Describes one Outlook folder linked to a site list, handing out its site and list IDs in braced
 * upper-case form.
 */
namespace ContributorAdminConsoleConnector.Classes
{
    /**
     * Outlook folder configuration info.
     */
    public class OutlookFolderConfig
    {
        private string _webID = null;
        public string WebID
        {
            // The raw value is kept and reshaped on each read, so "ab-cd" set here reads back as
            // "{AB-CD}".
            get { return GeneralUtils.ParseGUIDForXmlOutput(_webID); }
            set { _webID = value; }
        }

        private string _listID = null;
        public string ListID 
        {
            get { return GeneralUtils.ParseGUIDForXmlOutput(_listID);}
            set { _listID = value;} 
        }

        public int FolderID { get; set; }
        public bool ShowOfflineView { get; set; }
        public string OnlineURL { get; set; }
        public string FolderName { get; set; }
        public string ParentFolder { get; set; }
    }
}

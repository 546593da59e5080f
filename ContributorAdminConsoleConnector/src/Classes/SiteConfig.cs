using System.Collections.Generic;

namespace ContributorAdminConsoleConnector.Classes
{
    /** 
     * Site set for library management
     */
    public class SiteConfig
    {
        private string _webID;
        public string WebID
        {
            // Always returned as "{UPPER-CASE}" whatever form was set; null if no WebID was set.
            get { return _webID == null ? null : GeneralUtils.ParseGUIDForXmlOutput( _webID ); }
            set { _webID = value; }
        }

        public string Url { get; set; }
        public string Title { get; set; }
        public bool SyncAllLists { get; set; }

        private List<ListConfig> _lists = new List<ListConfig>();
        /// <summary>
        /// Read-only; callers change the contents and never replace the list.
        /// </summary>
        public List<ListConfig> Lists
        {
            get { return _lists; }
        }

        private List<OutlookFolderConfig> _outlookfolders = new List<OutlookFolderConfig>();
        public List<OutlookFolderConfig> OutlookFolders
        {
            get { return _outlookfolders; }
        }
    }
}

/*
 * Holds one document library's sync settings, with its chosen folder trees and views kept in lists
 * owned by the object.
 */
using System.Collections.Generic;

namespace ContributorAdminConsoleConnector.Classes
{
    /**
     * List (document library) configuration
     */
    public class ListConfig
    {
        private string _listID = null;

        public string ListID { 
            // Only reading reshapes the ID: a stored "ab-cd" comes back as "{AB-CD}", while the
            // raw value stays as set.
            get { return GeneralUtils.ParseGUIDForXmlOutput( _listID ); } 
            set { _listID = value; } 
        }
        public string Title { get; set; }
        public bool SyncEnabled { get; set; }
        public SyncDirection SyncDirection { set; get; }

        public bool SyncAllFolders { get; set; }
        public string DefaultPropertyXMLSettings { get; set; }  // not actual settings, these are preserved for CAC but, we don't process them.
        
        /// <summary>
        /// Both lists exist from construction and have no setter, so callers add to them in place
        /// instead of replacing them.
        /// </summary>
        public List<FolderConfig> SyncFolders { get { return _folders; } }
        public List<ViewConfig> SyncViews { get { return _views; } }

        private List<FolderConfig> _folders = new List<FolderConfig>();
        private List<ViewConfig> _views = new List<ViewConfig>();
    }
}

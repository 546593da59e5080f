using System.Collections.Generic;

namespace ContributorAdminConsoleConnector.Classes
{
    /**
     * Folder within a list (that roughly matches a WSS folder in configuration data)
     */
    public class FolderConfig
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public string ServerID { get; set; }
        public int FolderID { get; set; }
        public string DefaultPropertyXMLSettings { get; set; }  // not actual settings, these are preserved for CAC but, we don't process them.
        /// <summary>
        /// Child folders nest recursively to match the folder tree.
        /// </summary>
        public List<FolderConfig> ChildFolders { get { return _folders; } }

        private List<FolderConfig> _folders = new List<FolderConfig>();
    }
}

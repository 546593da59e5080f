using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using ContributorAdminConsoleConnector.Classes;

namespace ContributorAdminConsoleConnector.Managers
{
    /// <summary>
    /// Builds one offline sync configuration file per site: a QuasadexSites root holding a single Site
    /// element with its lists, folders, views, default metadata and mail folders.
    /// </summary>
    public class ExportManager
    {
        private static readonly Logger _logger = LogManager.GetLogger();
        /// <summary>
        /// Created eagerly with the type, so every caller of GetInstance shares this one instance.
        /// </summary>
        private static ExportManager _Instance = new ExportManager();

        #region Config file tags

        /// <summary>
        /// Element and attribute names read by the desktop client; renaming any of them changes the
        /// file format it expects.
        /// </summary>
        private class SiteConfigTags
        {
            internal const string QUASADEX_SITES = "QuasadexSites";
            internal const string SITE = "Site";
            internal const string URL = "Url";
            internal const string WEB_ID = "WebID";
            internal const string LIST = "List";
            internal const string TITLE = "Title";
            internal const string LIST_ID = "ListID";
            internal const string SYNC_STATE = "SyncState";
            internal const string SYNC_ALL = "SyncAll";
            internal const string SYNC_PARTIAL = "SyncPartial";
            internal const string SYNC_DIRECTION = "SyncDirection";
            internal const string UPLOAD_ONLY = "UploadOnly"; //This is used when we push 'further' down in context (e.g. Offline ColSys is hidden form user on a library)
            internal const string TWO_WAY = "TwoWay"; //This is used when we push 'same' or above context (e.g. Offline ColSys is visible form user on a library, or site)
            internal const string VIEW = "View";
            internal const string VIEW_ID = "ViewID";
            internal const string FOLDER = "Folder";
            internal const string FOLDER_ID = "FolderID";
            internal const string ORIGINAL_PATH = "FolderPath";
            internal const string OUTLOOK = "Outlook";
            internal const string OUTLOOK_SHOW_OFFLINE = "Offline";
            internal const string OUTLOOK_ONLINE_URL = "OnlineUrl";
            internal const string OUTLOOK_FOLDER = "Folder";
            internal const string OUTLOOK_FOLDER_NAME = "Name";
            internal const string OUTLOOK_PARENT_FOLDER_NAME = "ParentName";
            internal const string DEFAULT_METADATA = "DefaultMetadata";
        internal const string NAME = "Name";
        }

        #endregion

        public static ExportManager GetInstance()
        {
            return _Instance;
        }

        /// <summary>
        /// Export a SharePoint site definition to an offline client
        /// configuration file.
        /// </summary>
        /// <param name="site">The site to export.</param>
        /// <param name="exportPath">The path to create the file in (this way the exported site file may be tested without impacting
        /// the live system (has exportPath=null)</param>
        public void ExportSiteConfigFile(SiteConfig site, string exportPath = null)
        {
            //Null means use production path as site config must be placed here by colconnector
            if (exportPath == null)
            {
                // Only the default path is checked; a caller-supplied exportPath is used as given,
                // with no directory creation.
                exportPath = InitializeExportPath(site.Title);
                if (exportPath == null)
                {
                    // Path setup failed and was already logged, so no file is written.
                    return;
                }
            }

            //Export the site to xml    
            _logger.Info("Started exporting the site config file: '" + exportPath + "'");

            XmlDocument doc = new XmlDocument();
            // The root element is created empty; AppendSiteElement adds exactly one Site under it.
            doc.LoadXml("<" + SiteConfigTags.QUASADEX_SITES + "/>");

            _logger.Debug("Exporting xml elements");
            AppendSiteElement(doc, site);

            //Save the file to disk
            _logger.Debug("Saving file");
            try
            {
                // FileMode.Create truncates an existing file, so a rerun replaces the earlier
                // export for the same site title.
                using (FileStream stream = File.Open(exportPath, FileMode.Create))
                {
                    XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                    writer.Formatting = Formatting.Indented;
                    doc.Save(writer);
                    writer.Close();
                }
            }
            catch (Exception exc)
            {
                // Save errors are logged and swallowed, so callers never see an exception from the
                // write itself.
                _logger.Error(exc, "Error while saving the file: '" + exportPath + "'");
                return;
            }
            _logger.Info("Finished exporting the site config file: '" + exportPath + "'");
        }

        private string InitializeExportPath(string filename)
        {
            // Files are named after the site title, so two sites with the same escaped title
            // overwrite each other's file.
            filename = "AdminPush_" + IOHelper.EscapeInvalidFileNameChars(filename);

            _logger.Debug("Initializing export path for file: '" + filename + "'");

            /* Starting from 3.5, configuration files are pushed in Config/Sites
             * in the user profile dir (not the colconnector dir as this gets uninstalled by auto-upgrade)
             */                        
            string path = null;
            try
            {
                // Placed under the user's local application data rather than the install folder,
                // which auto-upgrade removes.
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\GalsarelOfflineClient\\Config\\Sites";

                // Create the target directory if it doesn't already exist.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // For example, title "Team Test" gives
                // ...\GalsarelOfflineClient\Config\Sites\AdminPush_<escaped title>.xml.
                path = path + "\\" + filename + ".xml";
            }
            catch (Exception exc)
            {
                _logger.Error(exc, "Failed to initialize config file export path.");
                // A null return tells ExportSiteConfigFile to skip the export.
                path = null;
            }
            return path;
        }

        /// <summary>
        /// Element order under Site is Url, Title, optional WebID, SyncState, then the lists, then
        /// Outlook.
        /// </summary>
        private void AppendSiteElement(XmlDocument doc, SiteConfig site)
        {
            _logger.Debug("Appending Site element for '" + site.Title + "' site");

            //Create Site element
            XmlNode siteNode = doc.CreateElement(SiteConfigTags.SITE);
            doc.DocumentElement.AppendChild(siteNode);

            //Create URL element
            XmlNode urlNode = doc.CreateElement(SiteConfigTags.URL);
            urlNode.InnerText = site.Url;
            siteNode.AppendChild(urlNode);

            //Create title
            XmlNode titleNode = doc.CreateElement(SiteConfigTags.TITLE);
            siteNode.AppendChild(titleNode);
            titleNode.InnerText = site.Title;

            //Create WebID element (if needed)
            if (site.WebID != null && site.WebID.Length > 0)
            {
                // WebID is written only when non-empty; AppendOutlookElement still compares folder
                // WebIDs against this value.
                XmlNode webIdNode = doc.CreateElement(SiteConfigTags.WEB_ID);
                webIdNode.InnerText = site.WebID;
                siteNode.AppendChild(webIdNode);
            }

            //Create Sync State element
            XmlNode syncNode = doc.CreateElement(SiteConfigTags.SYNC_STATE);
            // With SyncAll no List elements are written, because every list on the site is synced.
            syncNode.InnerText = site.SyncAllLists ? SiteConfigTags.SYNC_ALL : SiteConfigTags.SYNC_PARTIAL;
            siteNode.AppendChild(syncNode);

            //For synced lists define them
            if (!site.SyncAllLists)
            {
                foreach (ListConfig list in site.Lists)
                {
                    // Lists with SyncEnabled false are left out of the file entirely.
                    if (list.SyncEnabled)
                    {
                        AppendListElement(doc, siteNode, list);
                    }
                }
            }

            //New in 3.5.5 - if the site is synced and folders exist, push outlook info
            if (site.OutlookFolders.Count > 0)
            {
                AppendOutlookElement(doc, siteNode, site);
            }
        }

        private void AppendListElement(XmlDocument doc, XmlNode siteNode, ListConfig list)
        {
            _logger.Debug("Appending List element for '" + list.Title + "' list");

            //Create List element
            XmlNode listNode = doc.CreateElement(SiteConfigTags.LIST);
            siteNode.AppendChild(listNode);

            //Create Title element
            XmlNode titleNode = doc.CreateElement(SiteConfigTags.TITLE);
            listNode.AppendChild(titleNode);
            titleNode.InnerText = list.Title;

            //Create List ID element
            XmlNode idNode = doc.CreateElement(SiteConfigTags.LIST_ID);
            idNode.InnerText = list.ListID;
            listNode.AppendChild(idNode);

            //Create Sync State element
            XmlNode syncNode = doc.CreateElement(SiteConfigTags.SYNC_STATE);
            // Appended empty here and filled in below, after the folder and view rules are known.
            listNode.AppendChild(syncNode);

            //Create Sync Direction element
            XmlNode directionNode = doc.CreateElement(SiteConfigTags.SYNC_DIRECTION);
            listNode.AppendChild(directionNode);
            // Anything other than TwoWay is written as UploadOnly.
            directionNode.InnerText = list.SyncDirection == SyncDirection.TwoWay ? SiteConfigTags.TWO_WAY : SiteConfigTags.UPLOAD_ONLY;

            //If not sync all, but there are no child folders of the list, then we should sync ALL folders and ignore the 'root' folder
            //When you have a synced list with unsynced subfolders in the list, it pushes down the unsynced subfolders and
            //the connector syncs down their contents. This is because we do not have live data, and upgrade old connectors so they
            //don't crash we are adding this change, which is also okay as you can set individual folders to unsync'ed for new connectors
            bool syncAll = list.SyncAllFolders && list.SyncViews.Count == 0;
            // A list that syncs all folders but has views is marked SyncPartial, so its views
            // limit what is synced.
            syncNode.InnerText = (syncAll ? SiteConfigTags.SYNC_ALL : SiteConfigTags.SYNC_PARTIAL);

            //If not sync all then add folder metadata for folders
            if (!list.SyncAllFolders)
            {
                // Folder elements are written only for partial-folder lists; SyncAll lists rely on
                // the SyncState alone.
                foreach (FolderConfig folder in list.SyncFolders)
                {
                    AppendFolderElement(doc, listNode, folder);
                }
            }

            //New in 3.5.4 - push versions of list
            foreach (ViewConfig view in list.SyncViews)
            {
                AppendViewElement(doc, listNode, view);
            }

            //Metadata for list and folders
            AppendMetadataElements(doc, listNode, list);
        }

        private void AppendFolderElement(XmlDocument doc, XmlNode listNode, FolderConfig folder)
        {
            _logger.Debug("Appending Folder element for '" + folder.Name + "' folder");

            //Create Folder element
            XmlNode folderNode = doc.CreateElement(SiteConfigTags.FOLDER);
            listNode.AppendChild(folderNode);

            //Create Path element
            XmlNode pathNode = doc.CreateElement(SiteConfigTags.ORIGINAL_PATH);
            folderNode.AppendChild(pathNode);
            pathNode.InnerText = GeneralUtils.CombineUrls(folder.Path, folder.Name);

            //Create FolderID element
            XmlNode idNode = doc.CreateElement(SiteConfigTags.FOLDER_ID);
            folderNode.AppendChild(idNode);

            //Ensure folder id gets exported
            idNode.InnerText = folder.ServerID;
        }

        private void AppendViewElement(XmlDocument doc, XmlNode listNode, ViewConfig view)
        {
            _logger.Debug("Appending View element for '" + view.DisplayName + "' view");

            //Create View element
            XmlNode viewNode = doc.CreateElement(SiteConfigTags.VIEW);
            listNode.AppendChild(viewNode);

            //Create Title element
            XmlNode titleNode = doc.CreateElement(SiteConfigTags.TITLE);
            viewNode.AppendChild(titleNode);
            titleNode.InnerText = view.DisplayName;

            //Create ViewID element
            XmlNode idNode = doc.CreateElement(SiteConfigTags.VIEW_ID);
            viewNode.AppendChild(idNode);
            idNode.InnerText = view.ViewID;
        }

        private void AppendMetadataElements(XmlDocument doc, XmlNode listNode, ListConfig list)
        {
            _logger.Debug("Appending Metadata element for '" + list.Title + "' list");

            //Create Metadata element
            int nodeCount = 0;
            // Built detached and attached only if at least one List or Folder child was added, so
            // lists with no metadata get no DefaultMetadata element.
            XmlNode metadataNode = doc.CreateElement(SiteConfigTags.DEFAULT_METADATA);
            string listXml = list.DefaultPropertyXMLSettings;
            if (listXml != null && listXml.Length > 0)
            {
                try
                {
                    XmlNode childNode = doc.CreateElement("List");
                    // The stored setting is parsed as an XML fragment; malformed XML throws and
                    // the catch drops only this List child.
                    childNode.InnerXml = listXml;
                    metadataNode.AppendChild(childNode);
                    nodeCount++;
                }
                catch { }
            }

            // Walks every folder tree under SyncFolders, whatever the list's SyncAllFolders value.
            foreach (FolderConfig folder in list.SyncFolders)
            {
                AppendFolderMetadataElement(doc, metadataNode, folder, ref nodeCount);
            }

            if (nodeCount > 0)
            {
                listNode.AppendChild(metadataNode);
            }
        }

        /// <summary>
        /// Recursive: nodecount is passed by ref so the caller sees how many Folder children were
        /// added across the whole tree.
        /// </summary>
        private void AppendFolderMetadataElement(XmlDocument doc, XmlNode metadataNode, FolderConfig folder, ref int nodecount)
        {

            _logger.Debug("Appending Metadata element for '" + folder.Name + "' folder");

            //Only export metadata if not root as we do not support it.
            // Note: Desktop always has FolderID of 0 This is the folderSyncState which contains the metadata (//affects2007)
            string metadataXml = folder.DefaultPropertyXMLSettings;
            // A FolderID of 0 or less is treated as the root, so root folders never get a metadata
            // entry.
            if (metadataXml != null && metadataXml.Length > 0 && folder.FolderID > 0)
            {
                try
                {
                    XmlNode childNode = doc.CreateElement("Folder");

                    XmlAttribute nameValue = doc.CreateAttribute(SiteConfigTags.NAME);
                    nameValue.Value = folder.Name;
                    childNode.Attributes.Append(nameValue);

                    XmlAttribute folderIdValue = doc.CreateAttribute("FolderID");
                    folderIdValue.Value = folder.FolderID.ToString();
                    childNode.Attributes.Append(folderIdValue);

                    // Attributes are set before InnerXml; malformed metadata throws and the catch
                    // drops this folder only, while its children are still visited.
                    childNode.InnerXml = metadataXml;
                    metadataNode.AppendChild(childNode);
                    nodecount++;
                }
                catch { }
            }

            //Process child folders (n.b. this code still inspects non-sync'ed folders
            //but will not push a duplicate of the metadata node (if it exists) in these cases
            foreach (FolderConfig child in folder.ChildFolders)
            {
                AppendFolderMetadataElement(doc, metadataNode, child, ref nodecount);
            }
        }

        /// <summary>
        /// Writes one Outlook element holding one Folder per mail folder whose WebID equals the
        /// site's, created lazily so a site with no matches gets none.
        /// </summary>
        private void AppendOutlookElement(XmlDocument doc, XmlNode siteNode, SiteConfig site)
        {
            XmlNode outlookNode = null;

            foreach (OutlookFolderConfig folder in site.OutlookFolders)
            {
                //We should only push outlook folders which are part of this site
                if (folder.WebID == site.WebID)
                {
                    //If this is the first folder...
                    if (outlookNode == null)
                    {
                        //Create Outlook element
                        outlookNode = doc.CreateElement(SiteConfigTags.OUTLOOK);
                        siteNode.AppendChild(outlookNode);
                    }

                    _logger.Debug("Appending Outlook Folder element for '" + folder.FolderName + "' folder");

                    XmlNode folderNode = doc.CreateElement(SiteConfigTags.OUTLOOK_FOLDER);
                    outlookNode.AppendChild(folderNode);

                    XmlNode listIDNode = doc.CreateElement(SiteConfigTags.LIST_ID);
                    folderNode.AppendChild(listIDNode);
                    listIDNode.InnerText = folder.ListID;

                    XmlNode nameNode = doc.CreateElement(SiteConfigTags.OUTLOOK_FOLDER_NAME);
                    folderNode.AppendChild(nameNode);
                    // The name is escaped like a file name because the client uses it as a mail
                    // folder name.
                    nameNode.InnerText = IOHelper.EscapeInvalidFileNameChars(folder.FolderName);

                    // A null ParentFolder passes this check and is written as an empty element.
                    if (folder.ParentFolder != "")
                    {
                        //NOTE: If the folder is not found as specified for some reason when this element is missing we AREN'T going to 
                        //create a rule for the view since there is a big difference between a folder always appearing in Inbox, and
                        //always appearing somewhere else, where as 'further' back up 
                        //the hierarchy is not a significant difference , thus rules are easier to create for Inbox with fewer reliability concerns
                        XmlNode parentNameNode = doc.CreateElement(SiteConfigTags.OUTLOOK_PARENT_FOLDER_NAME);
                        folderNode.AppendChild(parentNameNode);
                        parentNameNode.InnerText = folder.ParentFolder;
                    }

                    XmlNode offlineNode = doc.CreateElement(SiteConfigTags.OUTLOOK_SHOW_OFFLINE);
                    folderNode.AppendChild(offlineNode);
                    // Written as the .NET bool text, "True" or "False".
                    offlineNode.InnerText = folder.ShowOfflineView.ToString();

                    // OnlineUrl is written only when the offline view is hidden.
                    if (!folder.ShowOfflineView) //online OR hidden
                    {
                        XmlNode onlineNode = doc.CreateElement(SiteConfigTags.OUTLOOK_ONLINE_URL);
                        folderNode.AppendChild(onlineNode);
                        onlineNode.InnerText = folder.OnlineURL;
                    }
                }
            }
        }

        #region Unit Tests

        /// <summary>
        /// Writes to the live export path, because no exportPath is passed.
        /// </summary>
        public void Test_ExportConfigSite()
        {
            SiteConfig cfg = new SiteConfig();
            cfg.Url = "http://sharepoint.example/TeamTest";
            cfg.Title = "Team Test";
            cfg.WebID = "{493BFC43-F601-4E97-B56B-A2976CB9D7F9}";
            cfg.SyncAllLists = false;

            ListConfig listConfig = new ListConfig();
            cfg.Lists.Add(listConfig);
            listConfig.Title = "Shared Documents";
            listConfig.ListID = "{3456CB9C-B674-40B4-A9F1-8521AA984815}";
            listConfig.SyncEnabled = true;
            listConfig.SyncDirection = SyncDirection.TwoWay;
            listConfig.SyncAllFolders = true;

            OutlookFolderConfig ofc = new OutlookFolderConfig();
            cfg.OutlookFolders.Add(ofc);
            ofc.ListID = "{3456CB9C-B674-40B4-A9F1-8521AA984815}";
            ofc.FolderName = "Team Test - Shared Documents";
            ofc.WebID = cfg.WebID;
            ofc.ListID = listConfig.ListID;
            ofc.ShowOfflineView = false;
            ofc.OnlineURL = "http://sharepoint.example/TeamTest/Shared%20Documents";

            OutlookFolderConfig ofc2 = new OutlookFolderConfig();
            cfg.OutlookFolders.Add(ofc2);
            ofc2.ListID = "{3456CB9C-B674-40B4-A9F1-8521AA984815}";
            ofc2.FolderName = "Team Test - Shared Documents-1";
            ofc2.WebID = cfg.WebID;
            ofc2.ListID = listConfig.ListID;
            ofc2.ShowOfflineView = true;

            this.ExportSiteConfigFile(cfg);
        }

        #endregion
    }
}

/*
 * Listens for local-settings-updated messages and reacts to two keys. A change to UploadMode is
 * broadcast again with the stored value. A change to UseWebView sets the home-page flag on the
 * qualifying PST folders and, if the value really changed, makes the Outlook explorer reload its
 * current folder. SetupLocalSettings loads the stored settings, declares each setting with its
 * category, defaults and description, runs a versioned step that adds names to the folder
 * blacklist, saves, and then gives the two diagnostics filters to the loggers.
 * SetupHtmlPageLocalSettings separately records home-page paths that come from the HTML page
 * manager.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Hermes.Content;
using Galsarel.Diagnostics.Client;
using Galsarel.Outlook.Content;
using System.Web.Script.Serialization;

namespace Galsarel.AddIn
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Holds no fields of its own; all state lives in the LocalSettings, ContentManager and
    /// HtmlPageManager singletons, and changes reach this class only through the messenger
    /// subscription made in the constructor.
    /// </summary>
    public class AddInLocalSettings
    {
        /// <summary>
        /// Subscribing here means any instance starts handling LocalSettingsUpdated broadcasts for
        /// the Plugin target as soon as it is created, before either setup method has run.
        /// </summary>
        public AddInLocalSettings() { 
            ViewMessenger.Register(ViewTarget.Plugin, MessageReceived, ViewMessage.LocalSettingsUpdated);
        }

        /// <summary>
        /// Only LocalSettingsUpdated is acted on; any other message that reaches this handler falls
        /// through the switch and is ignored.
        /// </summary>
        void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            var message = e.Message;
            switch (message)
            {
                case ViewMessage.LocalSettingsUpdated:
                    this.ProcessSettingChange(e.Data);
                    break;
            }
        }

        /// <summary>
        /// Payloads that are not a SettingsChangedMessage, and settings other than UploadMode and
        /// UseWebView, are ignored without any error.
        /// </summary>
        private void ProcessSettingChange(object data)
        {
            //Process settings with special handling that need to ignore events.
            if (data is SettingsChangedMessage)
            {
                var settingsChanged = data as SettingsChangedMessage;
                switch (settingsChanged.Setting)
                {
                    // The broadcast reads the value back from LocalSettings rather than using the
                    // message's NewValue, with "Copy" as the fallback when the setting has no
                    // value.
                    case "UploadMode":
                        //Get the current value and send a message.
                        ViewMessenger.Broadcast(ViewMessage.UploadSettingsChanged, LocalSettings.Value("UploadMode", "Copy"));
                        break;
                    case "UseWebView":
                        // Read once before the loop so that every folder gets the same value;
                        // false is used when the setting is missing.
                        bool isWebVisible = LocalSettings.Value<bool>("UseWebView", false);
                        // Walks every registered content item, not only the one being viewed, so
                        // that all qualifying folders change together.
                        foreach (var content in ContentManager.Instance.Items)
                        {
                            // An item counts as a subsite only when it has a Cache entry whose
                            // sync engine item reports IsSubSite; items with no cache entry stay
                            // non-sites.
                            bool isSite = false;
                            if (content.Contains(StorageTypes.Cache))
                            {
                                var iEngine = content[StorageTypes.Cache] as SyncEngineItem;
                                isSite = iEngine.IsSubSite;
                            }
                            // Backstage folders, items with no Storage entry, subsites and stream
                            // items are all skipped, so only the remaining PST folders get the new
                            // ShowHomePage value.
                            if (!content.Attributes.ContainsType(AttributeTypes.BackstageFolder) && content.Contains(StorageTypes.Storage) && !isSite && !content.IsStream)
                            {
                                PSTFolder iPst = content[StorageTypes.Storage] as PSTFolder;
                                iPst.ShowHomePage = isWebVisible;
                            }
                        }
                        // The flags above are set even when the value did not change, but the
                        // explorer reload only happens on a real change, because the reload
                        // navigates the visible view away and back.
                        if (settingsChanged.OldValue != settingsChanged.NewValue)
                        {
                            this.RefreshCurrentFolderView();
                        }
                        break;
                }
            }
        }

        //Hack until dock pane issue is resolved. Reload the current folder view.

        public void RefreshCurrentFolderView()
        {
            // The item stored under Guid.Empty supplies the PST folder used as a temporary
            // navigation target; with no such item the method does nothing.
            if (ContentManager.Instance.Contains(Guid.Empty))
            {
                IContentItem item = ContentManager.Instance[Guid.Empty];
                if (item != null)
                {
                    // StoreItem of the root item's PST folder is the folder the explorer is sent
                    // to briefly, so that it leaves the current folder.
                    Outlook.Folder selectedRoot = (item[StorageTypes.Storage] as PSTFolder).StoreItem;
                    Outlook.Explorer explorer = Galsarel.Outlook.Interfaces.HostAddIn.ActiveExplorer;
                    // No active explorer means no visible folder view to reload, so nothing
                    // happens.
                    if (explorer != null)
                    {
                        Outlook.MAPIFolder selectedFolder = explorer.CurrentFolder;
                        // Only folders that ContentManager knows by their EntryID are reloaded;
                        // ordinary mailbox folders in the view are left untouched.
                        if (ContentManager.Instance.Contains(selectedFolder.EntryID))
                        {
                            // Setting the root folder and then the original folder makes Outlook
                            // rebuild the view, so the new ShowHomePage state is shown. The order
                            // matters: reversing it would leave the user on the root folder.
                            explorer.CurrentFolder = selectedRoot;
                            explorer.CurrentFolder = selectedFolder;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Root page path is used for the root, special and favorites home pages, and the Site
        /// page path only for site folders. Each value is passed twice, in the same way as the
        /// paired default arguments in SetupLocalSettings.
        /// </summary>
        public void SetupHtmlPageLocalSettings()
        {
            string rootPath = HtmlPageManager.Instance.GetHtmlPath("Root");
            string sitePath = HtmlPageManager.Instance.GetHtmlPath("Site");
            LocalSettings.Instance.AddOrUpdate("RootHomePage", "Outlook", true, rootPath, rootPath, "The URL/Path to an HTML file to use as a home page for the root folder.", false);
            LocalSettings.Instance.AddOrUpdate("SpecialFolderHomePage", "Outlook", true, rootPath, rootPath, "The URL/Path to an HTML file to use as a home page for special folders.", false);
            LocalSettings.Instance.AddOrUpdate("SiteHomePage", "Outlook", true, sitePath, sitePath, "The URL/Path to an HTML file to use as a home page for site folders.", false);
            LocalSettings.Instance.AddOrUpdate("FavoritesHomePage", "Outlook", true, rootPath, rootPath, "The URL/Path to an HTML file to use as a home page for favorites folders.", false);
        }

        /// <summary>
        /// LoadSettings runs before the declarations and SaveSettings after them, so stored values
        /// are in place first and the declarations and the blacklist step are written in one save.
        /// </summary>
        public void SetupLocalSettings()
        {
            LoggingManager.Instance.Debug("Loading Local Settings");

            LocalSettings.Instance.LoadSettings();

            //server
            LocalSettings.Instance.AddSetting("EngageUrl", SettingsCategory.EngageServer, true, "https://server.example", "https://server.example", "The Galsarel server to use for administration information.");
            LocalSettings.Instance.AddSetting("LicenseKey", SettingsCategory.EngageServer, true, "", "", "The current license key if using license keys for licensing.");
            //Diagnostics settings
            LocalSettings.Instance.AddSetting("LogToFile", SettingsCategory.Diagnostics, true, true, false, "Save diagnostics to desktop file in release and debug modes");


            //application settings
            LocalSettings.Instance.AddSetting("MaxItemsPerFolder", SettingsCategory.Settings, 100, 10, 199, 100, "Maximum folders per folder level");
            LocalSettings.Instance.AddSetting("MaxDocumentsToDisplayOnNavigate", SettingsCategory.Settings, 0, 0, 10000, 0, "Maximum documents per folder level");
            // 20 * 1024 * 1024 = 20,971,520 bytes, which is used as both values for the log file
            // size limit.
            int twentyMB = 20 * 1024 * 1024; //20MB
            LocalSettings.Instance.AddSetting("MaxLogFiles", SettingsCategory.Logging, true, 10, 10, "Allow user to set folders offline");
            LocalSettings.Instance.AddSetting("MaxLogFilesSize", SettingsCategory.Logging, true, twentyMB, twentyMB, "Allow user to set folders offline");
            LocalSettings.Instance.AddSetting("AddNewFolderAllowed", SettingsCategory.Settings, true, true, true, "Allow user to add new folder");
            LocalSettings.Instance.AddSetting("UserSetOfflineAllowed", SettingsCategory.Settings, true, false, false, "Allow user to set folders offline");
            LocalSettings.Instance.AddSetting("UseWebView", SettingsCategory.Settings, true, false, false, "Use web view rather than onv");
            LocalSettings.Instance.AddSetting("ManuallyPageDocuments", SettingsCategory.Settings, true, false, false, "Allow the user to page the retrieval of documents manually rather than doing a continuous paging.");
            LocalSettings.Instance.AddSetting("LastNodeLocationPicker", SettingsCategory.Private, true, Guid.Empty, Guid.Empty, "Last older selected in location picker");


            //Synchronization Local Settings
            LocalSettings.Instance.AddSetting("SyncInterval", SettingsCategory.SyncEngine, true, 1800, 1800, "Time to wait in seconds before sync cycling");

            //log category filter settings
            LocalSettings.Instance.AddSetting("VerboseLogging", SettingsCategory.Settings, true, false, false, "Log all messages to the Windows Event Log rather than just errors.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryAccount", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, account.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryApp", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, app.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryAssert", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_assert.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryAuthentication", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_auth.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryClient", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, client.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryCommunication", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, communication.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryDatabase", SettingsCategory.LogCategoryFilter, true, false, false, "Include messages in the log with the category, sync_database.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryHttp", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_http.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryLocation", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, location.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryOperation", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_operation.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryStream", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, stream.");
            LocalSettings.Instance.AddSetting("IncludeLogCategorySyncEngine", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_engine.");
            LocalSettings.Instance.AddSetting("IncludeLogCategorySyncItem", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_item.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryTest", SettingsCategory.LogCategoryFilter, true, false, false, "Include messages in the log with the category, sync_test.");
            LocalSettings.Instance.AddSetting("IncludeLogCategoryUtil", SettingsCategory.LogCategoryFilter, true, true, true, "Include messages in the log with the category, sync_util.");

            //Backstage settings
            LocalSettings.Instance.AddSetting("HermesProxy", SettingsCategory.Settings, "", "Proxy address for Hermes.");
            LocalSettings.Instance.AddSetting("UseFolderBlacklist", SettingsCategory.Settings, true, "If true, use the folder blacklist to hide 'special' folders");
            LocalSettings.Instance.AddSetting("FolderBlacklist", SettingsCategory.Settings, "Site Assets;Site Pages;Style Library;Form Templates", "List of sites to hide if blacklist is active");
            LocalSettings.Instance.AddSetting("AlwaysAuthenticateWithLoginDialog", SettingsCategory.Settings, false, false, description: "Always use the login dialog to authenticate rather than a web browser experience when available.");
            LocalSettings.Instance.AddSetting("ShowRequiredMetadataFieldsOnly", SettingsCategory.Settings, false, false, false, "Show only required fields on metadata editor on load out");
            LocalSettings.Instance.AddSetting("MetadataEditingRestricted", SettingsCategory.Settings, false, false, false, "Do not show metadata editor to allow editing of metadata fields");
            LocalSettings.Instance.AddSetting("UseSharePointMetadataEditor", SettingsCategory.Settings, false, false, false, "Use SharePoint metadata editor if allowed to edit metadata fields");
            LocalSettings.Instance.AddSetting("UploadMode", SettingsCategory.Settings, false, "Copy", "Copy", "Uploading items will be a copy or a move");
            LocalSettings.Instance.AddSetting("PSTRootName", SettingsCategory.Settings, false, AppStrings.Format("PST_PSTRootFolderName"), AppStrings.Format("PST_PSTRootFolderName"), "The display name of the root item in the application's PST.");
            LocalSettings.Instance.AddSetting("DropboxAllowed", SettingsCategory.Settings, true, false, false, "Allow Dropbox accounts.");
            LocalSettings.Instance.AddSetting("SyncPaneMode", SettingsCategory.Settings, false, SyncPaneModeType.Default.ToString(), SyncPaneModeType.Default.ToString(), "Sync pane can be always shown or always hidden");
            LocalSettings.Instance.AddSetting("AutoShowSyncPane", SettingsCategory.Settings, false, "Automatically show activity pane");
            LocalSettings.Instance.AddSetting("ApplicationCulture", SettingsCategory.Settings, "", "The application culture to use for language and globalization settings. Leave empty for Outlook's current setting.");

            // The local logger filter holds eight tags; the logging manager filter below holds the
            // same set minus MessageLoop, so message-loop tracing is shown locally but not passed
            // to the logging manager.
            DebugTags DefaultDebugFilter = DebugTags.Error | DebugTags.Warning | DebugTags.Send | DebugTags.Receive | DebugTags.Start | DebugTags.End | DebugTags.MessageLoop | DebugTags.Info;
            LocalSettings.Instance.AddSetting("LocalLoggerFlags", SettingsCategory.Diagnostics, false, DefaultDebugFilter, DefaultDebugFilter, "Sets which tagged diagnostics will be displayed and logged");
            DebugTags DefaultLoggingManagerFilter = DebugTags.Error | DebugTags.Send | DebugTags.Receive | DebugTags.Start | DebugTags.End | DebugTags.Info | DebugTags.Warning;
            LocalSettings.Instance.AddSetting("LoggingManagerFlags", SettingsCategory.Diagnostics, false, DefaultLoggingManagerFilter, DefaultLoggingManagerFilter, "Sets which tagged diagnostics will be sent to CEC");
            LocalSettings.Instance.AddSetting("MemorySampling", SettingsCategory.Diagnostics, false, true, false, "Enable or disable memory diagnostic every minute");
            LocalSettings.Instance.AddSetting("WriteDiagnosticsToXml", SettingsCategory.Diagnostics, false, false, false, "Enables or disables writing the system diagnostics every minute to an XML file.");

            // Uses a longer AddSetting overload that has three null arguments and an extra false
            // before the description, unlike its neighbours.
            LocalSettings.Instance.AddSetting("LastLoginStatus", SettingsCategory.Settings, false, true, false, null, null, null, false, "Last login status");

            LocalSettings.Instance.AddSetting("MaximumConfiguredSites", SettingsCategory.Settings, true, 100, 100, "If number of sites is more or equal to this number, user will not be able to add more sites.");

            LocalSettings.Instance.AddSetting("WhiteLabel", SettingsCategory.Settings, Strings.Generic_Company_Name, Strings.Generic_Company_Name, "White label");
            LocalSettings.Instance.AddSetting("EnableOfficeDocEditingInSharePoint", SettingsCategory.Settings, false, "If true, user can edit Office Documents in SharePoint");
            LocalSettings.Instance.AddSetting("OnlyBuildoutStreamLocationsOnStart", SettingsCategory.Settings, false, "Buildout just stream locations in the Sites tree on startup of the app or when a new Site is added from console.");

            LocalSettings.Instance.AddSetting("AllowSyncAll", SettingsCategory.Settings, true, "The user may synchronize all sites at once rather than just one at a time.");
            
            LocalSettings.Instance.AddSetting("MaxUploads", SettingsCategory.Settings, false, 50, 50, "Maximum uploads allowed at one time.");
            LocalSettings.Instance.AddSetting("MsgFilenameFormat", SettingsCategory.Settings, false, "{0}_{1:ddMMMyy HH.mm.ss}_{2}", "{0}_{1:ddMMMyy HH.mm.ss}_{2}", "Determines the file name of the email message uploaded and includes the timestamp of upload.");

            // Declared with 1 as both values, while CheckVersionedLocalSettings also falls back to
            // 1 when reading it, so a store with no recorded version runs every versioned step.
            LocalSettings.Instance.AddSetting("LocalSettingsVersion", SettingsCategory.Settings, 1, 1, "Version to allow reverting and/or controling updates to certain properties.");
            // Must follow the FolderBlacklist declaration, because AppendBlackList reads that
            // setting by indexer. It must also come before SaveSettings, or the appended names and
            // the new version number would not be saved.
            CheckVersionedLocalSettings();

            LocalSettings.Instance.SaveSettings();
            //apply speical settings
            LocalLogger.Instance.DebugFilter = LocalSettings.Value<DebugTags>("LocalLoggerFlags", DefaultDebugFilter);
            LoggingManager.Instance.DebugFilter = LocalSettings.Value<DebugTags>("LoggingManagerFlags", DefaultLoggingManagerFilter);
        }

        /// <summary>
        /// Reads the stored version, applies every blacklist step newer than it, and then records
        /// the current version, so each step runs at most once per settings store. Example: a
        /// stored 2 skips the first step, runs the five appends for version 3, and then stores 3; a
        /// stored 3 runs nothing.
        /// </summary>
        private void CheckVersionedLocalSettings()
        {
            // these depend on LocalSettingsVersion
            // they represent the LocalSettingsVersion number
            // when they were added
            // this number must be updated here and in LocalSettingsVersion
            // if we change accordingly
            int curLocalSettingsVersion = 3;
            // The fallback of 1 treats a store with no version as the oldest one, so all steps are
            // applied.
            int curVersion = LocalSettings.Value<int>("LocalSettingsVersion", 1);
            UpdateVersionedLocalSettings(curVersion);
            // This is written after the updates; if an append throws, the version stays at its old
            // value and the steps run again on the next start.
            LocalSettings.Instance.UpdateSetting("LocalSettingsVersion", curLocalSettingsVersion);
        }

        /// <summary>
        /// Each check is a separate if, not an else branch, so an older store picks up every later
        /// step in order. Version 1 gets "Preservation Hold Library" and then the five version-3
        /// names.
        /// </summary>
        private void UpdateVersionedLocalSettings(int oldVersion)
        {
            if (oldVersion < 2)
            {
                AppendBlackList("Preservation Hold Library");
            }
            if (oldVersion < 3)
            {
                AppendBlackList("Images");
                AppendBlackList("Pages");
                AppendBlackList("Site Collection Documents");
                AppendBlackList("Site Collection Images");
                AppendBlackList("Teams Wiki Data");
            }
        }

        /// <summary>
        /// Adds one name to the semicolon-separated FolderBlacklist only when it is not already
        /// there. This keeps the versioned steps safe to repeat if the version number was not
        /// saved.
        /// </summary>
        private void AppendBlackList(string appendix)
        {
            string val = LocalSettings.Instance["FolderBlacklist"].Value;
            // Putting semicolons around both the list and the new name means only whole entries
            // match. Example: for "Site Assets;Site Pages" the test string is ";Site Assets;Site
            // Pages;", which does not contain ";Pages;", so "Pages" is still added even though it
            // appears inside "Site Pages". The match is case-sensitive.
            if (!(";" + val + ";").Contains(";" + appendix + ";"))
            {
                // The name is joined with a semicolon and saved through UpdateSetting, so the next
                // call in the same run reads the list that already includes it.
                val = val + ";" + appendix;
                LocalSettings.Instance.UpdateSetting("FolderBlacklist", val);
            }
        }
    }
}

/*
 * Runs as a console job that reads an administration site URL, downloads the site and library push
 * settings from it, and writes one offline sync configuration file per site through ExportManager.
 * Main takes the URL from the first argument or, failing that, from a QuasadexConnector.xml file
 * found by FindValidConfigFilePath. ProcessUrl loads the push lists, merges environment variables
 * into their URLs and trims trailing slashes. CompileSitesAndListsForExport then resolves each
 * site, matches favorites to it and exports it. Errors at each stage are logged rather than thrown
 * out of Main.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using ContributorAdminConsoleConnector.Classes;
using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Services.SharePoint2007.SPWebsSoapClient;
using ContributorAdminConsoleConnector.Abstractions;
using Galsarel.Abstractions.Interfaces;
using Galsarel.OnlineCommon.Classes;

namespace ContributorAdminConsoleConnector
{
    class Program
    {
        private static readonly Logger _logger = LogManager.GetLogger();

        static void Main(string[] args)
        {
            try
            {
                Assembly assembly = typeof(Program).Assembly;
                _logger.Info("Starting QUASADEX Connector " + assembly.GetName().Version);

                _logger.Debug("Parsing arguments");
                string url = null;
                if (args != null && args.Length > 0)
                {
                    // A command-line argument takes precedence. The config file is read only when
                    // no argument is given, and arguments after the first are ignored.
                    url = args[0];
                }
                else
                {
                    var configFile = FindValidConfigFilePath();
                    if (configFile != null)
                    {
                        //Expecting a config file with admin site url
                        _logger.Debug("Deserializing " + configFile);
                        try
                        {
                            var reader = new StreamReader(configFile);
                            var serializer = new XmlSerializer(typeof(AdminConsoleConnectorConfig));
                            // If the result is not an AdminConsoleConnectorConfig, the as-cast
                            // gives null and reading config.URL throws into the catch below,
                            // leaving url null.
                            var config = (serializer.Deserialize(reader)) as AdminConsoleConnectorConfig;
                            url = config.URL;
                        }
                        catch (Exception exc)
                        {
                            _logger.Error(exc, "Failed to read config file");
                        }
                    }
                }

                // A null or empty URL, whether from a missing file, a failed read or an empty
                // argument, ends the run after one log line.
                if(!string.IsNullOrEmpty(url))
                {
                    _logger.Info("Processing items from URL: " + url);
                    try
                    {
                        ProcessUrl(url);
                    }
                    catch (Exception exc)
                    {
                        _logger.Error(exc, "Failed to process items from " + url);
                    }
                }
                else
                {
                    _logger.Info("URL is empty");
                }

                _logger.Info("Exiting QUASADEX Connector.");
                _logger.Info("Log file written to: " + TextLogger.GetInstance().LogFilePath);
            }
            catch (Exception exc)
            {
                _logger.Error(exc, "Unexpected error occured in QUASADEX Connector."); 
            }
        }

        private static string FindValidConfigFilePath()
        {
            var pathSuffix = "\\GalsarelOfflineClient\\Config\\QuasadexConnector.xml";
            var pathsToCheck = new string[] {
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + pathSuffix,
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + pathSuffix,
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + pathSuffix,
            };

            string path = null;
            // The loop does not stop at the first match, so when several files exist the last one
            // checked wins: common application data, then roaming, then local. For example, with
            // files in both the local and common folders, the common one is returned.
            foreach (var pathToCheck in pathsToCheck)
            {
                if (File.Exists(pathToCheck))
                {
                    path = pathToCheck;
                    _logger.Info("Config file found in path " + pathToCheck);
                }
                else
                {
                    _logger.Debug("Config file not found in path " + pathToCheck);
                }
            }

            // Null when none of the three files exists.
            return path;
        }

        private static void ProcessUrl(string url)
        {
            try
            {
                // **********************
                // Connect to SharePoint. 
                // **********************
                SPWSConnector connector = new SPWSConnector();
                // Null when the URL cannot be parsed or resolved, in which case nothing further is
                // loaded or exported.
                IClientItem adminSiteClientItem = GetAdministrativeSiteClientItem(url, connector);
                if (adminSiteClientItem != null)
                {
                    // **********************
                    // Load data from xml. 
                    // **********************
                    List<IAdminSitePushListItem> sitePushList = connector.GetAdminSitePushList(adminSiteClientItem);
                    List<IAdminFavoritePushListItem> favoritePushList = connector.GetAdminFavoritePushList(adminSiteClientItem);
                    List<IAdminSiteAccessListItem> siteAccessList = connector.GetAdminSiteAccessList(adminSiteClientItem);

                    connector.IsCurrentUserConfigServerControlled(adminSiteClientItem);

                    // **********************
                    // Apply logic found in ListManager
                    // **********************
                    ApplyMergeFieldsInAdminSiteLists(sitePushList, favoritePushList, siteAccessList);
                    // Merging runs before trimming so the slash is trimmed from the merged text.
                    // Without the trailing slash, the later URL resolution and comparisons see one
                    // consistent form.
                    foreach (var siteItem in sitePushList)
                    {
                        siteItem.SiteUrl = UrlHelper.RemoveEndingSlash(siteItem.SiteUrl);
                    }
                    foreach (var favItem in favoritePushList)
                    {
                        favItem.SiteUrl = UrlHelper.RemoveEndingSlash(favItem.SiteUrl);
                    }

                    // **********************
                    // Organize data by site.
                    // **********************
                    CompileSitesAndListsForExport(connector, adminSiteClientItem, sitePushList, favoritePushList);
                }
            }
            catch (Exception exc)
            {
                _logger.Error(exc, string.Format("Unable to retrieve information from the Galsarel Administration site. Exception: {0}", exc.Message));
            }
        }

        /// <summary>
        /// For each pushed site, resolves its URL on the server and builds a SiteConfig from the
        /// server's ids and friendly name. It then adds a list and an Outlook folder for every
        /// favorite whose resolved site matches, and exports the result. Sites that fail to resolve
        /// or have no title are skipped. A site with no matching favorites is still exported, with
        /// its sync state but no lists or Outlook section.
        /// </summary>
        private static void CompileSitesAndListsForExport(SPWSConnector connector, IClientItem clientItem, List<IAdminSitePushListItem> sitePushList, List<IAdminFavoritePushListItem> favoritePushList)
        {
            // **********************
            // Prepare data for export.
            // **********************

            foreach (IAdminSitePushListItem site in sitePushList)
            {
                // Get the resolved site server side. We will get all the ids we need for the site.
                string siteUrl = ResolveSiteUrl(site.SiteUrl);

                // ResolveSiteUrl returns null on any error, or when the server answers with the
                // parent site.
                if (siteUrl == null)
                {
                    _logger.Warn("Failed to resolve " + site.SiteUrl + ". Skipping site.");
                    continue;
                }

                SiteListIdHelper siteAndListIds = connector.GetSiteAndListIds(siteUrl);

                // Use this information to create a SiteConfig object.
                SiteConfig siteConfig = new SiteConfig();
                siteConfig.Url = siteAndListIds.Url; //use friendly URL
                siteConfig.Title = siteAndListIds.SiteFriendlyName;
                siteConfig.WebID = siteAndListIds.SiteId;
                // Lists are always named one by one, so the exported file carries SyncPartial and
                // one List element per matched favorite.
                siteConfig.SyncAllLists = false;

                // The title becomes part of the export file name, so a site without one is not
                // exported.
                if (string.IsNullOrEmpty(siteConfig.Title))
                {
                    _logger.Warn("Failed to get title for " + site.SiteUrl + ". Skipping site.");
                    continue;
                }

                // Add all the 'Always' sync'ed libraries to our SiteConfig object (along with additional information)
                bool hasSyncFolders = false;
                foreach (IAdminFavoritePushListItem favorite in favoritePushList)
                {
                    // Each favorite's URL is resolved again for every pushed site, one web service
                    // call per site and favorite pair.
                    string favoriteSiteUrl = ResolveSiteUrl(favorite.SiteUrl);

                    if (favoriteSiteUrl == null)
                    {
                        _logger.Warn("Failed to resolve site " + favorite.SiteUrl + " for favorite " + favorite.RelativeUrl + "Skipping favorite.");
                        continue;
                    }

                    // The comparison ignores case and is made against the server's friendly URL
                    // rather than the pushed URL, so favorites whose URLs resolve to the same site
                    // attach to it.
                    if (String.Compare(favoriteSiteUrl, siteAndListIds.Url, true) == 0)
                    {
                        hasSyncFolders = true;

                        // Handle always sync scenario
                        // from ConfigurationManager.AddLibrariesFromAlwaysAndCachedFromPushList

                        string listId = null;
                        // The lookup is keyed by the favorite's relative URL. A missing key or an
                        // empty id drops this favorite with an info line, but the site still
                        // counts as having sync folders.
                        if (siteAndListIds.ListIdLookup.TryGetValue(favorite.RelativeUrl, out listId) && !string.IsNullOrEmpty(listId))
                        {
                            //CheckForSiteConfigMetadataMatch... we'll do this on the 'client' so if it causes a new download everyone gets it :D
                            bool isQUASADEX = favorite.FolderType == AdminFavoriteFolderType.ContributorCached;

                            // GENERATE XML
                            ListConfig listConfig = new ListConfig();
                            listConfig.Title = favorite.RelativeUrl; //display name should be relative path not display name
                            listConfig.ListID = listId;
                            listConfig.SyncEnabled = true;
                            listConfig.SyncAllFolders = true; //This can be overridden later
                            // ContributorCached favorites sync both ways and show an offline
                            // Outlook view. Every other folder type is upload-only and gets an
                            // online URL instead.
                            listConfig.SyncDirection = isQUASADEX ? SyncDirection.TwoWay : SyncDirection.UploadOnly;
                            siteConfig.Lists.Add(listConfig);

                            // NOTE: Skipping PausedSync which is always false HERE anyway from ConfigurationManager

                            //Add outlook support for push folder
                            //GENERATE OUTLOOK XML
                            OutlookFolderConfig config = new OutlookFolderConfig();
                            config.ListID = listId;
                            // For example, site "Team Test" and relative URL "Shared Documents"
                            // give the Outlook folder name "Team Test - Shared Documents".
                            config.FolderName = siteConfig.Title + " - " + listConfig.Title;
                            // ExportManager keeps only Outlook folders whose WebID equals the
                            // site's, so copying it here makes sure this folder is written.
                            config.WebID = siteConfig.WebID;
                            config.ListID = listConfig.ListID;
                            config.ShowOfflineView = isQUASADEX;
                            config.OnlineURL = UrlHelper.CombineAndEscapeUrl(siteConfig.Url, listConfig.Title);
                            siteConfig.OutlookFolders.Add(config);
                        }
                        else
                        {
                            _logger.Info(String.Format("Failed to find expected list in site.  Site name: '{0}', list name '{1}'", siteAndListIds.SiteFriendlyName, favorite.RelativeUrl));
                        }
                    }
                }

                if (hasSyncFolders == false)
                {
                    _logger.Info(String.Format("No libraries found for Site: '{0}'", siteAndListIds.SiteFriendlyName));
                }

                // Add the completed SiteConfig object to our list..
                try
                {
                    // ExportSiteConfigFile logs and absorbs its own path and save errors. This
                    // catch covers anything else thrown while building the file, so one failing
                    // site does not stop the rest.
                    ExportManager.GetInstance().ExportSiteConfigFile(siteConfig);
                }
                catch (Exception exc)
                {
                    _logger.Error(exc, String.Format("Failed to export site config file for Site: '{0}'", siteAndListIds.SiteFriendlyName));
                }
            }
        }

        /// <summary>
        /// Splits the URL into its parts, builds a client item from them with the full URL
        /// attached, and asks the connector to resolve it. Returns null for an empty URL or when
        /// any step throws.
        /// </summary>
        public static IClientItem GetAdministrativeSiteClientItem(string url, SPWSConnector connector)
        {
            IClientItem iAdministrativeSiteClientItem = null;
            if (!String.IsNullOrEmpty(url))
            {
                IClientItem newClientItem = null;

                try
                {
                    string protocol = "";
                    string server = "";
                    string port = "";
                    string siteCollection = "";
                    string path = "";
                    string siteName = "";
                    string query;
                    UrlHelper.ExtractUrlComponents(url, out protocol, out server, out port, out siteCollection, out path, out siteName, out query);

                    // The client item carries the full URL whether or not a site name is present;
                    // any resulting exception gives a null result.
                    newClientItem = GetNewClientItem(protocol, server, port, siteCollection, path);
                    newClientItem.Url = url;

                    connector.Resolve(newClientItem, true);
                    iAdministrativeSiteClientItem = newClientItem;
                }
                catch (Exception)
                {
                    iAdministrativeSiteClientItem = null;
                }
            }
            return iAdministrativeSiteClientItem;
        }


        public static IClientItem GetNewClientItem(string protocol, string server, string port, string siteCollection, string path)
        {
            // Only the exact text "HTTPS" selects HTTPS, so any other value, including lowercase
            // "https", becomes HTTP. Int32.Parse throws on an empty or non-numeric port, and the
            // caller turns that into a null result. The site collection gains a leading slash, so
            // "sites" becomes "/sites".
            return new ClientItem((protocol == "HTTPS") ? WebProtocol.HTTPS : WebProtocol.HTTP,
                                  server,
                                  Int32.Parse(port),
                                  "/" + siteCollection,
                                  path);
        }

        //**********************
        // AdminConsoleConnector Classes\ListManager.cs
        //**********************

        private static void ApplyMergeFieldsInAdminSiteLists(List<IAdminSitePushListItem> sitePushList, List<IAdminFavoritePushListItem> favoritePushList, List<IAdminSiteAccessListItem> siteAccessList)
        {
            // Values are replaced in place on the list items, so every later step, including
            // trimming and resolution, sees the merged text.
            foreach (IAdminSitePushListItem pushItem in sitePushList)
            {
                // Merge the field with Environment variables
                pushItem.SiteUrl = EnvironmentVariableMerge.Merge(pushItem.SiteUrl);
            }

            foreach (IAdminFavoritePushListItem favoriteItem in favoritePushList)
            {
                // Merge the field with Environment variables
                favoriteItem.SiteUrl = EnvironmentVariableMerge.Merge(favoriteItem.SiteUrl);
                favoriteItem.RelativeUrl = EnvironmentVariableMerge.Merge(favoriteItem.RelativeUrl);
            }
        }

        private static string ResolveSiteUrl(string siteUrl)
        {
            try
            {
                // Queries the SharePoint Webs service at the given URL as the current Windows
                // user.
                SPWebsSoapClient client = new SPWebsSoapClient(siteUrl);
                client.UseDefaultCredentials = true;
                string siteUrlResolved = client.WebUrlFromPageUrl(siteUrl);

                //This is a big strange - returns the parent site so don't resolve it
                //Seems to occur when provided URL is or points to SYSTEM PAGES\DefaultSite.aspx
                var uri = new Uri(siteUrl);
                // A result that differs from the input and ends with the host and port is taken as the
                // parent site being returned, so the site is treated as unresolved.
                if (siteUrlResolved != siteUrl && siteUrlResolved.EndsWith(uri.Authority))
                {
                    return null;
                }

                return siteUrlResolved;
            }
            catch
            {
                // Any failure, such as a malformed URL or an unreachable service, also counts as
                // unresolved.
                return null;
            }
        }
    }

}

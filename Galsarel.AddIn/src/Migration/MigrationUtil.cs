/*
 * Drives migration from an older client. FindAllMigratableConfiguration gathers account URLs from
 * the old sites.db, the registry and the XML import folder, plus favorite and folder location URLs
 * from the registry, into a MigratableConfiguration. RemoveConfigurationsThatAlreadyExist then
 * strips entries whose URLs are already in the newer database, and StartMigration creates the
 * remaining accounts and locations. The optional mock paths point each source at a given file or
 * folder instead of the live registry, database or import folder. The remaining helpers pass
 * straight through to MaitakeXmlConfigManager.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.Hermes;
using ZenvoLin;
using ZenvoLin.Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Galsarel.AddIn.Migration
{
    public static class MigrationUtil
    {
        /// <summary>
        /// Get Configurations to migrate from existing older client version
        /// </summary>
        public static MigratableConfiguration FindAllMigratableConfiguration(string mockingRegistryPath = null, string mockingDatabasePath = null, string mockingXmlConfigPath = null)
        {
            MigratableConfiguration migratableConfiguration = new MigratableConfiguration();

            // Query for account urls (db)
            Hashtable dbAccountUrls = MaitakeDatabaseManager.Instance.GetAccountUrls(mockingDatabasePath);

            //Get Account urls (registry)
            List<string> regAccountUrls = MaitakeRegistryManager.Instance.GetAccountUrls(mockingRegistryPath);

            // Get favorite item stream location urls  (registry)
            List<string> regFavoriteLocationUrls = MaitakeRegistryManager.Instance.GetFavoriteStreamLocationUrls(mockingRegistryPath);

            // Get folder item stream location  (registry)
            List<string> regFolderLocationUrls = MaitakeRegistryManager.Instance.GetFolderStreamLocationUrls(mockingRegistryPath);

            // Get Account urls (xml config)
            List<string> xmlAccountUrls = MaitakeXmlConfigManager.Instance.GetAccountUrls(mockingXmlConfigPath);


            // Writes all configurations identified to be migrated
            foreach (DictionaryEntry entry in dbAccountUrls)
            {
                // Database sites are added first, so when the same URL also comes from the
                // registry or XML the stored form is the database's lowercased one.
                migratableConfiguration.AddSite(entry.Value.ToString());
            }

            // Registry account URLs can include an empty string for unreadable entries; AddSite
            // ignores it.
            foreach (var site in regAccountUrls)
            {
                migratableConfiguration.AddSite(site);
            }

            foreach (var site in xmlAccountUrls)
            {
                migratableConfiguration.AddSite(site);
            }

            foreach (string location in regFavoriteLocationUrls)
            {
                migratableConfiguration.AddFavoriteLocation(location);
            }

            foreach (string location in regFolderLocationUrls)
            {
                migratableConfiguration.AddFolderLocation(location);
            }

            return migratableConfiguration;
        }

        /// <summary>
        /// Get Configurations to migrate from existing xml configurations
        /// </summary>
        public static MigratableConfiguration FindXmlMigratableConfiguration(string mockingXmlConfigPath = null)
        {
            MigratableConfiguration migratableConfiguration = new MigratableConfiguration();

            //Get Account urls (xml config)
            List<string> xmlAccountUrls = MaitakeXmlConfigManager.Instance.GetAccountUrls(mockingXmlConfigPath);

            // Writes all configurations identified to be migrated
            foreach (var site in xmlAccountUrls)
            {
                migratableConfiguration.AddSite(site);
            }

            return migratableConfiguration;
        }

        /// <summary>
        /// Moves the XML files into History and returns how many were moved.
        /// </summary>
        public static int ArchiveXmlMigratableConfigurations(string mockingXmlConfigPath = null)
        {
            return MaitakeXmlConfigManager.Instance.MoveXmlToHistory(mockingXmlConfigPath);
        }



        public static void CreateXmInportFolder()
        {
            MaitakeXmlConfigManager.Instance.CreateImportFolder();
        }

        public static bool HasXmlImportsPending(string mockingXmlConfigPath = null)
        {
            return MaitakeXmlConfigManager.Instance.HasImportsPending(mockingXmlConfigPath);
        }

        /// <summary>
        /// Trims configs to configs that don't exist in newer database
        /// </summary>
        public static void RemoveConfigurationsThatAlreadyExist(MigratableConfiguration configs)
        {
            // Query for account urls (db)
            List<string> hermesDbAccountUrls = HermesDatabaseManager.Instance.GetAccountUrls();

            // Query for favorite item stream location urls (db)
            List<string> hermesDbItemStreamLocationUrls = HermesDatabaseManager.Instance.GetItemStreamLocationUrls();

            // Existing account URLs are removed from all three lists, so a favorite or folder
            // location equal to an account root is dropped too; existing location URLs affect only
            // the two location lists. The newer database's URLs are lowercased, and the Remove
            // methods compare case-insensitively, so casing differences still match.
            foreach (var hermesAcctUrl in hermesDbAccountUrls)
            {
                configs.RemoveSite(hermesAcctUrl);
                configs.RemoveFavoriteLocation(hermesAcctUrl);
                configs.RemoveFolderLocation(hermesAcctUrl);
            }

            foreach (var hermesStrmUrl in hermesDbItemStreamLocationUrls)
            {
                configs.RemoveFavoriteLocation(hermesStrmUrl);
                configs.RemoveFolderLocation(hermesStrmUrl);
            }
        }

        /// <summary>
        /// As async void, callers cannot await completion or observe its exceptions. Every
        /// AddAccountByUrl call is made before LoadAccountMap, and that map is handed to each
        /// AddLocationByUrl.
        /// </summary>
        public static async void StartMigration(MigratableConfiguration config)
        {
            foreach (var siteUrl in config.Sites)
            {
                LoggingManager.Instance.Info(@"New site to be added based on migration from previous versions. Site URL = ""{0}""", siteUrl);
                HermesManager.Instance.AddAccountByUrl(siteUrl);
            }

            Dictionary<string, IAccount> accountMap = await HermesManager.Instance.LoadAccountMap();

            // The Favorites and Folders streams are requested, with true as the second argument,
            // and awaited only when their list is non-empty, before any location is added to them.
            if (config.FavoriteLocations.Count > 0)
            {
                await SyncEngineManager.Instance.GetStreamByName("Favorites", true);
            }
            if (config.FolderLocations.Count > 0)
            {
                await SyncEngineManager.Instance.GetStreamByName("Folders", true);
            }
            foreach (var locationUrl in config.FavoriteLocations)
            {
                LoggingManager.Instance.Info(@"New favorite location to be added based on migration from previous versions. Location URL = ""{0}""", locationUrl);
                HermesManager.Instance.AddLocationByUrl(locationUrl, "Favorites", accountMap);
            }
            foreach (var locationUrl in config.FolderLocations)
            {
                LoggingManager.Instance.Info(@"New folder location to be added based on migration from previous versions. Location URL = ""{0}""", locationUrl);
                HermesManager.Instance.AddLocationByUrl(locationUrl, "Folders", accountMap);
            }
        }
    }
}

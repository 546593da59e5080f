/*
 * Reads the newer client's SQLite database, data.db, to list the URLs it already has for accounts
 * and for non-default locations. The folder comes from GetDataFolder, which checks the registry
 * through GetRegistryValue before falling back to a default path. GetSingleFieldResult opens a
 * fresh connection for each query under a static lock. It returns the first-column values
 * lowercased and deduplicated, and an empty list when the file does not exist.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace Galsarel.AddIn.Migration
{
    public class HermesDatabaseManager
    {
        /// <summary>
        /// Static, but assigned by the private constructor; the single instance is built by the
        /// static initializer below, so one lock object guards every query.
        /// </summary>
        private static object _databaseLock;
        private static HermesDatabaseManager m_singleton = new HermesDatabaseManager();
        private HermesDatabaseManager()
        {
            _databaseLock = new object();
        }
        public static HermesDatabaseManager Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// Returns all Urls defined as Accounts for importing
        /// </summary>
        public List<string> GetAccountUrls()
        {
            // Selects remote_url values whose target is the root item of an account row.
            return GetSingleFieldResult("select StringValue from dynamicfieldinstance where fielddisplayname='remote_url' and fieldtargetid in (select rootitemid from account)");
        }

        public List<string> GetItemStreamLocationUrls()
        {
            // Same field, restricted to items of location rows whose isDefaultLocation is the
            // string '0'.
            return GetSingleFieldResult("select StringValue from dynamicfieldinstance where fielddisplayname='remote_url'  and fieldtargetid in (select itemid from location where isDefaultLocation='0')");
        }

        /// <summary>
        /// Lookup order: current-user WorkingFolder, then local-machine WorkingFolder, then
        /// LocalApplicationData\Galsarel\Engage. An empty value counts as not set.
        /// </summary>
        private static string GetDataFolder()
        {
            string dataFolder = GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Engage", "WorkingFolder");
            if (string.IsNullOrEmpty(dataFolder))
            {
                // Retrieve registry value for local machine
                dataFolder = GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Galsarel\Engage", "WorkingFolder");
            }

            if (string.IsNullOrEmpty(dataFolder))
            {
                dataFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Galsarel", "Engage");
            }

            return dataFolder;
        }

        /// <summary>
        /// Returns an empty string when the subkey is absent, the value is absent, or reading it
        /// throws, so callers test with IsNullOrEmpty.
        /// </summary>
        private static string GetRegistryValue(Microsoft.Win32.RegistryKey root, string subkey, string registryStringValue)
        {
            string value = string.Empty;
            using (Microsoft.Win32.RegistryKey key = root)
            {
                using (Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(subkey))
                {
                    if (subKey != null)
                    {
                        try
                        {
                            value = subKey.GetValue(registryStringValue) == null ? "" : subKey.GetValue(registryStringValue).ToString();
                        }
                        catch (Exception)
                        {
                            value = string.Empty;
                        }
                        subKey.Close();
                    }
                }
                key.Close();
            }
            return value;
        }

        private List<string> GetSingleFieldResult(string query)
        {
            List<string> resultsList = new List<string>();
            // GetDataFolder is evaluated here and again for the connection string, so the registry
            // is read twice per query; a missing file yields an empty list without opening a
            // connection.
            if (File.Exists(Path.Combine(GetDataFolder(), "data.db")))
            {

                lock (_databaseLock)
                {
                    // Query the database
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(GetDataFolder(), "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                    {
                        conn.Open();
                        using (SQLiteCommand mycommand = new SQLiteCommand(query, conn))
                        {
                            SQLiteDataReader reader = mycommand.ExecuteReader();
                            try
                            {
                                while (reader.Read())
                                {
                                    // Lowercasing before the Contains check makes duplicates that
                                    // differ only in case collapse into one entry, keeping
                                    // first-seen order; the check scans the list for each row.
                                    string item = reader.GetString(0).ToLowerInvariant();
                                    if (!resultsList.Contains(item))
                                    {
                                        resultsList.Add(item);
                                    }
                                }
                            }
                            finally
                            {
                                reader.Close(); // Close must be called even if the using construct closes it...
                            }
                        }
                        conn.Close();
                    }
                }
            }
            return resultsList;
        }
    }
}

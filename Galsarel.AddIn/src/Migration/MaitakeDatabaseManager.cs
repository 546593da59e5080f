using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace Galsarel.AddIn.Migration
{
    /// <summary>
    /// Reads server names and URLs from the older sites.db store. Single instance; all queries
    /// share one lock.
    /// </summary>
    public class MaitakeDatabaseManager
    {
        private static object _databaseLock;

        private MaitakeDatabaseManager()
        {
            _databaseLock = new object();
        }
        private static MaitakeDatabaseManager m_singleton = new MaitakeDatabaseManager();
        public static MaitakeDatabaseManager Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// This function returns all Urls defined for Client credentials inthe sites.db database.
        /// They should be turned into Accounts.
        /// </summary>
        public Hashtable GetAccountUrls(string mockPath = null)
        {
            Hashtable resultsTable = new Hashtable();
            if (mockPath != null)
            {
                resultsTable = GetData(mockPath, "select ServerName, Url from Webs");
            }
            else
            {
                // If detect the AddIn DB, it should contain all configured sites. So grab that first
                resultsTable = GetData(GetDefaultDataFolder(), "select ServerName, Url from Webs");

                // However, if there is a registry / custom configured Database, issue a seconday query and add configured items as well
                // Having multiple databases with different accounts is an edge case that should not occur often. Since new versions upgrade
                // all accounts/configs into a new database, there should really be only one DB.
                string configuredDataFolder = GetConfiguredDataFolder();
                if (!string.IsNullOrEmpty(configuredDataFolder))
                {
                    var results = GetData(configuredDataFolder, "select ServerName, Url from Webs");
                    foreach(DictionaryEntry entry in results)
                    {
                        // Hashtable keys compare ordinally, so the same name in different case
                        // counts as a new entry.
                        if(!resultsTable.ContainsKey(entry.Key))
                        {
                            resultsTable.Add(entry.Key, entry.Value);
                        }
                    }
                }
            }

            return resultsTable;
        }

        /// <summary>
        /// Checks current-user StorageRoot, then local-machine. Returns an empty string when
        /// neither is set, which makes the caller skip the second query.
        /// </summary>
        private static string GetConfiguredDataFolder()
        {
            string dataFolder = GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Contributor", "StorageRoot");
            if (string.IsNullOrEmpty(dataFolder))
            {
                // Retrieve registry value for local machine
                dataFolder = GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Galsarel\Contributor", "StorageRoot");
            }
            return dataFolder;
        }

        private static string GetDefaultDataFolder()
        {
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "GalsarelOfflineClient", "Storage5");
        }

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

        /// <summary>
        /// This function returns all results from a given SQL Query. The query results must only have 2 columns, and return a 2D hash table.
        /// </summary>
        public Hashtable GetData(string dataFolder, string query)
        {
            Hashtable resultsTable = new Hashtable();
            if (File.Exists(Path.Combine(dataFolder, "sites.db")))
            {
                lock (_databaseLock)
                {
                    // Query for account sites.db => Account Url
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dataFolder, "sites.db") + ";Version=3; PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;"))
                    {
                        conn.Open();
                        using (SQLiteCommand mycommand = new SQLiteCommand(query, conn))
                        {
                            SQLiteDataReader reader = mycommand.ExecuteReader();
                            try
                            {
                                while (reader.Read())
                                {
                                    // Only surrounding braces are removed, e.g. "{A1}" becomes
                                    // "A1", so keys match ids stored without braces.
                                    string key = reader.GetString(0).Trim(new char[] { '{', '}' });
                                    string value = reader.GetString(1).ToLowerInvariant();
                                    if (!resultsTable.ContainsKey(key))
                                    {
                                        resultsTable.Add(key, value);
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
            return resultsTable;
        }

        /// <summary>
        /// Same contract as the data.db variant, but reads sites.db in the given folder: distinct
        /// lowercased first-column values, empty when the file is absent.
        /// </summary>
        private List<string> GetSingleFieldResult(string dataFolder, string query)
        {
            List<string> resultsList = new List<string>();
            if (File.Exists(Path.Combine(dataFolder, "sites.db")))
            {
                lock (_databaseLock)
                {
                    // Query for account sites.db => Account Url
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dataFolder, "sites.db") + ";Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;"))
                    {
                        conn.Open();
                        using (SQLiteCommand mycommand = new SQLiteCommand(query, conn))
                        {
                            SQLiteDataReader reader = mycommand.ExecuteReader();
                            try
                            {
                                while (reader.Read())
                                {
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

/*
 * Recovers URLs from an older client's EmailManager settings for migration. GetConfigurationTables
 * loads three tables of string values, Configuration, Favorites and NavigationFolders, from the
 * current user's registry, or from the file at mockPath through RegFileObject. It tries three key
 * roots in turn until one yields any value. Account URLs come from each Configuration entry via
 * GetConfigurationUrlById; location URLs come from each favorite or folder entry, whose ClientItem
 * XML names an account id and a path that are joined onto that account's URL. When Configuration
 * is empty, the account table from MaitakeDatabaseManager serves as the id-to-URL lookup, and
 * every public method reloads the tables on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Galsarel.AddIn.Migration
{
    public class MaitakeRegistryManager
    {
        private MaitakeRegistryManager()
        {
        }
        private static MaitakeRegistryManager m_singleton = new MaitakeRegistryManager();
        public static MaitakeRegistryManager Instance
        {
            get { return m_singleton; }
        }

        /// <summary>
        /// Favorites and folders are loaded but unused here; only the configuration table feeds the
        /// result.
        /// </summary>
        public List<string> GetAccountUrls(string mockPath = null)
        {
            Hashtable configuration = null;
            Hashtable favorites = null;
            Hashtable folders = null;
            GetConfigurationTables(out configuration, out favorites, out folders, mockPath);
            return GetConfigurationUrls(configuration);
        }

        public List<string> GetFavoriteStreamLocationUrls(string mockPath = null)
        {
            Hashtable configuration = null;
            Hashtable favorites = null;
            Hashtable folders = null;
            GetConfigurationTables(out configuration, out favorites, out folders, mockPath);
            // An empty configuration table, which GetRegistryStrings returns when no key exists,
            // selects the database fallback below.
            if (configuration.Count > 0)
            {
                return GetStreamLocationUrls(configuration, favorites);
            }
            else // Client was never updated... add in case we are migrating from very early version
            {
                // The database table maps brace-stripped ServerName values to lowercased URLs,
                // which GetConfigurationUrlById treats as plain strings and ends with a slash.
                return GetStreamLocationUrls(MaitakeDatabaseManager.Instance.GetAccountUrls(mockPath), favorites);
            }
        }

        public List<string> GetFolderStreamLocationUrls(string mockPath)
        {
            Hashtable configuration = null;
            Hashtable favorites = null;
            Hashtable folders = null;
            GetConfigurationTables(out configuration, out favorites, out folders, mockPath);
            if (configuration.Count > 0)
            {
                return GetStreamLocationUrls(configuration, folders);
            }
            else // Client was never updated... add in case we are migrating from very early version
            {
                return GetStreamLocationUrls(MaitakeDatabaseManager.Instance.GetAccountUrls(mockPath), folders);
            }
        }

        /// <summary>
        /// One URL per configuration entry, with duplicates removed by exact match; an entry whose
        /// URL cannot be read contributes an empty string, once.
        /// </summary>
        private static List<string> GetConfigurationUrls(Hashtable configuration)
        {
            List<string> urlList = new List<string>();
            foreach (object key in configuration.Keys)
            {
                string url = GetConfigurationUrlById(configuration, key.ToString());
                if (!urlList.Contains(url))
                {
                    urlList.Add(url);
                }
            }
            return urlList;
        }

        private static List<string> GetStreamLocationUrls(Hashtable configuration, Hashtable locations)
        {
            List<string> urlList = new List<string>();
            foreach (object xml in locations.Values)
            {
                XmlDocument xmlDocument = new XmlDocument();
                // LoadXml sits outside the try, so a value that is not well-formed XML ends the
                // whole call with an exception.
                xmlDocument.LoadXml(xml.ToString());
                // ChildNodes holds the top-level nodes, such as a declaration and the root
                // element; only a root named ClientItem is used.
                foreach (XmlNode childNode in xmlDocument.ChildNodes)
                {
                    if (childNode.Name == "ClientItem")
                    {
                        try
                        {
                            // A missing RootItemId or Path attribute makes the indexer return
                            // null, and the resulting exception is caught below, skipping this
                            // entry.
                            string item = childNode.Attributes["RootItemId"].Value;
                            // The lookup key is RootItemId without braces and in upper case,
                            // compared with the table keys by Hashtable's default case-sensitive
                            // string equality.
                            string accountUrl = GetConfigurationUrlById(configuration, item.Trim("{}".ToCharArray()).ToUpperInvariant());
                            string tail = childNode.Attributes["Path"].Value;
                            // Joins account URL and path with one slash: account 'srv/site/' and
                            // Path '/docs/lib/' give 'srv/site/docs/lib/', then lowercasing and
                            // trimming the trailing slash give 'srv/site/docs/lib'. If the id is
                            // not found the account URL is empty and the result is the path alone,
                            // for example '/docs/lib'.
                            if (accountUrl.EndsWith("/"))
                            {
                                tail = tail.TrimStart(new char[] { '/' });
                            }
                            string url = accountUrl + tail;
                            url = url.ToLowerInvariant().TrimEnd(new char[] { '/' });
                            if (!urlList.Contains(url))
                            {
                                urlList.Add(url);
                            }
                            break; // This xml data must only contain one ClientItem element
                        }
                        catch (Exception)
                        {
                            break; // This xml data must only contain one ClientItem element
                        }
                    }
                }
            }
            return urlList;
        }

        /// <summary>
        /// Resolves an account id to its URL, returning an empty string when the table is null, the
        /// id is absent, or the XML holds no readable URL.
        /// </summary>
        private static string GetConfigurationUrlById(Hashtable configuration, string id)
        {
            string url = string.Empty;
            if (configuration != null && configuration.ContainsKey(id))
            {
                string configurationDataFromRegistry = configuration[id].ToString();

                // TrimStart with an empty array trims whitespace, so leading blanks do not hide
                // the '<'. XML values are parsed; any other value is taken as the URL itself.
                if (!string.IsNullOrEmpty(configurationDataFromRegistry) && configurationDataFromRegistry.TrimStart(new char[] { }).StartsWith("<"))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(configurationDataFromRegistry.ToString());
                    foreach (XmlNode configuraationItemNode in xmlDocument.ChildNodes)
                    {
                        if (configuraationItemNode.Name == "ClientItem")
                        {
                            try
                            {
                                // New versions store the URL in the "url" attribute
                                try
                                {
                                    // Any attribute named url in any casing is taken; if several
                                    // differ only in case, the last one wins.
                                    foreach (XmlAttribute attribute in configuraationItemNode.Attributes)
                                    {
                                        if (attribute.Name.ToLowerInvariant() == "url")
                                        {
                                            url = attribute.Value;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    url = string.Empty;
                                }

                                // ... For backwards compatibility, support older stored style by building the url from two properties
                                if (string.IsNullOrEmpty(url))
                                {
                                    // Fallback: ServiceUrl plus SiteCollection. SiteCollection '/'
                                    // is always appended; another value is appended only if
                                    // ServiceUrl does not already contain it, so 'srv' with
                                    // '/sites/a' gives 'srv/sites/a' while 'srv/sites/a' stays
                                    // unchanged. A missing ServiceUrl or SiteCollection attribute
                                    // throws and is caught, leaving an empty URL.
                                    url = configuraationItemNode.Attributes["ServiceUrl"].Value;
                                    string siteCollection = configuraationItemNode.Attributes["SiteCollection"].Value;
                                    if (!string.IsNullOrEmpty(siteCollection))
                                    {
                                        if (siteCollection == "/")
                                        {
                                            url += siteCollection;
                                        }
                                        else if (!url.Contains(siteCollection))
                                        {
                                            url += siteCollection;
                                        }
                                    }
                                }
                                break; // This xml data must only contain one ClientItem element
                            }
                            catch (Exception)
                            {
                                url = string.Empty; // The url is not retrievable from the data structure
                                break; // This xml data must only contain one ClientItem element
                            }
                        }
                    }
                }
                else  
                {
                    // Plain values gain a trailing slash, so 'srv/site' becomes 'srv/site/'; URLs
                    // built from XML are returned without adding one.
                    if (!configurationDataFromRegistry.EndsWith("/"))
                    {
                        configurationDataFromRegistry += "/";
                    }
                    return configurationDataFromRegistry;
                }
            }
            return url;
        }

        /// <summary>
        /// The non-short-circuit &amp; checks all three tables; a later root is tried only when all
        /// three tables from the previous root are empty, and the last root's tables are returned
        /// even if they are empty too.
        /// </summary>
        private static void GetConfigurationTables(out Hashtable configuration, out Hashtable favorites, out Hashtable folders, string mockPath = null )
        {
            if (mockPath != null)
            {
                // With mockPath, the same three roots are read from the file through
                // RegFileObject, addressed by their full HKEY_CURRENT_USER paths.
                var configObject = new RegFileObject(mockPath);                
                configuration = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Engage\EmailManager\Configuration");
                favorites = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Engage\EmailManager\Favorites");
                folders = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Engage\EmailManager\NavigationFolders");

                // Safety check, if the path changed, maybe it is older version? Old (<7.2) paths were Contributor
                if (configuration.Count == 0 & favorites.Count == 0 & folders.Count == 0)
                {
                    configuration = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Contributor\EmailManager\Configuration");
                    favorites = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Contributor\EmailManager\Favorites");
                    folders = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\Contributor\EmailManager\NavigationFolders");
                }

                // Safety check, if the path changed, maybe it is older version? Old (<8.0) paths did not have the  Engage in front
                if (configuration.Count == 0 & favorites.Count == 0 & folders.Count == 0)
                {
                    configuration = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\EmailManager\Configuration");
                    favorites = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\EmailManager\Favorites");
                    folders = configObject.GetSelectedValueStrings(@"HKEY_CURRENT_USER\SOFTWARE\Galsarel\EmailManager\NavigationFolders");
                }
            }
            else
            {
                // Without mockPath only the current user's hive is read.
                configuration = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Engage\EmailManager\Configuration");
                favorites = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Engage\EmailManager\Favorites");
                folders = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Engage\EmailManager\NavigationFolders");

                // Safety check, if the path changed, maybe it is older version? Old (<7.2) paths were Contributor
                if (configuration.Count == 0 & favorites.Count == 0 & folders.Count == 0)
                {
                    configuration = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Contributor\EmailManager\Configuration");
                    favorites = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Contributor\EmailManager\Favorites");
                    folders = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\Contributor\EmailManager\NavigationFolders");
                }

                // Safety check, if the path changed, maybe it is older version? Old (<8.0) paths did not have the  Engage in front
                if (configuration.Count == 0 & favorites.Count == 0 & folders.Count == 0)
                {
                    configuration = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\EmailManager\Configuration");
                    favorites = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\EmailManager\Favorites");
                    folders = GetRegistryStrings(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\Galsarel\EmailManager\NavigationFolders");
                }
            }
        }

        /// <summary>
        /// Returns the string-typed values of a key by name, skipping other value kinds; a missing
        /// key gives an empty table, and an exception ends reading with whatever was collected so
        /// far.
        /// </summary>
        private static Hashtable GetRegistryStrings(Microsoft.Win32.RegistryKey root, string subkey)
        {
            Hashtable valueTable = new Hashtable();
            try
            {
                Microsoft.Win32.RegistryKey regKey = root.OpenSubKey(subkey);
                if (regKey != null)
                {
                    foreach (string aValueName in regKey.GetValueNames())
                    {
                        object aValue = regKey.GetValue(aValueName);
                        if (aValue is string && !valueTable.ContainsKey(aValueName))
                        {
                            valueTable.Add(aValueName, aValue);
                        }
                    }
                    regKey.Close();
                }
            }
            catch (Exception)
            {
            }
            return valueTable;
        }

    }

}

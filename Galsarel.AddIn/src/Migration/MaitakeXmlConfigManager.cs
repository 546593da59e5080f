/*
 * Manages a folder of XML site configuration files waiting to be imported. It can create the
 * folder, report whether any *.xml files are present, collect the site URLs they declare through
 * XmlSiteConfig.Read, and move the files into a timestamped History subfolder. Every method that
 * accepts mockPath uses ConfigImportPath when mockPath is null, empty or whitespace. File matching
 * covers only the top level, so files already moved under History are not seen again.
 */
using Galsarel.AddIn.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galsarel.AddIn.Migration
{
    /// <summary>
    /// Handles XML site configuration files dropped into
    /// LocalApplicationData\Galsarel\Engage\configuration\import.
    /// </summary>
    internal class MaitakeXmlConfigManager
    {
        /// <summary>
        /// Computed once when the singleton is created; the sub-path is joined with backslashes.
        /// </summary>
        public string ConfigImportPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"Galsarel\Engage\configuration\import");

        private MaitakeXmlConfigManager()
        {
        }
        private static MaitakeXmlConfigManager m_singleton = new MaitakeXmlConfigManager();
        public static MaitakeXmlConfigManager Instance
        {
            get { return m_singleton; }
        }

        public void CreateImportFolder()
        {
            if (!Directory.Exists(ConfigImportPath))
            {
                Directory.CreateDirectory(ConfigImportPath);
            }
        }

        public bool HasImportsPending(string mockPath = null)
        {
            bool hasImports = false;
            string configPath = mockPath;
            if (string.IsNullOrWhiteSpace(configPath))
            {
                configPath = ConfigImportPath;
            }

            if (Directory.Exists(configPath))
            {
                // A missing folder counts as no pending imports.
                hasImports = Directory.GetFiles(configPath, "*.xml").Length > 0;
            }
            return hasImports;
        }

        /// <summary>
        /// Returns all Urls defined for Server url in existing XML configuration files
        /// </summary>
        public List<string> GetAccountUrls(string mockPath = null)
        {
            List<string> urlList = new List<string>();
            string configPath = mockPath;
            if (string.IsNullOrWhiteSpace(configPath))
            {
                configPath = ConfigImportPath;
            }

            if (Directory.Exists(configPath))
            {
                var files = Directory.GetFiles(configPath, "*.xml");
                foreach (string file in files)
                {
                    // URLs are kept exactly as read, with only exact-match duplicates removed; a
                    // file whose Sites is null adds nothing.
                    var siteConfig = XmlSiteConfig.Read(file);
                    if (siteConfig.Sites != null)
                    {
                        foreach (var site in siteConfig.Sites)
                        {
                            string url = site.Url;
                            if (!urlList.Contains(url))
                            {
                                urlList.Add(url);
                            }
                        }
                    }
                }
            }
            return urlList;
        }

        public int MoveXmlToHistory(string mockPath = null)
        {
            int migratedFilesCount = 0;
            string configPath = mockPath;
            if (string.IsNullOrWhiteSpace(configPath))
            {
                configPath = ConfigImportPath;
            }

            if (Directory.Exists(configPath))
            {
                var files = Directory.GetFiles(configPath, "*.xml");
                // The History folder is created only when there is at least one file to move; its
                // subfolder name is the local time in yyyy-MM-dd-HHmmss form, so runs within the
                // same second share it.
                if (files.Length > 0)
                {
                    // Move to History Folder. 
                    var migratedFilePath = Path.Combine(Path.Combine(configPath, "History"), DateTime.Now.ToString("yyyy-MM-dd-HHmmss"));
                    if (!Directory.Exists(migratedFilePath))
                    {
                        Directory.CreateDirectory(migratedFilePath);
                    }
                    foreach (string file in files)
                    {
                        File.Move(file, Path.Combine(migratedFilePath, Path.GetFileName(file)));
                        // The returned count is the number of files moved, and zero when the
                        // folder is missing or holds no *.xml files.
                        migratedFilesCount++;
                    }
                }
            }
            return migratedFilesCount;
        }
    }
}

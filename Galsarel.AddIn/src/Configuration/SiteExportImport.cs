/*
 * Gathers the content items that carry an account attribute and turns each one into a URL and
 * title pair, leaving out the built-in server entry. It then writes the pairs to an XML sites
 * file. ExportSites looks up each account's URL through HermesDirect by its sync engine ID and
 * gets a folder from CreateExportFolder. It then hands the collected XmlSite entries to
 * XmlSiteConfig.Write, which serializes them with XmlSerializer. XmlSiteConfig.Read loads such a
 * file back. XmlSite and QuasadexSiteList hold the per-site and per-list values of the format,
 * though export fills only Url and Title.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.Direct.Hermes;

namespace Galsarel.AddIn.Configuration
{
    /// <summary>
    /// Class with no access modifier, so it is internal to this assembly, while the XML types below
    /// are public.
    /// </summary>
    class SiteExport
    {
        /// <summary>
        /// With a null or whitespace path, the file goes to the default export folder as Sites.xml.
        /// Otherwise the directory part of path is created if missing and the file is written at
        /// path itself. No file is written when no item has an account attribute or when the only
        /// one is the built-in entry.
        /// </summary>
        public static void ExportSites(string path = null)
        {
            var cm = ContentManager.Instance;
            var records = cm.Items.FindAll(c => c.Attributes.ContainsType(AttributeTypes.Account));
            if (records.Count > 0)
            {
                List<XmlSite> sites = new List<XmlSite>();
                foreach (var r in records)
                {
                    // The built-in check below ignores case, so a title such as "engage server" is
                    // skipped as well.
                    string title = r.Name;
                    //skip the builtin since we don't want to export it
                    if (String.Compare(title, "Engage Server", StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        // Items were selected for having an Account attribute, so indexing by that
                        // type finds it. The cast then reads the sync engine ID used to ask
                        // HermesDirect for the URL.
                        var accountAttribute = r.Attributes[AttributeTypes.Account] as AccountAttribute;
                        int id = accountAttribute.SyncEngineID;
                        string url = HermesDirect.Instance.GetAccountUrl(id);
                        XmlSite s = new XmlSite { Url = url, Title = title };
                        sites.Add(s);
                    }
                }
                //don't create if no sites
                if (sites.Count > 0)
                {
                    // Only the directory part of a caller's path is passed on. An empty string
                    // makes CreateExportFolder fall back to the default folder.
                    string dir = CreateExportFolder(String.IsNullOrWhiteSpace(path) ? String.Empty : Path.GetDirectoryName(path));
                    if (String.IsNullOrWhiteSpace(path))
                    {
                        path = Path.Combine(dir, "Sites.xml");
                    }
                    XmlSiteConfig siteConfig = new XmlSiteConfig { Sites = sites.ToArray() };
                    siteConfig.Write(path);
                }
            }
        }

        /// <summary>
        /// Returns the given folder, or the default one under the local application data directory
        /// when path is null or whitespace. Directory.CreateDirectory also creates any missing
        /// parent folders.
        /// </summary>
        public static string CreateExportFolder(string path = null)
        {

            if (string.IsNullOrWhiteSpace(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Galsarel\Engage\configuration\export");
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
    /// <summary>
    /// The root name QuasadexSites and the element names below define the file format; renaming them
    /// breaks reading files written before.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "QuasadexSites")]
    public class XmlSiteConfig
    {
        private XmlSite[] _sites;

        /// <summary>
        /// Writes each array entry as a repeated Site element directly under the root, with no
        /// wrapper element. A null array writes no Site elements.
        /// </summary>
        [XmlElement("Site")]
        public XmlSite[] Sites
        {
            get
            {
                return this._sites;
            }
            set
            {
                this._sites = value;
            }
        }

        /// <summary>
        /// Returns an empty config whose Sites is null when the file is missing or cannot be
        /// deserialized. Errors are only printed to the console, so callers must handle a null
        /// Sites.
        /// </summary>
        public static XmlSiteConfig Read(string path)
        {
            XmlSiteConfig siteConfig = new XmlSiteConfig();

            //open the file
            if (System.IO.File.Exists(path))
            {
                // create a serializer object
                System.Xml.Serialization.XmlSerializer f = new System.Xml.Serialization.XmlSerializer(typeof(XmlSiteConfig));
                try
                {
                    using (System.IO.FileStream fs =
                        new System.IO.FileStream(path, System.IO.FileMode.Open))
                    {
                        siteConfig = (XmlSiteConfig)f.Deserialize(fs);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return siteConfig;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. An exception, such as a missing directory or
        /// denied access, is caught and printed, and the caller is not told the write failed.
        /// </summary>
        public void Write(string path)
        {
            // create the new sites file
            System.Xml.Serialization.XmlSerializer f = new System.Xml.Serialization.XmlSerializer(typeof(XmlSiteConfig));
            try
            {
                using (System.IO.FileStream fs =
                    new System.IO.FileStream(path, System.IO.FileMode.Create))
                {
                    f.Serialize(fs, this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }

    /// <summary>
    /// One site entry. Url, Title, WebID and SyncState serialize as child elements named after the
    /// properties, and List as repeated List elements.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class XmlSite
    {
        private string _urlField;

        private string _titleField;

        private string _quasadexWebIdField;

        private string _quasadexSyncStateField;

        private QuasadexSiteList[] _quasadexLists;

        public string Url
        {
            get
            {
                return this._urlField;
            }
            set
            {
                this._urlField = value;
            }
        }

        public string Title
        {
            get
            {
                return this._titleField;
            }
            set
            {
                this._titleField = value;
            }
        }

        public string WebID
        {
            get
            {
                return this._quasadexWebIdField;
            }
            set
            {
                this._quasadexWebIdField = value;
            }
        }

        public string SyncState
        {
            get
            {
                return this._quasadexSyncStateField;
            }
            set
            {
                this._quasadexSyncStateField = value;
            }
        }

        /// <summary>
        /// Each list is written as its own List element inside the Site element. A null array
        /// writes none.
        /// </summary>
        [XmlElement("List")]
        public QuasadexSiteList[] List
        {
            get
            {
                return this._quasadexLists;
            }
            set
            {
                this._quasadexLists = value;
            }
        }
    }
    /// <summary>
    /// One list within a site. Every value is kept as the plain string read from or written to the
    /// XML, with no parsing or checking.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class QuasadexSiteList
    {
        private string _titleField;

        private string _listIdField;

        private string _syncStateField;

        private string _syncDirectionField;

        public string Title
        {
            get
            {
                return this._titleField;
            }
            set
            {
                this._titleField = value;
            }
        }

        public string ListID
        {
            get
            {
                return this._listIdField;
            }
            set
            {
                this._listIdField = value;
            }
        }

        public string SyncState
        {
            get
            {
                return this._syncStateField;
            }
            set
            {
                this._syncStateField = value;
            }
        }

        public string SyncDirection
        {
            get
            {
                return this._syncDirectionField;
            }
            set
            {
                this._syncDirectionField = value;
            }
        }
    }
}

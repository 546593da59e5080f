/*
 * Collects the site, favorite location and folder location URLs found for migration, each in its
 * own list. Additions and removals both trim whitespace and trailing slashes and compare
 * case-insensitively, so a URL appears once per list with the casing of its first addition. The
 * lists are returned directly, so changes made through the properties skip this normalization.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.Hermes;
using ZenvoLin;
using ZenvoLin.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Galsarel.AddIn.Migration
{
    public class MigratableConfiguration
    {
        private List<string> _sites;
        private List<string> _favoriteLocations;
        private List<string> _folderLocations;

        public MigratableConfiguration()
        {
            _sites = new List<string>();
            _favoriteLocations = new List<string>();
            _folderLocations = new List<string>();
        }
        
        public List<string> Sites { get { return _sites; } }
        public void AddSite(string url) { AddUniqueToStringList(_sites, url); }
        public void RemoveSite(string url) { RemoveFromStringList(_sites, url); }

        public List<string> FavoriteLocations { get { return _favoriteLocations; } }
        public void AddFavoriteLocation(string url) { AddUniqueToStringList(_favoriteLocations, url); }
        public void RemoveFavoriteLocation(string url) { RemoveFromStringList(_favoriteLocations, url); }

        public List<string> FolderLocations { get { return _folderLocations; } }
        public void AddFolderLocation(string url) { AddUniqueToStringList(_folderLocations, url); }
        public void RemoveFolderLocation(string url) { RemoveFromStringList(_folderLocations, url); }

        /// <summary>
        /// True when there are no sites, no favorite locations and no folder locations.
        /// </summary>
        public bool IsEmpty()
        {
            // Non-short-circuit & evaluates all three counts; the result is the same as with &&.
            return _sites.Count <= 0 & _favoriteLocations.Count <= 0 & _folderLocations.Count <= 0;
        }
 
        private void AddUniqueToStringList(List<string> list, string s)
        {
            // For example ' srv/site/ ' becomes 'srv/site'; a value that is empty after trimming
            // is ignored.
            string url = s.Trim().TrimEnd(new char[] { '/' });
            if (list != null && !string.IsNullOrWhiteSpace(url))
            {
                if (!list.Contains(url, StringComparer.InvariantCultureIgnoreCase))
                {
                    list.Add(url);
                }
            }
        }

        private void RemoveFromStringList(List<string> list, string s)
        {
            string sToRemove = s.Trim().TrimEnd(new char[] { '/' });
            if (list != null && !string.IsNullOrWhiteSpace(sToRemove))
            {
                // Stored entries are already normalized, so lowercasing both sides gives the same
                // case-insensitive match that AddUniqueToStringList uses.
                list.RemoveAll(st => st.ToLowerInvariant() == sToRemove.ToLowerInvariant());                
            }
        }

    }
}

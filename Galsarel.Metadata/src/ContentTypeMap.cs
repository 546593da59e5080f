using System.Collections.Concurrent;

namespace Galsarel.Metadata
{
    /// <summary>
    /// Remembers the content type last chosen for files of an extension in a folder, so the
    /// metadata editor offers it first next time.
    /// </summary>
    public static class ContentTypeMap
    {
        private static readonly ConcurrentDictionary<string, string> m_map = new ConcurrentDictionary<string, string>();

        public static string Find(string path, string extension)
        {
            string name;
            return m_map.TryGetValue(Key(path, extension), out name) ? name : null;
        }

        public static void Add(string path, string extension, string contentTypeName)
        {
            m_map[Key(path, extension)] = contentTypeName;
        }

        private static string Key(string path, string extension)
        {
            return (path ?? string.Empty).ToLowerInvariant() + "|" + (extension ?? string.Empty).ToLowerInvariant();
        }
    }

    /// <summary>Fixed content ids of the content roots: sites are accounts, under the accounts folder.</summary>
    public enum TContentRoot
    {
        SitesRoot = Galsarel.General.Interfaces.SpecialItemId.AccountsFolder
    }
}

using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Galsarel.AddIn.Migration
{
    /// <summary>
    /// A registry export file (.reg, "Windows Registry Editor Version 5.00" or "REGEDIT4") read
    /// into its keys; stands where MaitakeRegistryManager is given a mock path instead of the
    /// registry.
    /// </summary>
    public class RegFileObject
    {
        private readonly Hashtable _keys = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public RegFileObject(string path)
        {
            Hashtable values = null;
            string pending = null;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                // A value that ends with a backslash goes on on the next line.
                string line = pending == null ? rawLine.Trim() : pending + rawLine.Trim();
                if (line.EndsWith("\\") && !line.StartsWith("["))
                {
                    pending = line.Substring(0, line.Length - 1);
                    continue;
                }
                pending = null;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string key = line.Substring(1, line.Length - 2);
                    values = _keys[key] as Hashtable;
                    if (values == null)
                        _keys[key] = values = new Hashtable();
                }
                else if (values != null && line.StartsWith("\""))
                {
                    int end = ClosingQuote(line, 1);
                    int equals = end < 0 ? -1 : line.IndexOf('=', end);
                    if (equals < 0)
                        continue;
                    string name = Unescape(line.Substring(1, end - 1));
                    string data = line.Substring(equals + 1).Trim();
                    // Only string values are kept, as GetRegistryStrings keeps them from the registry.
                    if (data.StartsWith("\"") && data.EndsWith("\"") && data.Length >= 2 && !values.ContainsKey(name))
                        values.Add(name, Unescape(data.Substring(1, data.Length - 2)));
                }
            }
        }

        /// <summary>The string values of one key ("HKEY_CURRENT_USER\..."); empty when the file has no such key.</summary>
        public Hashtable GetSelectedValueStrings(string key)
        {
            Hashtable values = _keys[key] as Hashtable;
            return values == null ? new Hashtable() : (Hashtable)values.Clone();
        }

        private static int ClosingQuote(string line, int start)
        {
            for (int i = start; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '"') return i;
            }
            return -1;
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) i++;
                sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }
}

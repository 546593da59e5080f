using System;

namespace Galsarel.General.Utilities
{
    /// <summary>
    /// Helper for manipulating file names.
    /// </summary>
    public class FileNameHelper
    {
        public static String GetNameWithoutExtension(string name)
        {
            int pos = name.LastIndexOf('.');
            // A dot at index 0 counts as no extension: ".config" is returned whole, and "a.b.txt"
            // gives "a.b". Null throws.
            if (pos <= 0)
            {
                return name;
            }
            return name.Substring(0, pos);
        }

        /// <summary>
        /// Returns the extension of the name if is has one, otherwise an empty string.
        /// This includes the dot '.' that precedes the extension.
        /// </summary>
        public static String GetFileExtension(string name)
        {
            int pos = name.LastIndexOf('.');
            // Same rule as GetNameWithoutExtension: "a.b.txt" gives ".txt", and ".config" gives an
            // empty string.
            if (pos <= 0)
            {
                return String.Empty;
            }
            return name.Substring(pos);
        }
    }

}

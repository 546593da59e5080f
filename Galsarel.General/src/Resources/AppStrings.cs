using System;
using System.Globalization;
using System.Resources;

namespace Galsarel.General.Resources
{
    /// <summary>
    /// Application strings looked up by key from AppStrings.resx, in the culture the add-in sets.
    /// </summary>
    public static class AppStrings
    {
        private static ResourceManager resourceMan;

        public static CultureInfo Culture { get; set; }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Galsarel.General.Resources.AppStrings", typeof(AppStrings).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// The text of the key, formatted with the arguments; an unknown key gives the key itself.
        /// </summary>
        public static string Format(string name, params object[] args)
        {
            string text = ResourceManager.GetString(name, Culture) ?? name;
            return args.Length == 0 ? text : string.Format(Culture, text, args);
        }

        /// <summary>
        /// A text of the form "current|legacy" gives its first part on Windows 8 and later, its last
        /// part before; a text without "|" is returned as it is.
        /// </summary>
        public static string SelectByWindowsVersion(string text)
        {
            if (text == null || !text.Contains("|"))
                return text;
            string[] parts = text.Split('|');
            return Environment.OSVersion.Version >= new Version(6, 2) ? parts[0] : parts[parts.Length - 1];
        }
    }
}

/*
 * Gives the per-user working folder and five install-time values. Nothing is cached here: each
 * property read rebuilds the folder path or calls LocalSettings.Value again, passing a fixed
 * setting name and an empty string.
 */
using System;
using System.IO;
using Galsarel.General.Configuration;

namespace Galsarel.General
{
    /// <summary>
    /// Application facts: the working folder on this machine, and the values set at install time, read from the local settings.
    /// </summary>
    public static class AppSettings
    {
        public static string WorkingFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Galsarel", "Engage");
                // CreateDirectory does nothing when the folder already exists, so each read
                // returns a folder that is there, such as Galsarel\Engage under local application
                // data.
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string InstallTimeLicenseKey { get { return LocalSettings.Value("InstallTimeLicenseKey", string.Empty); } }
        public static string SharePointAdministratorUrl { get { return LocalSettings.Value("SharePointAdministratorUrl", string.Empty); } }
        public static string ExtendedProvider { get { return LocalSettings.Value("ExtendedProvider", string.Empty); } }
        public static string MigrationBehavior { get { return LocalSettings.Value("MigrationBehavior", string.Empty); } }
        public static string CompanyName { get { return LocalSettings.Value("CompanyName", string.Empty); } }
    }
}

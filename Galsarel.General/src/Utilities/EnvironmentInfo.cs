using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace Galsarel.General.Utilities
{
    /// <summary>
    /// Facts about this machine, its user and the host program, as the system reports them.
    /// </summary>
    public static class EnvironmentInfo
    {
        public static string MachineName { get { return Environment.MachineName; } }

        /// <summary>
        /// Identifies this machine and user (Base64); the key of the encrypted settings and of the engine.
        /// </summary>
        public static string SystemIdentifier
        {
            get { return Convert.ToBase64String(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName)); }
        }

        public static string MachineId { get { return SystemIdentifier; } }

        public static bool Is64BitOs { get { return Environment.Is64BitOperatingSystem; } }
        public static string FriendlyOsName { get { return Environment.OSVersion.VersionString; } }
        public static string OsVersion { get { return Environment.OSVersion.Version.ToString(); } }

        public static string EngageVersion { get { return GetFileVersion(Path.GetFileName(typeof(EnvironmentInfo).Assembly.Location)); } }
        public static string SyncEngineVersion { get { return GetFileVersion("ZenvoLin.dll"); } }

        /// <summary>
        /// The version of the host program (Outlook) this process runs in, as its file reports it.
        /// </summary>
        public static string OutlookVersion
        {
            get
            {
                Assembly host = Assembly.GetEntryAssembly();
                string version = (host != null) ? FileVersionInfo.GetVersionInfo(host.Location).FileVersion : null;
                return version ?? Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion ?? string.Empty;
            }
        }

        public static string OutlookMajorVersion { get { return OutlookVersion.Split('.')[0]; } }

        public static string AdminClientUserAgent { get { return "Galsarel Engage " + EngageVersion; } }

        public static string CurrentUserEmailAddress { get { return IdentityManager.Instance.EmailAddress; } }

        /// <summary>
        /// File version of a file beside this assembly, or an empty string when there is none.
        /// </summary>
        public static string GetFileVersion(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(EnvironmentInfo).Assembly.Location), fileName);
            return File.Exists(path) ? FileVersionInfo.GetVersionInfo(path).FileVersion ?? string.Empty : string.Empty;
        }

        /// <summary>
        /// The class the system registers for a file extension (".xlsx" gives e.g. "Excel.Sheet.12"), or null.
        /// </summary>
        public static string GetApplicationClassForExtension(string extension)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension ?? string.Empty))
                    return (key != null) ? key.GetValue(null) as string : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

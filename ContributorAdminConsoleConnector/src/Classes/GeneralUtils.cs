using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using ContributorAdminConsoleConnector.Managers;


namespace ContributorAdminConsoleConnector.Classes
{
    /**
     * A class containing common helper functions.
     */
    public class GeneralUtils
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern uint GetTempFileName(
            string pathName,
            string prefixString, 
            uint unique,
            StringBuilder buffer); 

        private static Logger _logger = LogManager.GetLogger();


        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CryptProtectData(
            ref DATA_BLOB pDataIn,
            string szDataDescr,
            IntPtr pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            CryptProtectFlags dwFlags,
            ref DATA_BLOB pDataOut);

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CryptUnprotectData(
            ref DATA_BLOB pDataIn,
            IntPtr pDescription,
            IntPtr pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            CryptProtectFlags dwFlags,
            ref DATA_BLOB pDataOut);

        private delegate void CGO_UTIL_EnumerateMAPIProfilesCallback([MarshalAs(UnmanagedType.LPWStr)] string profileName, int isDefault);

        // Flag used by the CryptProtect/Unprotect APIs
        [Flags]
        enum CryptProtectFlags
        {
            CRYPTPROTECT_UI_FORBIDDEN = 0x1,
            CRYPTPROTECT_LOCAL_MACHINE = 0x4,
            CRYPTPROTECT_CRED_SYNC = 0x8,
            CRYPTPROTECT_AUDIT = 0x10,
            CRYPTPROTECT_NO_RECOVERY = 0x20,
            CRYPTPROTECT_VERIFY_PROTECTION = 0x40
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        static extern int GetLongPathName(
            string shortPathName,
            StringBuilder longPathName,
            int bufSize);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHGetSetFolderCustomSettings(
            [In, Out] ref SHFOLDERCUSTOMSETTINGS pfcs,
            string pszPath,
            FCS dwReadWrite);

        [Flags]
        private enum FCSM : uint
        {
            FCSM_VIEWID = 0x00000001,
            FCSM_WEBVIEWTEMPLATE = 0x00000002,
            FCSM_INFOTIP = 0x00000004,
            FCSM_CLSID = 0x00000008,
            FCSM_ICONFILE = 0x00000010,
            FCSM_LOGO = 0x00000020,
            FCSM_FLAGS = 0x00000040,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFOLDERCUSTOMSETTINGS
        {
            public uint dwSize;
            public FCSM dwMask;
            public IntPtr pvid;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszWebViewTemplate;
            public uint cchWebViewTemplate;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszWebViewTemplateVersion;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszInfoTip;
            public uint cchInfoTip;
            public IntPtr pclsid;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszIconFile;
            public uint cchIconFile;
            public int iIconIndex;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pszLogo;
            public uint cchLogo;
        }
        [Flags]
        private enum FCS : uint
        {
            FCS_READ = 0x00000001,
            FCS_FORCEWRITE = 0x00000002,
            FCS_WRITE = 0x00000003,
        }

        /**
         * Used to create a unique file name for document library sync
         */
        public static string GetUniqueFileName(string extension)
        {
            // Null and empty give no extension; "txt" and ".txt" both end up as ".txt".
            if (extension == null || extension.Length == 0)
                extension = "";
            else if (!extension.StartsWith("."))
                extension = "." + extension;

            // Sixteen digits down to hundredths of a second, e.g. 2024 05 01 13 45 07 and 12 gives
            // "2024050113450712".
            string uniqueName = DateTime.UtcNow.ToString("yyyyMMddHHmmssff", System.Globalization.CultureInfo.InvariantCulture);

            RandomNumberGenerator rg = RandomNumberGenerator.Create();
            byte[] randomByte = new byte[1];

            // One random byte adds only 256 values, so two calls in the same hundredth of a second
            // can still clash; GetTempFileName retries on that.
            rg.GetBytes(randomByte);
            // Zero-padded to three digits so the name length stays fixed, e.g. byte 7 becomes
            // "007" and 255 stays "255".
            uniqueName += randomByte[0].ToString("000", System.Globalization.CultureInfo.InvariantCulture);

            return uniqueName + extension;
        }

        /**
         * Equals ignore case
         */
        public static bool EqualsIgnoreCase(String stringA, String stringB)
        {
            // Throws NullReferenceException when stringA is null; a null stringB just returns
            // false.
            return stringA.Equals(stringB, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetLongPathName(string shortPathName)
        {
            // The buffer and the size passed both stay at 259 characters, so a long path of 259 or
            // more falls back to the short name.
            StringBuilder pathName = new StringBuilder(259);
            int error = GetLongPathName(shortPathName, pathName, 259);
            // Zero means failure; a value above the buffer size is the size needed, so the buffer
            // was too small and nothing usable was written.
            if (error == 0 || error > 259)
            {
                return shortPathName;
            }
            else
            {
                return pathName.ToString();
            }
        }

        /**
         * Decode url encoding
         * Escaped byte sequences are collected and decoded as UTF8, so multi-byte
         * characters are not mangled.
         */
        public static string UrlDecode(string incoming)
        {
            StringBuilder unescapedStringBuilder = new StringBuilder();
            MemoryStream ms = null;

            for(int i=0; i<incoming.Length; i++)
            {
                char chEscapee = incoming[i];
                // A '%' needs two characters after it to be decoded; when it is too near the end
                // it is copied through as text.
                if (chEscapee == '%' && i + 2 < incoming.Length)
                {
                    if (ms == null)
                        ms = new MemoryStream();

                    // Consecutive escapes gather in ms so that a sequence such as %C3%A9 is
                    // decoded as one UTF-8 character and not as two separate bytes.
                    string hex = incoming.Substring(i + 1, 2);
                    // Skip next 2 - on next loop skips % 
                    i = i + 2;

                    // A pair that is not valid hex is dropped quietly, and so is its '%'.
                    try
                    {
                        byte b = byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture);
                        ms.WriteByte(b);
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else // Non-escape character
                {

                    // A plain character ends the escape run, so the bytes gathered so far are
                    // decoded before the character is appended.
                    if (ms != null)
                    {
                        try
                        {
                            unescapedStringBuilder.Append(Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length));
                        }
                        catch
                        {
                            // ignored
                        }
                        ms.Close();
                        ms = null;
                    }
                    unescapedStringBuilder.Append(chEscapee);
                }
            }
            // Flushes an escape run that reaches the end of the string.
            if (ms != null)
            {
                try
                {
                    unescapedStringBuilder.Append(Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length));
                }
                catch
                {
                    // ignored
                }
                ms.Close();
                ms = null;
            }
            return unescapedStringBuilder.ToString();
        }

        /**
         * Gets the relative path to the folder.
         * Returns null if fullPath is not contained within basePath.
         */
        public static String GetRelativePath(String basePath, String fullPath)
        {
            // The prefix must end at a separator, so base "C:\a" matches "C:\a\x" but not
            // "C:\ab\x".
            if (fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                && (fullPath.Length == basePath.Length || basePath.Length == 0
                    || basePath.EndsWith("\\") || fullPath[basePath.Length] == '\\'))
            {
                String relativePath = fullPath.Substring(basePath.Length);
                return relativePath.TrimStart('\\');   // relative never starts with backslash
            }
            else
                return null;
        }

        /**
         * Sanitize, then combine URLs with "/"
         */
        public static String CombineUrls(String baseUrl, String relativeUrl)
        {
            if (!baseUrl.EndsWith("/"))
                baseUrl += "/";
            relativeUrl = relativeUrl.TrimStart('/');

            return baseUrl + relativeUrl;
        }

        /**
         * Test if the provided extended URL starts with the base URL and return the rest if it does.
         * The comparison is case insensitive and the returned rest will not have a trailing "/" unless one
         * followed the last "/" in the base URL.
         */
        public static String GetRelativeUrl(String baseUrl, String extendedUrl)
        {
            // With the slash added, base "/a" will not match "/ab/c" but will match "/a/c", giving
            // "c".
            if (!baseUrl.EndsWith("/"))
                baseUrl += "/";

            // Null means extendedUrl is not under baseUrl.
            if (!extendedUrl.StartsWith(baseUrl, StringComparison.OrdinalIgnoreCase))
                return null;   // no match

            return extendedUrl.Substring(baseUrl.Length);
        }

        /**
         * Compares URLs after removing the server part with a case insensitive comparison.
         */
        public static String GetRelativeIgnoreServer(String baseUrl, String extendedUrl)
        {
            return GetRelativeUrl(GetRightPart(baseUrl), GetRightPart(extendedUrl));
        }

        /**
         * Append the relative URI to the URL host.
         */
        public static String AppendToServerPart(String serverUrl, String relativeUrl)
        {
            return CombineUrls(GetServerPart(serverUrl), relativeUrl);
        }

        /**
         * Gets the server URL including the scheme and host name.
         */
        public static String GetServerPart(String url)
        {
            int hostStart = url.IndexOf("//");
            if (hostStart == -1)
                hostStart = 0;
            else
                hostStart += 2;   // after the host colon slash colon

            int hostEnd = url.IndexOf('/', hostStart);
            if (hostEnd == -1)  // if there is no host part, return the original input
                return url;

            return url.Substring(0, hostEnd);
        }

        /**
         * Trims the scheme and host name from the URL leaving the relative URI.
         */
        public static String TrimServerPart(String url)
        {
            int hostStart = url.IndexOf("//");
            if (hostStart == -1)
                hostStart = 0;
            else
                hostStart += 2;   // after the host colon slash colon

            int hostEnd = url.IndexOf('/', hostStart);
            if (hostEnd == -1)  // if there is no path part, return the original input
                return url;

            return url.Substring(hostEnd);
        }

        /**
         * Gets the right part of a URL starting with the first slash after ://
         * Returns "/" if no "/" past the host and scheme.
         */
        public static string GetRightPart(string url)
        {
            int hostStart = url.IndexOf("//");
            if (hostStart == -1)
                hostStart = 0;
            else
                hostStart += 2;   // after the host colon slash colon

            // Without a scheme the first "/" counts as the path start, so "/a/b" gives "/a/b".
            int hostEnd = url.IndexOf('/', hostStart);
            if (hostEnd == -1)  // if there is no right part, return slash
                return "/";

            return url.Substring(hostEnd);
        }

        /**
         * Gets the file name from a URL.
         */
        public static String GetFileNameFromUrl(String url)
        {
            url = url.Trim();
            // remove end slash
            url = url.TrimEnd('/');

            // get name
            int pos = url.LastIndexOf('/');
            return url.Substring(pos + 1);
        }

        /**
         * Gets the containing folder of the file fractured by the specified URL.
         */
        public static String GetPathFromUrl(String url)
        {
            url = url.Trim();
            int pos = url.LastIndexOf('/');
            if (pos == -1)
                return "";
            return url.Substring(0, pos);
        }

        /**
         * Creates a unique file name in the temp directory with the provided extension.
         * This routine will try repeatedly to find a file name that does not already exist.
         * If one can't be found in the first 20 tries, null is returned.
         */
        public static String GetTempFileName(String extension)
        {
            // get temp path
            String path = Path.GetTempPath();
            // The loop is capped at 20 tries, and null means every name either existed or failed
            // to be created.
            if (path == null)
                return null;

            // attempt to get a unique file name in the temp path
            String fileName = null;
            for (int i = 0; i < 20; i++)
            {
                // create unique name
                String name = GeneralUtils.GetUniqueFileName(extension);
                String filePath = path + "\\" + name;

                // test if it already exists
                if (!File.Exists(filePath))
                {
                    try
                    {
                        // CreateNew fails if the file appeared after the Exists check, and the
                        // catch then tries another name. This also holds the name by leaving an
                        // empty file behind.
                        FileStream fs = File.Open(filePath, FileMode.CreateNew);
                        fs.Close();
                        fileName = filePath;
                    }
                    catch (Exception)
                    {
                        continue;   // try another name
                    }
                    // Reached only once a file has been created.
                    break;
                }
            }
            return fileName;
        }

        /**
         * Creates a temporary file in the temp directory using the system naming scheme.
         * Returns null if the file could not be created.
         */
        public static String GetTempFileName()
        {
            String path = Path.GetTempPath();
            if (path == null)
                return null;

            StringBuilder buffer = new StringBuilder(260);
            // A unique value of 0 makes the system create the file and pick a name like
            // "CGOxxxx.tmp"; a result of 0 means failure.
            uint result = GetTempFileName(path, "CGO", 0, buffer);
            if (result == 0)
                return null;

            return buffer.ToString();
        }

        /**
         * Retrieves a string value from the specified subkey of the specified root registry key.
         */
        public static String RetrieveRegistryString(RegistryKey regkey, String subkeyname, String valuename)
        {
            // Returns "" when the key cannot be opened; returns null when the value is missing or
            // is not a string.
            String foundstr = "";
            RegistryKey loc = null;
            try
            {
                // Opened read-only.
                loc = regkey.OpenSubKey(subkeyname, false);
            }
            catch
            {
                // this consumes a security exception thrown when the user doesn't have permissions for the reg key
                // it also consumes the IOException thrown when the key was not found
                // both cases are handled in the next if statement
            }
            if (loc != null)
            {
                try
                {
                    foundstr = loc.GetValue(valuename) as string;
                }
                catch
                {
                    // this consumes a security exception thrown when the user doesn't have permissions for the value key
                    // it also consumes the IOException thrown when the key was not found
                    // both cases are handled in the next if statement
                }
                loc.Close();
            }
            return foundstr;
        }

        /**
         * Are the arrays of ulongs equal?
         */
        public static Boolean ArraysEqual(ulong[] array1, ulong[] array2)
        {
            // Two null arrays count as equal; a null array never equals a non-null one.
            if ((array1 == null) && (array2 == null))
                return true;
            if ((array1 == null) || (array2 == null))
                return false;
            if (array1.Length != array2.Length)
                return false;
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                    return false;
            }
            return true;
        }

        /**
         * Change folder view class ID
         */
        public static bool SetShellFolderClassID(string folderpath, Guid classid)
        {
            IntPtr pClsid = IntPtr.Zero;
            // Guid.Empty leaves pclsid null, which writes the custom class ID with no value.
            if (classid != Guid.Empty)
            {
                byte[] bytes = classid.ToByteArray();
                pClsid = Marshal.AllocCoTaskMem(bytes.Length);
                Marshal.Copy(bytes, 0, pClsid, bytes.Length);
            }
            SHFOLDERCUSTOMSETTINGS fcs = new SHFOLDERCUSTOMSETTINGS();
            // The API checks dwSize against the struct, so it must be set before the call.
            fcs.dwSize = (uint)Marshal.SizeOf(fcs);
            fcs.dwMask = FCSM.FCSM_CLSID;
            fcs.pclsid = pClsid;
            uint retcode = 1;
            try
            {
                // FORCEWRITE is used on its own; FCS_WRITE (3) would also set the READ bit.
                retcode = SHGetSetFolderCustomSettings(ref fcs, folderpath, FCS.FCS_FORCEWRITE);
            }
            catch
            {   // Nothing to do, I just don't want it crashing Outlook
            }
            // The CLSID buffer is freed whatever the outcome, as the call copies what it needs.
            if (pClsid != IntPtr.Zero)
                Marshal.FreeCoTaskMem(pClsid);
            // Zero is S_OK; any failure HRESULT, or an exception that leaves retcode at 1, gives
            // false.
            if (retcode != 0)
                return false;
            else
                return true;
        }

        /**
         * Get get folder view class ID
         */
        public static bool GetShellFolderClassID(string folderpath, out Guid classid)
        {
            classid = Guid.Empty;
            int len = Marshal.SizeOf(typeof(Guid));
            // Sixteen bytes to receive the CLSID; the API writes into this buffer and does not
            // allocate one.
            IntPtr pClsid = Marshal.AllocCoTaskMem(len);
            SHFOLDERCUSTOMSETTINGS fcs = new SHFOLDERCUSTOMSETTINGS();
            fcs.dwSize = (uint)Marshal.SizeOf(fcs);
            fcs.dwMask = FCSM.FCSM_CLSID;
            fcs.pclsid = pClsid;
            uint retcode = 1;
            try
            {
                retcode = SHGetSetFolderCustomSettings(ref fcs, folderpath, FCS.FCS_READ);
            }
            catch
            {   // Nothing to do, I just don't want it crashing Outlook
            }
            // The buffer is freed on both the failure and success paths.
            if (retcode != 0)
            {
                Marshal.FreeCoTaskMem(pClsid);
                return false;
            }
            
            byte[] data = new byte[len];
            Marshal.Copy(pClsid, data, 0, len);
            Marshal.FreeCoTaskMem(pClsid);

            try {
                classid = new Guid(data);
            } catch {
                return false;
            }
            
            return true;
        }

        #region GUID parse functions
        /// <summary>
        /// Adds any missing braces and makes the hex upper-case, e.g. "09bde7cc-…" becomes
        /// "{09BDE7CC-…}". Throws on null.
        /// </summary>
        public static string ParseGUIDForXmlOutput(string guid)
        {
            //{09BDE7CC-A223-4DF3-93EA-D5FC12E7B2A3}
            //09bde7cc-a223-4df3-93ea-d5fc12e7b2a3
            if (!guid.StartsWith("{"))
                guid = "{" + guid;
            if (!guid.EndsWith("}"))
                guid = guid + "}";
            return guid.ToUpper();
        }
        #endregion

    }
}

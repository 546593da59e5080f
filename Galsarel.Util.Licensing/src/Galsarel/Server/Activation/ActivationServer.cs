using System;
using System.Text;
using System.Diagnostics;
using Microsoft.Win32;

using Galsarel.Util.Licensing;

namespace Galsarel.Server.Activation
{
    /// <summary>
    /// Static helpers for the activation server: hash a license key together with a machine Id, and
    /// split a key into plain values.
    /// </summary>
    public class ActivationServer
    {
        /// <summary>
        /// Generate the authentication string.
        /// </summary>
        /// <param name="machineId">Machine Id included in the request.</param>
        /// <param name="licenseKey">License key included in the request.</param>
        /// <returns>A Base64 SHA-1 hash of this license key and machine Id.</returns>
        public static string GenerateAuthentication(string machineId, string licenseKey)
        {
            System.Security.Cryptography.SHA1CryptoServiceProvider hashProvider = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            hashProvider.Initialize();
            // The key comes before the machine Id with no separator, so the other side must join
            // them in the same order. Because there is no separator, "AB"+"C" and "A"+"BC" hash
            // alike. A null argument joins as an empty string.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(licenseKey + machineId);
            byte[] hash = hashProvider.ComputeHash(bytes);
            // SHA-1 gives 20 bytes, so the result is always 28 Base64 characters ending in one
            // '='.
            return System.Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Converts the license key string into its component elements.
        /// </summary>
        /// <param name="licenseKey">The client license key string</param>
        /// <param name="purchaseDate">The license purchase date</param>
        /// <param name="edition">The license edition</param>
        /// <param name="editionName">The license edition</param>
        /// <param name="platform">The license platform</param>
        /// <param name="platformName">The license platform</param>
        /// <param name="licenseQuantity">The license quantity</param>
        /// <param name="licenseVersion">The minimum required version for this license</param>
        /// <returns>True if the license key was successfully converted; otherwise false.</returns>
        public static bool ParseLicenseKey(string licenseKey, out DateTime purchaseDate, out int edition, out string editionName, out int platform, out string platformName, out int licenseQuantity, out string licenseVersion)
        {
            //initialize out params
            bool result = false;
            // These are the values returned when the key cannot be read: -1 and empty strings mean
            // "not parsed".
            purchaseDate = DateTime.MinValue;
            edition = -1;
            editionName = string.Empty;
            platform = -1;
            platformName = string.Empty;
            licenseQuantity = -1;
            licenseVersion = string.Empty;

            // LicenseUtil.ReadKey returns null for a key version other than 1 or 2. Reading
            // KeyVersion then throws, so such a key is reported as not parsed.
            try
            {
                //read the license key.
                ILicense l = LicenseUtil.ReadKey(licenseKey);

                //parse the key according to its version
                switch (l.KeyVersion)
                {
                    // The out parameters pass straight through. If a nested call throws partway,
                    // the fields it already assigned keep their parsed values even though the
                    // method returns false.
                    case 1: ParseLicenseKey((l as LicenseV1), out purchaseDate, out edition, out editionName, out platform, out platformName, out licenseQuantity, out licenseVersion); break;
                    case 2: ParseLicenseKey((l as LicenseV2), out purchaseDate, out edition, out editionName, out platform, out platformName, out licenseQuantity, out licenseVersion); break;
                }

                result = true;
            }
            catch (Exception ex)
            {
                // Every failure, including a malformed key, is written to the trace listeners and
                // turned into false instead of being thrown.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Version 1 mapping. editionName and platformName are null for codes not registered in
        /// Editions or Platforms, e.g. edition 5. licenseVersion is "Major.Minor", e.g. "3.2"; the
        /// release number is dropped.
        /// </summary>
        public static bool ParseLicenseKey(LicenseV1 license, out DateTime purchaseDate, out int edition, out string editionName, out int platform, out string platformName, out int licenseQuantity, out string licenseVersion)
        {
            purchaseDate = license.PurchaseDate;
            edition = (int)license.Edition;
            editionName = Galsarel.Util.Licensing.LicenseV1.Editions.GetName(license.Edition);
            platform = (int)license.Platform;
            platformName = Galsarel.Util.Licensing.LicenseV1.Platforms.GetName(license.Platform);
            licenseQuantity = System.Convert.ToInt32(license.LicenseQuantity);
            licenseVersion = string.Format("{0}.{1}", license.MajorVersion, license.MinorVersion);
            return true;
        }

        /// <summary>
        /// Version 2 reuses the version 1 out slots: Applications fills edition and
        /// ApplicationAttributes fills platform. licenseVersion is the sync engine version as a
        /// plain number.
        /// </summary>
        public static bool ParseLicenseKey(LicenseV2 license, out DateTime purchaseDate, out int edition, out string editionName, out int platform, out string platformName, out int licenseQuantity, out string licenseVersion)
        {
            purchaseDate = license.PurchaseDate;
            edition = (int)license.Applications;
            editionName = ((ContributorApplications)license.Applications).ToString();
            platform = (int)license.ApplicationAttributes;
            platformName = ((ApplicationAttributes)license.ApplicationAttributes).ToString();
            licenseQuantity = System.Convert.ToInt32(license.LicenseQuantity);
            licenseVersion = license.SyncEngineVersion.ToString();
            return true;
        }
    }
}

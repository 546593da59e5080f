/*
 * Maps license key strings to license objects and converts purchase dates to and from a day count.
 * ReadKey gets the key version through InternalKey, then creates the matching LicenseV1 or
 * LicenseV2, which decodes the same string again.
 */
using System;

namespace Galsarel.Util.Licensing
{
    public static class LicenseUtil
    {
        /// <summary>
        /// Gets the key version from the internal key string.
        /// </summary>
        /// <param name="licenseKey">The license key string.</param>
        /// <returns>
        /// The license key version 
        /// </returns>
        public static uint GetKeyVersion(string licenseKey)
        {
            InternalKey internalKey = InternalKey.FromLicenseKeyString(licenseKey);
            return internalKey.KeyVersion;
        }

        public static DateTime GetPurchaseDateAsDate(uint purchaseDate)
        {
            // Counts days from 1 January 2003; for example 365 gives 1 January 2004.
            DateTime baseDate = new DateTime(2003, 1, 1);
	        double purchaseDateValue = Convert.ToDouble(purchaseDate);
	        return baseDate.AddDays(purchaseDateValue);
        }

        public static uint GetPurchaseDateAsUInt(DateTime purchaseDate)
        {
            DateTime baseDate = new DateTime(2003, 1, 1);
            // Only whole days count, and Convert.ToUInt32 throws OverflowException for dates
            // before the base date, for example 31 December 2002, which gives -1.
            return Convert.ToUInt32((purchaseDate - baseDate).Days);
        }

        public static ILicense ReadKey(string key)
        {
            //get the version
            uint keyVersion = GetKeyVersion(key);
            // Stays null for any key version other than 1 or 2, so callers get null rather than an
            // exception.
            ILicense license = null;

            switch (keyVersion)
            {
                case 1:
                    {
                        license = new LicenseV1();
                        license.ReadKey(key);
                        break;
                    }

                case 2:
                    {
                        // The 0 passed here is replaced by ReadKey, which reads the sync engine
                        // version from the key.
                        license = new LicenseV2(0);
                        license.ReadKey(key);
                        break;
                    }
            }

            return license;
        }
    }
}

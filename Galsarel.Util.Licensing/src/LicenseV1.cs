/*
 * Represents a first-generation license whose fields are packed into the five parts of an
 * InternalKey. CreateKey fills each part from the properties and turns the parts into the key
 * string: key version, edition and the major, minor and release version go in part1, the purchase
 * day count in part2, the quantity in part3 and the platform in part5, with values from
 * InternalKey.getRandomBits in the remaining positions. ReadKey takes the same positions back out.
 * The nested Editions and Platforms classes map numeric codes to display names, which
 * GetLicenseDocument uses when it describes the license as XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Galsarel.Util.Licensing
{
    public class LicenseV1 : LicenseBase, ILicense
    {
        /// <summary>
        /// Code table for the Edition field, mapping codes to display names in both directions.
        /// </summary>
        public static class Editions
        {
            public const int CGO_LCS_EDITION_MIN = 1;
            public const int CGO_LCS_EDITION_MAX = 32;

            /// <summary>
            /// The product has not been initialized.
            /// </summary>
            public const int CGO_LCS_UNDEFINED_EDITION = 0;
            /// <summary>
            /// Personal Edition 5.0.
            /// </summary>
            public const int CGO_LCS_PERSONAL_EDITION = 5;
            /// <summary>
            /// Workgroup Edition 5.0.
            /// </summary>
            public const int CGO_LCS_WORKGROUP_EDITION = 6;
            /// <summary>
            /// Free Edition.
            /// </summary>
            public const int CGO_LCS_FREE_EDITION = 7;
            /// <summary>
            /// Connect Edition 5.0.
            /// </summary>
            public const int CGO_LCS_CONNECT_EDITION = 8;
            /// <summary>
            /// Workgroup Edition 6.0 - Trial Edition.
            /// </summary>
            public const int CGO_LCS_WE_TRIAL_EDITION =  9;
            /// <summary>
            /// Workgroup Edition 6.0 - Notes Edition.
            /// </summary>
            public const int CGO_LCS_WE_NOTES_EDITION = 10;
            /// <summary>
            /// Workgroup Edition 6.0 - PWC Edition.
            /// </summary>
            public const int CGO_LCS_WE_PWC_EDITION = 11;
            public const int CGO_LCS_WE_NOTES_TRIAL_EDITION = 12;

            public const int CGO_LCS_QUASADEX_READER_EDITION = 14;
            public const int CGO_LCS_QUASADEX_CONTRIBUTOR_EDITION = 15;
            public const int CGO_LCS_QUASADEX_TRIAL_EDITION = 16;
            public const int CGO_LCS_QUASADEX_VIEWER_EDITION = 17;
            public const int CGO_LCS_QUASADEX_OUTLOOK_ONLINE_EDITION = 18;
            public const int CGO_LCS_QUASADEX_OUTLOOK_CLIENT_EDITION = 19;
            public const int CGO_LCS_QUASADEX_PROFESSIONAL_EDITION = 20;
            public const int CGO_LCS_QUASADEX_RUNTIME_EDITION = 21;
            public const int CGO_LCS_QUASADEX_DEVELOPER_EDITION = 22;

            /// <summary>
            /// Built on the first call to any public method; a null m_pairs is the signal that Init
            /// has not run yet.
            /// </summary>
            private static SortedDictionary<uint, string> m_pairs;
            private static uint[] m_values;
            private static string[] m_names;

            /// <summary>
            /// Fills the dictionary, then copies its keys and values into parallel arrays.
            /// SortedDictionary enumerates in ascending key order, so m_values[i] and m_names[i]
            /// describe the same edition. Both arrays start at code 6, and Contributor Trial (16)
            /// lands between 15 and 17 even though it is added last. Codes 0, 5, 7 and 8 are
            /// declared but get no entry, and Add would throw on a code added twice.
            /// </summary>
            private static void Init()
            {
                //create the new sorted dictionary
                m_pairs = new SortedDictionary<uint, string>();

                //load it with the editions
                m_pairs.Add(CGO_LCS_WORKGROUP_EDITION, "Workgroup");
                m_pairs.Add(CGO_LCS_WE_TRIAL_EDITION, "Workgroup Trial");
                m_pairs.Add(CGO_LCS_WE_NOTES_EDITION, "Workgroup Notes");
                m_pairs.Add(CGO_LCS_WE_PWC_EDITION, "TeamSync");
                m_pairs.Add(CGO_LCS_WE_NOTES_TRIAL_EDITION, "Workgroup Notes Trial");
                m_pairs.Add(CGO_LCS_QUASADEX_READER_EDITION, "Reader");
                m_pairs.Add(CGO_LCS_QUASADEX_CONTRIBUTOR_EDITION, "Contributor Client");
                m_pairs.Add(CGO_LCS_QUASADEX_VIEWER_EDITION,"Contributor Viewer");
                m_pairs.Add(CGO_LCS_QUASADEX_OUTLOOK_ONLINE_EDITION, "Contributor Uploader");
                m_pairs.Add(CGO_LCS_QUASADEX_OUTLOOK_CLIENT_EDITION, "Contributor Add-in");
                m_pairs.Add(CGO_LCS_QUASADEX_PROFESSIONAL_EDITION, "Contributor Professional");
                m_pairs.Add(CGO_LCS_QUASADEX_RUNTIME_EDITION, "Contributor Runtime");
                m_pairs.Add(CGO_LCS_QUASADEX_DEVELOPER_EDITION, "Contributor Developer");
                m_pairs.Add(CGO_LCS_QUASADEX_TRIAL_EDITION, "Contributor Trial");

                //copy the values
                m_values = new uint[m_pairs.Count];
                m_pairs.Keys.CopyTo(m_values, 0);

                //copy the names
                m_names = new string[m_pairs.Count];
                m_pairs.Values.CopyTo(m_names, 0);
            }

            /// <summary>
            /// Returns the shared array itself, so a caller that writes into it changes what later
            /// callers see.
            /// </summary>
            public static uint[] GetValues()
            {
                if (m_pairs == null)
                    Init();

                return m_values;
            }

            /// <summary>
            /// Linear, case-sensitive search by display name. An unknown name does not fail but
            /// returns m_values[0], the smallest code, which is 6 (Workgroup).
            /// </summary>
            public static uint GetValue(string name)
            {
                if (m_pairs == null)
                    Init();

                foreach (KeyValuePair<uint, string> pair in m_pairs)
                {
                    if (pair.Value.Equals(name))
                    {
                        return pair.Key;
                    }
                }

                return m_values[0];
            }

            public static string[] GetNames()
            {
                if (m_pairs == null)
                    Init();

                return m_names;
            }

            /// <summary>
            /// TryGetValue leaves name null for a code with no entry, so for example GetName(5)
            /// returns null rather than throwing.
            /// </summary>
            public static string GetName(uint value)
            {
                if (m_pairs == null)
                    Init();

                string name = null;
                m_pairs.TryGetValue(value, out name);
                return name;
            }
        }

        /// <summary>
        /// Same lookup scheme as Editions, applied to the Platform field.
        /// </summary>
        public static class Platforms
        {
            public const int CGO_LCS_PLATFORM_MIN = 1;
            public const int CGO_LCS_PLATFORM_MAX = 32;

            /// <summary>
            /// The platform has not been initialized.
            /// </summary>
            public const int CGO_LCS_UNKNOWN_PLATFORM = 0;
            /// <summary>
            /// PC Platform.
            /// </summary>
            public const int CGO_LCS_PC_PLATFORM = 1;
            /// <summary>
            /// Unused.
            /// </summary>
            public const int CGO_LCS_PPC_PLATFORM = 2;
            /// <summary>
            /// API-Enabled Platform.
            /// </summary>
            public const int CGO_LCS_API_ENABLED_PLATFORM = 3;
            /// <summary>
            /// Trial Platform.
            /// </summary>
            public const int CGO_LCS_TRIAL_PLATFORM = 4;
            /// <summary>
            /// Developer Platform.
            /// </summary>
            public const int CGO_LCS_SDK_CGO_PLATFORM = 5;
            public const int CGO_LCS_SDK_EXT_PLATFORM = 6;

            private static SortedDictionary<uint, string> m_pairs;
            private static uint[] m_values;
            private static string[] m_names;

            /// <summary>
            /// Unlike Editions, every declared code from 0 to 6 is added, including 0 as Unknown.
            /// </summary>
            private static void Init()
            {
                //create the new sorted dictionary
                m_pairs = new SortedDictionary<uint, string>();

                //load it with the platforms
                m_pairs.Add(CGO_LCS_UNKNOWN_PLATFORM, "Unknown");
                m_pairs.Add(CGO_LCS_PC_PLATFORM, "PC");
                m_pairs.Add(CGO_LCS_PPC_PLATFORM, "PPC");
                m_pairs.Add(CGO_LCS_API_ENABLED_PLATFORM, "API");
                m_pairs.Add(CGO_LCS_TRIAL_PLATFORM, "Trial");
                m_pairs.Add(CGO_LCS_SDK_CGO_PLATFORM, "SdkGalsarel");
                m_pairs.Add(CGO_LCS_SDK_EXT_PLATFORM, "SdkExternal");

                //copy the values
                m_values = new uint[m_pairs.Count];
                m_pairs.Keys.CopyTo(m_values, 0);

                //copy the names
                m_names = new string[m_pairs.Count];
                m_pairs.Values.CopyTo(m_names, 0);
            }

            public static uint[] GetValues()
            {
                if (m_pairs == null)
                    Init();

                return m_values;
            }

            /// <summary>
            /// An unknown name falls back to m_values[0], which here is 0 (Unknown).
            /// </summary>
            public static uint GetValue(string name)
            {
                if (m_pairs == null)
                    Init();

                foreach (KeyValuePair<uint, string> pair in m_pairs)
                {
                    if (pair.Value.Equals(name))
                    {
                        return pair.Key;
                    }
                }

                return m_values[0];
            }

            public static string[] GetNames()
            {
                if (m_pairs == null)
                    Init();

                return m_names;
            }

            /// <summary>
            /// Codes above 6 give null.
            /// </summary>
            public static string GetName(uint value)
            {
                if (m_pairs == null)
                    Init();

                string name = null;
                m_pairs.TryGetValue(value, out name);
                return name;
            }
        }

        /// <summary>
        /// Edition and Platform hold codes from the nested tables, stored as uint so they can be
        /// passed straight to GetName.
        /// </summary>
        private uint m_edition;
        private uint m_MajorVersion;
        private uint m_MinorVersion;
        private uint m_ReleaseVersion;
        private DateTime m_PurchaseDate;
        private uint m_LicenseQuantity;
        private uint m_Platform;

        /// <summary>
        /// Defaults are key version 1, application version 3.2.27 and today's date as the purchase
        /// date; edition, platform and quantity stay 0 until set.
        /// </summary>
        public LicenseV1()
        {
            this.KeyVersion = 1;
            this.MajorVersion = 3;
            this.MinorVersion = 2;
            this.ReleaseVersion = 27;
            this.PurchaseDate = System.DateTime.Now.Date;
        }

        public uint Edition
        {
            get { return m_edition; }
            set { m_edition = value; }
        }

        public uint MajorVersion
        {
            get { return m_MajorVersion; }
            set { m_MajorVersion = value; }
        }

        public uint MinorVersion
        {
            get { return m_MinorVersion; }
            set { m_MinorVersion = value; }
        }

        public uint ReleaseVersion
        {
            get { return m_ReleaseVersion; }
            set { m_ReleaseVersion = value; }
        }

        public DateTime PurchaseDate
        {
            get { return m_PurchaseDate; }
            set { m_PurchaseDate = value; }
        }

        public uint LicenseQuantity
        {
            get { return m_LicenseQuantity; }
            set { m_LicenseQuantity = value; }
        }

        public uint Platform
        {
            get { return m_Platform; }
            set { m_Platform = value; }
        }

        #region Key Management Methods

        /// <summary>
        /// Stores the produced string in LicenseKeyString as well as returning it, so a later
        /// GetLicenseDocument reports the new key.
        /// </summary>
        public string CreateKey()
        {
            InternalKey internalKey = new InternalKey();
            internalKey.part1 = getPart1();
            internalKey.part2 = getPart2();
            internalKey.part3 = getPart3();
            internalKey.part4 = getPart4();
            internalKey.part5 = getPart5();
            LicenseKeyString = InternalKey.CalculateLicenseKeyString(internalKey);
            return LicenseKeyString;
        }

         /// <summary>
         /// Reads back the positions written by getPart1 to getPart5. KeyVersion is taken from the
         /// key itself, overwriting the constructor's 1. Part4 is not read because it carries no
         /// license field.
         /// </summary>
         public void ReadKey(string licenseKeyString)
        {
            LicenseKeyString = licenseKeyString;            
            InternalKey internalKey = InternalKey.FromLicenseKeyString(licenseKeyString);

            KeyVersion = InternalKey.get5Bits(internalKey.part1, 1);
            Edition = InternalKey.get5Bits(internalKey.part1, 2);
            Platform = InternalKey.get5Bits(internalKey.part5, 1);
            MajorVersion = InternalKey.get5Bits(internalKey.part1, 3);
            MinorVersion = InternalKey.get5Bits(internalKey.part1, 4);
            ReleaseVersion = InternalKey.get5Bits(internalKey.part1, 5);

            // The quantity sits in positions 2 and 3 of part3, while position 1 holds a random
            // value. It is shifted down into positions 1 and 2 of temp, mirroring getPart3.
            uint temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part3, 2));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part3, 3));

            LicenseQuantity = temp;

            // Positions 1 to 3 of part2 hold the purchase date as a day count since 1 January
            // 2003; positions 4 and 5 hold random values and are ignored here.
            temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part2, 1));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part2, 2));
            temp = InternalKey.set5Bits(temp, 3, InternalKey.get5Bits(internalKey.part2, 3));

            PurchaseDate = LicenseUtil.GetPurchaseDateAsDate(temp);
        }

        #endregion

        /// <summary>
        /// Extends the base document with the version as major.minor.release, the edition and
        /// platform display names, the long date string and the quantity. The date text follows the
        /// current culture, and an edition or platform code without a table entry yields a null
        /// name.
        /// </summary>
        public XmlDocument GetLicenseDocument()
        {
            XmlDocument doc = CreateLicenseDoc(LicenseKeyString, KeyVersion);

            // Relies on CreateLicenseDoc having made License the document root.
            XmlNode licenseNode = doc.SelectSingleNode("/License");

            string version = string.Format("{0}.{1}.{2}", MajorVersion, MinorVersion, ReleaseVersion);
            XmlNode versionNode = CreateNode(doc, "ApplicationVersion", version);
            licenseNode.AppendChild(versionNode);

            string editionName = Editions.GetName(Edition);
            XmlNode editionNode = CreateNode(doc, "Edition", editionName);
            licenseNode.AppendChild(editionNode);

            string platformName = Platforms.GetName(Platform);
            XmlNode platformNode = CreateNode(doc, "Platform", platformName);
            licenseNode.AppendChild(platformNode);

            string dateString = PurchaseDate.ToLongDateString();
            XmlNode dateNode = CreateNode(doc, "PuchaseDate", dateString);
            licenseNode.AppendChild(dateNode);

            string quantityString = LicenseQuantity.ToString();
            XmlNode quantityNode = CreateNode(doc, "Quantity", quantityString);
            licenseNode.AppendChild(quantityNode);

            return doc;
        }

        #region Key Calculations

        /// <summary>
        /// Stores field 1 of KeyVersion, Edition, MajorVersion, MinorVersion and ReleaseVersion in
        /// positions 1 to 5. Only field 1 of each value is kept, so whatever get5Bits would place
        /// in later fields of a large value is not stored and will not come back from ReadKey.
        /// </summary>
        private UInt32 getPart1()
        {
            UInt32 part1 = 0;
            part1 = InternalKey.set5Bits(part1, 1, InternalKey.get5Bits(KeyVersion, 1));
            part1 = InternalKey.set5Bits(part1, 2, InternalKey.get5Bits(Edition, 1));
            part1 = InternalKey.set5Bits(part1, 3, InternalKey.get5Bits(MajorVersion, 1));
            part1 = InternalKey.set5Bits(part1, 4, InternalKey.get5Bits(MinorVersion, 1));
            part1 = InternalKey.set5Bits(part1, 5, InternalKey.get5Bits(ReleaseVersion, 1));
            return part1;
        }

        /// <summary>
        /// Date fields 1 to 3 go to positions 1 to 3; positions 4 and 5 take fields 1 and 2 of one
        /// getRandomBits value.
        /// </summary>
        private UInt32 getPart2()
        {
            UInt32 part2 = 0;

            UInt32 purchaseDate = LicenseUtil.GetPurchaseDateAsUInt(PurchaseDate);
            part2 = InternalKey.set5Bits(part2, 1, InternalKey.get5Bits(purchaseDate, 1));
            part2 = InternalKey.set5Bits(part2, 2, InternalKey.get5Bits(purchaseDate, 2));
            part2 = InternalKey.set5Bits(part2, 3, InternalKey.get5Bits(purchaseDate, 3));

            UInt32 random = InternalKey.getRandomBits();
            part2 = InternalKey.set5Bits(part2, 4, InternalKey.get5Bits(random, 1));
            part2 = InternalKey.set5Bits(part2, 5, InternalKey.get5Bits(random, 2));

            return part2;
        }

        /// <summary>
        /// Position 1 is random and positions 2 and 3 carry quantity fields 1 and 2, which is why
        /// ReadKey reads the quantity from positions 2 and 3.
        /// </summary>
        private UInt32 getPart3()
        {
            UInt32 part3 = 0;

            UInt32 random = InternalKey.getRandomBits();
            part3 = InternalKey.set5Bits(part3, 1, InternalKey.get5Bits(random, 1));

            uint value = LicenseQuantity;
            part3 = InternalKey.set5Bits(part3, 2, InternalKey.get5Bits(value, 1));
            part3 = InternalKey.set5Bits(part3, 3, InternalKey.get5Bits(value, 2));

            return part3;
        }

        /// <summary>
        /// All five positions come from a single getRandomBits value; ReadKey never reads this
        /// part.
        /// </summary>
        private UInt32 getPart4()
        {
            UInt32 part4 = 0;

            UInt32 random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 1, InternalKey.get5Bits(random, 1));
            part4 = InternalKey.set5Bits(part4, 2, InternalKey.get5Bits(random, 2));
            part4 = InternalKey.set5Bits(part4, 3, InternalKey.get5Bits(random, 3));
            part4 = InternalKey.set5Bits(part4, 4, InternalKey.get5Bits(random, 4));
            part4 = InternalKey.set5Bits(part4, 5, InternalKey.get5Bits(random, 5));

            return part4;
        }

        /// <summary>
        /// The platform uses only position 1, matching ReadKey's read of that position alone;
        /// positions 2 to 5 are filled from one random value.
        /// </summary>
        private uint getPart5()
        {
            UInt32 part5 = 0;

            part5 = InternalKey.set5Bits(part5, 1, InternalKey.get5Bits(Platform, 1));

            UInt32 random = InternalKey.getRandomBits();
            part5 = InternalKey.set5Bits(part5, 2, InternalKey.get5Bits(random, 2));
            part5 = InternalKey.set5Bits(part5, 3, InternalKey.get5Bits(random, 3));
            part5 = InternalKey.set5Bits(part5, 4, InternalKey.get5Bits(random, 4));
            part5 = InternalKey.set5Bits(part5, 5, InternalKey.get5Bits(random, 5));

            return part5;
        }


        #endregion
    }
}

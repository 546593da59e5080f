/*
 * Represents a second-generation license. Instead of LicenseV1's edition and platform codes, it
 * carries two flag sets, ContributorApplications and ApplicationAttributes, plus a sync engine
 * version. CreateKey packs these with the quantity and purchase day count into five InternalKey
 * parts, and ReadKey takes them back out. The Check methods and the Get...NamesString methods test
 * or list individual flags with bitwise AND. An instance with every field zero and PurchaseDate at
 * DateTime.MinValue serves as the invalid license.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Galsarel.Util.Licensing
{
    public class LicenseV2 : LicenseBase, ILicense
    {
        public const int MAX_TRIAL_DURATION_LENGTH = 180;

        /// <summary>
        /// Both enum fields are treated as bit sets throughout, combined and tested with &amp;.
        /// </summary>
        private ContributorApplications m_Applications;
        private ApplicationAttributes m_ApplicationAttributes;
        private DateTime m_PurchaseDate;
        private uint m_LicenseQuantity;
        private uint m_SyncEngineVersion;


        /// <summary>
        /// KeyVersion is fixed at 2 here and ReadKey does not change it; the purchase date defaults
        /// to today.
        /// </summary>
        public LicenseV2(uint syncEngineVersion)
        {
            this.KeyVersion = 2;
            SyncEngineVersion = syncEngineVersion;
            this.PurchaseDate = System.DateTime.Now.Date;
        }

        public ContributorApplications Applications
        {
            get { return m_Applications; }
            set { m_Applications = value; }
        }

        public ApplicationAttributes ApplicationAttributes
        {
            get { return m_ApplicationAttributes; }
            set { m_ApplicationAttributes = value; }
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

        public uint SyncEngineVersion
        {
            get { return m_SyncEngineVersion; }
            // Set only by the constructor, ReadKey and GetInvalidLicense.
            private set { m_SyncEngineVersion = value; }
        }

        /// <summary>
        /// Reverses getPart1 to getPart5. Applications come from part1 positions 2 and 3 and
        /// attributes from positions 4 and 5. The quantity comes from part3 positions 1 to 3, the
        /// purchase day count from part2 positions 1 to 3 and the sync engine version from part5
        /// position 1. Part1 position 1 and part4 are not read.
        /// </summary>
        public void ReadKey(string licenseKeyString)
        {
            LicenseKeyString = licenseKeyString;
            InternalKey internalKey = InternalKey.FromLicenseKeyString(licenseKeyString);

            // Each temp restarts from zero so that fields of the previous value cannot carry into
            // the next one.
            uint temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part1, 2));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part1, 3));
            this.Applications = (ContributorApplications)temp;

            temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part1, 4));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part1, 5));
            this.ApplicationAttributes = (ApplicationAttributes)temp;

            temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part3, 1));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part3, 2));
            temp = InternalKey.set5Bits(temp, 3, InternalKey.get5Bits(internalKey.part3, 3));
            this.LicenseQuantity = temp;

            temp = 0;
            temp = InternalKey.set5Bits(temp, 1, InternalKey.get5Bits(internalKey.part2, 1));
            temp = InternalKey.set5Bits(temp, 2, InternalKey.get5Bits(internalKey.part2, 2));
            temp = InternalKey.set5Bits(temp, 3, InternalKey.get5Bits(internalKey.part2, 3));
            this.PurchaseDate = LicenseUtil.GetPurchaseDateAsDate(temp);

            this.SyncEngineVersion = InternalKey.get5Bits(internalKey.part5, 1);
        }

        /// <summary>
        /// Produces the sentinel that IsValid rejects; the constructor's date of today is replaced
        /// with DateTime.MinValue so that all five checked values match.
        /// </summary>
        public static LicenseV2 GetInvalidLicense()
        {
            //start from an invalid license and return it
            LicenseV2 license = new LicenseV2(0);
            license.Applications = 0;
            license.ApplicationAttributes = 0;
            license.LicenseQuantity = 0;
            license.PurchaseDate = DateTime.MinValue;
            license.SyncEngineVersion = 0;
            return license;
        }

        public bool IsValid
        {
            get
            {
                // False only when all five values equal the sentinel from GetInvalidLicense. Any
                // license read by ReadKey passes, since its purchase date is at least 1 January
                // 2003 and never DateTime.MinValue.
                if ((uint)this.Applications == 0
                    && (uint)this.ApplicationAttributes == 0
                    && this.LicenseQuantity == 0
                    && this.PurchaseDate == DateTime.MinValue
                    && this.SyncEngineVersion == 0)
                {
                    return false;
                }

                return true; 
            }
        }

        /// <summary>
        /// Lists every defined flag that is fully contained in Applications. A defined member with
        /// value 0 would pass this test for every license, and a combined member passes only when
        /// all its bits are set.
        /// </summary>
        public ContributorApplications[] GetApplications()
        {
            try
            {
                List<ContributorApplications> applications = new List<ContributorApplications>();

                foreach (ContributorApplications apps in Enum.GetValues(typeof(ContributorApplications)))
                {
                    if ((this.Applications & apps) == apps)
                        applications.Add(apps);
                }

                return applications.ToArray();
            }
            catch (Exception ex)
            {
                // Logs to Trace, then rethrows with the original stack trace.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        public ApplicationAttributes[] GetAttributes()
        {
            List<ApplicationAttributes> attributes = new List<ApplicationAttributes>();

            foreach (ApplicationAttributes atts in Enum.GetValues(typeof(ApplicationAttributes)))
            {
                if ((this.ApplicationAttributes & atts) == atts)
                    attributes.Add(atts);
            }

            return attributes.ToArray();
        }

        /// <summary>
        /// Joins the short names with '|' and trims the separator from both ends. For Client and
        /// Reader the builder holds Client|Reader| and the result is Client|Reader. A flag without
        /// a short name contributes an empty string, which leaves a doubled separator in the middle
        /// or is trimmed away at either end.
        /// </summary>
        public string GetApplicationNamesString()
        {
            string[] appNames = GetApplicationNames();
            // The capacity argument is only an initial size; the builder grows as needed.
            StringBuilder sb = new StringBuilder(appNames.Length);

            foreach (string appName in appNames)
            {
                sb.AppendFormat("{0}|", appName);
            }

            return sb.ToString().Trim('|');
        }

        private string[] GetApplicationNames()
        {
            ContributorApplications[] apps = GetApplications();
            string[] names = new string[apps.Length];
            for (int i = 0; i < apps.Length; i++)
            {
                names[i] = GetApplicationName(apps[i]);
            }

            return names;
        }

        /// <summary>
        /// Short names used in the joined string. They differ from the enum names that
        /// GetLicenseDocument writes; for example, OutlookAttachmentManager becomes CAM.
        /// </summary>
        private string GetApplicationName(ContributorApplications app)
        {
            switch (app)
            {
                case ContributorApplications.Client:
                    return "Client";
                case ContributorApplications.OutlookAddin:
                    return "AddIn";
                case ContributorApplications.OutlookAttachmentManager:
                    return "CAM";
                case ContributorApplications.Reader:
                    return "Reader";
                case ContributorApplications.Runtime:
                    return "Runtime";
                case ContributorApplications.SDK:
                    return "SDK";
                case ContributorApplications.WExI:
                    return "WExI";
                case ContributorApplications.EmailManager:
                    return "EmailManager";
                case ContributorApplications.Briefcase:
                    return "Briefcase";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Same joining and trimming as GetApplicationNamesString, applied to the attribute flags.
        /// </summary>
        public string GetAttributeNamesString()
        {
            string[] attributeNames = GetAttributeNames();
            StringBuilder sb = new StringBuilder(attributeNames.Length);
            foreach (string attributeName in attributeNames)
            {
                sb.AppendFormat("{0}|", attributeName);
            }

            return sb.ToString().Trim('|');
        }

        private string[] GetAttributeNames()
        {
            ApplicationAttributes[] atts = GetAttributes();
            string[] names = new string[atts.Length];
            for (int i = 0; i < atts.Length; i++)
            {
                names[i] = GetAttributeName(atts[i]);
            }

            return names;
        }

        /// <summary>
        /// Any flag not listed here, including a combined value, gives an empty string.
        /// </summary>
        private string GetAttributeName(ApplicationAttributes att)
        {
            switch (att)
            {
                case ApplicationAttributes.APIEnabled:
                    return "APIEnabled";
                case ApplicationAttributes.ClientViewer:
                    return "Viewer";
                case ApplicationAttributes.GalsarelAPIEnabled:
                    return "CollligoAPI";
                case ApplicationAttributes.PstFolders:
                    return "PstFolders";
                case ApplicationAttributes.OutlookAddinUploader:
                    return "Uploader";
                case ApplicationAttributes.Trial:
                    return "Trial";
                case ApplicationAttributes.UploadOnly:
                    return "UploadOnly";
                case ApplicationAttributes.BrandingEnabled:
                    return "Branding";
                case ApplicationAttributes.Search:
                    return "Search";
                case ApplicationAttributes.AdminSiteAccess:
                    return "AdminSiteAccess";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// True when every bit of application is set; passing 0 returns true for any license.
        /// </summary>
        public bool CheckAppEnabled(ContributorApplications application)
        {
            return (this.Applications & application) == application;
        }

        /// <summary>
        /// True only when each listed flag is fully set. An empty array returns true, and the loop
        /// keeps going after a miss without changing the outcome.
        /// </summary>
        public bool CheckAppsEnabled(ContributorApplications[] applications)
        {
            bool bRet = true;
            foreach (ContributorApplications app in applications)
            {
                if ((Applications & app) != app)
                    bRet = false;
            }
            return bRet;
        }

        public bool CheckAttEnabled(ApplicationAttributes attribute)
        {
            return (this.ApplicationAttributes & attribute) == attribute;
        }

        /// <summary>
        /// Same rule as CheckAppsEnabled, applied to attribute flags.
        /// </summary>
        public bool CheckAttsEnabled(ApplicationAttributes[] attributes)
        {
            bool bRet = true;
            foreach (ApplicationAttributes att in attributes)
            {
                if ((ApplicationAttributes & att) != att)
                    bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Adds the sync engine version, the long date string, the quantity and one child element
        /// per set flag, using the enum's own ToString name. Attribute children are also named
        /// Application, placed under the ApplicationAttributes element.
        /// </summary>
        public XmlDocument GetLicenseDocument()
        {
            XmlDocument doc = CreateLicenseDoc(LicenseKeyString, KeyVersion);

            XmlNode licenseNode = doc.SelectSingleNode("/License");

            string version = SyncEngineVersion.ToString();
            XmlNode versionNode = CreateNode(doc, "ApplicationVersion", version);
            licenseNode.AppendChild(versionNode);

            string dateString = PurchaseDate.ToLongDateString();
            XmlNode dateNode = CreateNode(doc, "PuchaseDate", dateString);
            licenseNode.AppendChild(dateNode);

            string quantityString = LicenseQuantity.ToString();
            XmlNode quantityNode = CreateNode(doc, "Quantity", quantityString);
            licenseNode.AppendChild(quantityNode);

            XmlNode appsNode = CreateNode(doc, "ContributorApplications");
            // Each boxed enum value is unboxed straight to uint before being cast back to the flag
            // type.
            foreach (uint uiApp in Enum.GetValues(typeof(ContributorApplications)))
            {
                ContributorApplications app = (ContributorApplications)uiApp;
                if ((app & this.Applications) == app)
                {
                    XmlNode appNode = CreateNode(doc, "Application", app.ToString());
                    appsNode.AppendChild(appNode);
                }
            }
            licenseNode.AppendChild(appsNode);

            XmlNode attributesNode = CreateNode(doc, "ApplicationAttributes");
            foreach (uint uiAtt in Enum.GetValues(typeof(ApplicationAttributes)))
            {
                ApplicationAttributes att = (ApplicationAttributes)uiAtt;
                if ((att & ApplicationAttributes) == att)
                {
                    XmlNode attributeNode = CreateNode(doc, "Application", att.ToString());
                    attributesNode.AppendChild(attributeNode);
                }
            }
            licenseNode.AppendChild(attributesNode);

            return doc;
        }

        #region Key Management Methods

        /// <summary>
        /// Also stores the produced string in LicenseKeyString, so a later GetLicenseDocument
        /// reports this key.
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

        #region Key Creation Methods

        /// <summary>
        /// Position 1 takes KeyVersion whole rather than through get5Bits. Fields 1 and 2 of the
        /// application flags fill positions 2 and 3, and fields 1 and 2 of the attribute flags fill
        /// positions 4 and 5. Later fields of either flag value are not stored.
        /// </summary>
        private UInt32 getPart1()
        {
            UInt32 part1 = 0;
            part1 = InternalKey.set5Bits(part1, 1, KeyVersion);

            UInt32 value = (uint)Applications;
            part1 = InternalKey.set5Bits(part1, 2, InternalKey.get5Bits(value, 1));
            part1 = InternalKey.set5Bits(part1, 3, InternalKey.get5Bits(value, 2));

            value = (uint)ApplicationAttributes;
            part1 = InternalKey.set5Bits(part1, 4, InternalKey.get5Bits(value, 1));
            part1 = InternalKey.set5Bits(part1, 5, InternalKey.get5Bits(value, 2));

            return part1;
        }

        /// <summary>
        /// Date fields go to positions 1 to 3 as in LicenseV1, but the random filler takes fields 6
        /// and 5 of one getRandomBits value.
        /// </summary>
        private UInt32 getPart2()
        {
            UInt32 part2 = 0;

            UInt32 purchaseDate = LicenseUtil.GetPurchaseDateAsUInt(PurchaseDate);
            part2 = InternalKey.set5Bits(part2, 1, InternalKey.get5Bits(purchaseDate, 1));
            part2 = InternalKey.set5Bits(part2, 2, InternalKey.get5Bits(purchaseDate, 2));
            part2 = InternalKey.set5Bits(part2, 3, InternalKey.get5Bits(purchaseDate, 3));

            UInt32 random = InternalKey.getRandomBits();
            part2 = InternalKey.set5Bits(part2, 4, InternalKey.get5Bits(random, 6));
            part2 = InternalKey.set5Bits(part2, 5, InternalKey.get5Bits(random, 5));

            return part2;
        }

        /// <summary>
        /// Quantity fields 1 to 3 fill positions 1 to 3 with no random filler, giving the quantity
        /// one more field than LicenseV1 keeps.
        /// </summary>
        private UInt32 getPart3()
        {
            UInt32 part3 = 0;

            UInt32 value = LicenseQuantity;
            part3 = InternalKey.set5Bits(part3, 1, InternalKey.get5Bits(value, 1));
            part3 = InternalKey.set5Bits(part3, 2, InternalKey.get5Bits(value, 2));
            part3 = InternalKey.set5Bits(part3, 3, InternalKey.get5Bits(value, 3));

            return part3;
        }

        /// <summary>
        /// Draws a fresh getRandomBits value for each position; ReadKey never reads this part.
        /// </summary>
        private UInt32 getPart4()
        {
            UInt32 part4 = 0;

            UInt32 random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 1, InternalKey.get5Bits(random, 1));
            random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 2, InternalKey.get5Bits(random, 2));
            random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 3, InternalKey.get5Bits(random, 3));
            random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 4, InternalKey.get5Bits(random, 4));
            random = InternalKey.getRandomBits();
            part4 = InternalKey.set5Bits(part4, 5, InternalKey.get5Bits(random, 5));

            return part4;
        }

        /// <summary>
        /// Only field 1 of SyncEngineVersion is stored, so ReadKey recovers just that field;
        /// positions 2 to 5 take fresh random values.
        /// </summary>
        private uint getPart5()
        {
            UInt32 part5 = 0;

            uint value = SyncEngineVersion;
            part5 = InternalKey.set5Bits(part5, 1, InternalKey.get5Bits(value, 1));

            uint random = InternalKey.getRandomBits();
            part5 = InternalKey.set5Bits(part5, 2, InternalKey.get5Bits(random, 2));
            random = InternalKey.getRandomBits();
            part5 = InternalKey.set5Bits(part5, 3, InternalKey.get5Bits(random, 3));
            random = InternalKey.getRandomBits();
            part5 = InternalKey.set5Bits(part5, 4, InternalKey.get5Bits(random, 4));
            random = InternalKey.getRandomBits();
            part5 = InternalKey.set5Bits(part5, 5, InternalKey.get5Bits(random, 5));

            return part5;
        }

        #endregion



        #endregion
    }
}

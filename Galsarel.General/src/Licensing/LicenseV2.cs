namespace Galsarel.General.Licensing
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Text;

	/// <summary>
	/// represents a Version2 license
	/// </summary>
	public class LicenseV2 : LicenseBase, ILicense
    {
        #region Public Constants
        /// <summary>
        /// Maximum number of days that a trial license can remain unactivated.
        /// </summary>
        public const int MAX_TRIAL_DURATION_LENGTH = 180;
        #endregion Public Constants

        #region Private Variables
        /// <summary>
        /// Every field is filled by ReadKey. The all-zero combination is the marker for an invalid
        /// key.
        /// </summary>
        private ContributorApplications m_Applications;
        private ApplicationAttributes m_ApplicationAttributes;
        private DateTime m_PurchaseDate;
        private uint m_LicenseQuantity;
        private uint m_SyncEngineVersion;
        #endregion

        #region Constructors
        /// <summary>
        /// initializes a licenseV2 object
        /// </summary>
        public LicenseV2(uint syncEngineVersion)
        {
            // KeyVersion is always 2. PurchaseDate starts as today at local midnight until ReadKey
            // replaces it.
            this.KeyVersion = 2;

            this.SyncEngineVersion = syncEngineVersion;
            this.PurchaseDate = System.DateTime.Now.Date;
        }
        #endregion


        #region Public Methods and Properties
        /// <summary>
        /// Gets / sets the contributor applications specified for this license
        /// </summary>
        public ContributorApplications Applications
        {
            get { return m_Applications; }
            set { m_Applications = value; }
        }

        /// <summary>
        /// Gets / sets the application attributes specified for this license
        /// </summary>
        public ApplicationAttributes ApplicationAttributes
        {
            get { return m_ApplicationAttributes; }
            set { m_ApplicationAttributes = value; }
        }

        /// <summary>
        /// Gets / sets the purchase date specified for this license
        /// </summary>
        public DateTime PurchaseDate
        {
            get { return m_PurchaseDate; }
            set { m_PurchaseDate = value; }
        }

        /// <summary>
        /// Gets / sets the license quantity specified for this license
        /// </summary>
        public uint LicenseQuantity
        {
            get { return m_LicenseQuantity; }
            set { m_LicenseQuantity = value; }
        }

        /// <summary>
		/// Gets the sync engine version specified for this license
		/// </summary>
		public uint SyncEngineVersion
        {
            get
            {
                return m_SyncEngineVersion;
            }

            private set
            {
                m_SyncEngineVersion = value;
            }
        }

        /// <summary>
        /// sets the contents of this class from the given license key
        /// </summary>
        /// <param name="licenseKeyString">license key containing the data</param>
        public void ReadKey(String licenseKeyString)
        {
            // store key
            this.LicenseKeyString = licenseKeyString;

            // convert to internalkey
            InternalKey internalKey = InternalKey.FromLicenseKeyString(licenseKeyString);

            // convert from internal key
            // applications

            // applications
            uint m_app = 0;
            // Groups 2 and 3 of part1 become groups 1 and 2 of the application flags. The group
            // order must match the key format, or flags land on the wrong bits.
            m_app = InternalKey.set5Bits(m_app, 1, InternalKey.get5Bits(internalKey.part1, 2));
            m_app = InternalKey.set5Bits(m_app, 2, InternalKey.get5Bits(internalKey.part1, 3));
            this.Applications = (ContributorApplications)m_app;

            // atts
            uint m_att = 0;
            // Attributes come from groups 4 and 5 of part1, in the same low-to-high order as the
            // applications.
            m_att = InternalKey.set5Bits(m_att, 1, InternalKey.get5Bits(internalKey.part1, 4));
            m_att = InternalKey.set5Bits(m_att, 2, InternalKey.get5Bits(internalKey.part1, 5));
            this.ApplicationAttributes = (ApplicationAttributes)m_att;

            // license quantity
            uint m_LQ = 0;
            // Quantity is assembled from the first three groups of part3.
            m_LQ = InternalKey.set5Bits(m_LQ, 1, InternalKey.get5Bits(internalKey.part3, 1));
            m_LQ = InternalKey.set5Bits(m_LQ, 2, InternalKey.get5Bits(internalKey.part3, 2));
            m_LQ = InternalKey.set5Bits(m_LQ, 3, InternalKey.get5Bits(internalKey.part3, 3));
            this.LicenseQuantity = m_LQ;

            // purchase date
            uint m_PD = 0;
            // The purchase date is a day count from part2 groups 1 to 3, converted through
            // LicenseUtil.
            m_PD = InternalKey.set5Bits(m_PD, 1, InternalKey.get5Bits(internalKey.part2, 1));
            m_PD = InternalKey.set5Bits(m_PD, 2, InternalKey.get5Bits(internalKey.part2, 2));
            m_PD = InternalKey.set5Bits(m_PD, 3, InternalKey.get5Bits(internalKey.part2, 3));
            this.PurchaseDate = LicenseUtil.GetPurchaseDateAsDate(m_PD);

            // This must be read before the checksum step, because it decides whether a checksum is
            // checked at all.
            this.SyncEngineVersion = InternalKey.get5Bits(internalKey.part5, 1);

            // sync engine
            if (this.SyncEngineVersion >= 6)
            {
                // checksum
                uint m_checksum = 0;
                // Checksums are verified only for sync engine 6 and above. Older keys are accepted
                // on their decoded fields alone.
                m_checksum = InternalKey.set5Bits(m_checksum, 1, InternalKey.get5Bits(internalKey.part3, 4));
                m_checksum = InternalKey.set5Bits(m_checksum, 2, InternalKey.get5Bits(internalKey.part3, 5));

                // check checksum
                if (InternalKey.CalculateChecksum(internalKey) != m_checksum) // checksum incorrect?
                {
                    // reset to zero
                    this.Applications = 0;
                    // A bad checksum is reported by zeroing every field, which makes IsValid
                    // false, rather than by throwing. LicenseKeyString still holds the rejected
                    // key.
                    this.ApplicationAttributes = 0;
                    this.LicenseQuantity = 0;
                    this.PurchaseDate = DateTime.MinValue;
                    this.SyncEngineVersion = 0;
                }
            }
        }

        /// <summary>
        /// builds an invalid version 2 license
        /// </summary>
        /// <returns></returns>
        public static LicenseV2 GetInvalidLicense()
        {
            // Setting SyncEngineVersion here is allowed because the setter is private to this
            // class. The result is exactly the state IsValid rejects.
            return new LicenseV2(0)
            {
                Applications = 0,
                ApplicationAttributes = 0,
                LicenseQuantity = 0,
                PurchaseDate = DateTime.MinValue,
                SyncEngineVersion = 0
            };
        }

        /// <summary>
        /// returns whether this license class represents a valid, i.e. readable license
        /// </summary>
        public bool IsValid
        {
            // A license counts as invalid only when every field holds its zero value. Any single
            // nonzero field makes it valid.
            get
            {
                // check all values fo zero
                if (this.Applications == 0 &&
                    this.ApplicationAttributes == 0 &&
                    this.LicenseQuantity == 0 &&
                    this.PurchaseDate == DateTime.MinValue &&
                    this.SyncEngineVersion == 0)
                {
                    // mismatching value
                    return false;
                }

                // all valid
                return true;
            }
        }

        /// <summary>
        /// returns an array with every contributorapplication mentioned
        /// in the key
        /// </summary>
        /// <returns>the list of applications</returns>
        public ContributorApplications[] GetApplications()
        {
            try
            {
                List<ContributorApplications> applications = new List<ContributorApplications>();
                // A combined enum member is included whenever all its bits are set. A zero-valued
                // member, if one is defined, always matches.
                foreach (ContributorApplications currentEnum in Enum.GetValues(typeof(ContributorApplications)))
                {
                    if ((this.Applications & currentEnum) == currentEnum)
                    {
                        applications.Add(currentEnum);
                    }
                }
                return applications.ToArray();
            }
            catch (Exception e)
            {
                // Logs to trace, then rethrows with the original stack intact.
                Trace.WriteLine(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// returns an array with every application attribute mentioned
        /// in the key
        /// </summary>
        /// <returns>the list of attributes</returns>
        public ApplicationAttributes[] GetAttributes()
        {
            List<ApplicationAttributes> attributes = new List<ApplicationAttributes>();
            foreach (ApplicationAttributes currentEnum in Enum.GetValues(typeof(ApplicationAttributes)))
            {
                if ((this.ApplicationAttributes & currentEnum) == currentEnum)
                {
                    attributes.Add(currentEnum);
                }
            }
            return attributes.ToArray();
        }

        /// <summary>
        /// Returns a 'composite' application string, presented as a list of applications
        /// separated by a '|', for displaying the license information in the UI
        /// </summary>
        public string GetApplicationNamesString()
        {
            string[] appNames = GetApplicationNames();

            StringBuilder appNamesSB = new StringBuilder(appNames.Length);
            foreach (string appName in appNames)
            {
                appNamesSB.AppendFormat("{0}|", appName);
            }
            // Only the ends are trimmed. An unmapped value adds an empty name, which gives
            // adjacent separators such as "Client||SDK".
            return appNamesSB.ToString().Trim(new char[] { '|' });
        }

        private string[] GetApplicationNames()
        {
            // retrieve all application enumeration members
            ContributorApplications[] apps = GetApplications();

            // convert them to string readable formats, initialises string array to the same
            // size as the apps array.
            string[] result = new string[apps.Length];
            for (int i = 0; i < apps.Length; ++i)
            {
                result[i] = GetApplicationName(apps[i]);
            }

            // return the string representation for display in UI
            return result;
        }

        private string GetApplicationName(ContributorApplications app)
        {
            // Values without a case, including combined flags, map to an empty string.
            switch (app)
            {
                case Galsarel.General.Licensing.ContributorApplications.Client:
                    return "Client";
                case Galsarel.General.Licensing.ContributorApplications.OutlookAddin:
                    return "AddIn";
                case Galsarel.General.Licensing.ContributorApplications.OutlookAttachmentManager:
                    return "CAM";
                case Galsarel.General.Licensing.ContributorApplications.Reader:
                    return "Reader";
                case Galsarel.General.Licensing.ContributorApplications.Runtime:
                    return "Runtime";
                case Galsarel.General.Licensing.ContributorApplications.SDK:
                    return "SDK";
                case Galsarel.General.Licensing.ContributorApplications.WExI:
                    return "WExI";
                case Galsarel.General.Licensing.ContributorApplications.EmailManager:
                    return "EmailManager";
                case ContributorApplications.Briefcase:
                    return "Briefcase";
                case ContributorApplications.BriefcaseMac:
                    return "BriefcaseMac";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a 'composite' application attributes string, presented as a list of attributes
        /// separated by a '|', for displaying the license information in the UI
        /// </summary>
        public string GetAttributeNamesString()
        {
            string[] attributeNames = GetAttributeNames();

            StringBuilder attributeNamesSB = new StringBuilder(attributeNames.Length);
            foreach (string attributeName in attributeNames)
            {
                attributeNamesSB.AppendFormat("{0}|", attributeName);
            }
            return attributeNamesSB.ToString().Trim(new char[] { '|' });
        }

        private string[] GetAttributeNames()
        {
            // retrieve all attribute enumeration members
            ApplicationAttributes[] attributes = GetAttributes();

            // convert them to string readable formats, initialises string array to the same
            // size as the attributes array.
            string[] result = new string[attributes.Length];
            for (int i = 0; i < attributes.Length; ++i)
            {
                result[i] = GetAttributeName(attributes[i]);
            }

            // return the string representation for display in UI
            return result;
        }

        private string GetAttributeName(ApplicationAttributes att)
        {
            switch (att)
            {
                case Galsarel.General.Licensing.ApplicationAttributes.APIEnabled:
                    return "APIEnabled";
                case Galsarel.General.Licensing.ApplicationAttributes.ClientViewer:
                    return "Viewer";
				case ApplicationAttributes.Perpetual:
					return "Perpetual";
				case Galsarel.General.Licensing.ApplicationAttributes.LaunchPad:
                    return "LaunchPad";
                case Galsarel.General.Licensing.ApplicationAttributes.NoCache:
                    return "NoCache";
                case Galsarel.General.Licensing.ApplicationAttributes.Trial:
                    return "Trial";
                case Galsarel.General.Licensing.ApplicationAttributes.UploadOnly:
                    return "UploadOnly";
                case Galsarel.General.Licensing.ApplicationAttributes.BrandingEnabled:
                    return "Branding";
                case Galsarel.General.Licensing.ApplicationAttributes.Search:
                    return "Search";
                case Galsarel.General.Licensing.ApplicationAttributes.AdminSiteAccess:
                    return "AdminSiteAccess";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// check whether the given application is enabled in this license
        /// </summary>
        /// <param name="application">application to check for</param>
        /// <returns>true, when the application is enabled</returns>
        public bool CheckAppEnabled(ContributorApplications application)
        {
            // A zero argument always returns true. A combined argument requires every one of its
            // bits.
            return ((this.Applications & application) == application);
        }

        /// <summary>
        /// check whether the given applications are enabled in this license
        /// </summary>
        /// <param name="applications">array of applications to check for</param>
        /// <returns>true, when all applications are enabled, otherwise false</returns>
        public bool CheckAppsEnabled(ContributorApplications[] applications)
        {
            // An empty array returns true. The loop checks every entry even after a miss, but the
            // result is the same.
            bool result = true;
            foreach (ContributorApplications application in applications)
            {
                if ((this.Applications & application) != application)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// check whether the given attribute is enabled in this license
        /// </summary>
        /// <param name="attribute">attribute to check for</param>
        /// <returns>true, when the application is enabled</returns>
        public bool CheckAttEnabled(ApplicationAttributes attribute)
        {
            // Like CheckAppEnabled, a zero attribute always returns true.
            return ((this.ApplicationAttributes & attribute) == attribute);
        }

        /// <summary>
        /// check whether the given attributes are enabled in this license
        /// </summary>
        /// <param name="attributes">array of attributes to check for</param>
        /// <returns>true, when all attributes are enabled, otherwise false</returns>
        public bool CheckAttsEnabled(ApplicationAttributes[] attributes)
        {
            // An empty array returns true.
            bool result = true;
            foreach (ApplicationAttributes attribute in attributes)
            {
                if ((this.ApplicationAttributes & attribute) != attribute)
                {
                    result = false;
                }
            }
            return result;
        }
        #endregion
	}
}

namespace Galsarel.General.Licensing
{
    /// <summary>
    /// represents a license.
    /// this is the abstract base class for all license types.
    /// </summary>
    public abstract class LicenseBase
    {
        #region Private Variables
        /// <summary>
        /// Only the key version and raw key string live here, and neither is checked when set.
        /// Subclasses decode the rest.
        /// </summary>
        private uint m_KeyVersion;
        private string m_LicenseKeyString;
        #endregion

        #region Public Properties
        /// <summary>
        /// gets / sets the version of the license key
        /// </summary>
        public uint KeyVersion
        {
            get { return m_KeyVersion; }
            set { m_KeyVersion = value; }
        }

        /// <summary>
        /// gets / sets the string representation of the licese key
        /// </summary>
        public string LicenseKeyString
        {
            get { return m_LicenseKeyString; }
            set { m_LicenseKeyString = value; }
        }
        #endregion
    }
}

/*
 * Contract for a license object that reads and creates key strings, holds a key version and
 * produces an XML license document.
 */
using System.Xml;

namespace Galsarel.Util.Licensing
{
	public interface ILicense
	{
		#region Properties

		uint KeyVersion
		{
			get;
			set;
		}

        string LicenseKeyString
        {
            get;
            set;
        }

        #endregion

		#region Methods

        void ReadKey(string key);
        string CreateKey();
		XmlDocument GetLicenseDocument();
		#endregion
	}
}

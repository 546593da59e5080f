namespace Galsarel.General.Licensing
{
	using System;

	/// <summary>
	/// offers useful static methods to deal with License keys
	/// </summary>
	public static class LicenseUtil
    {
		/// <summary>
		/// determines the version of a given license key
		/// </summary>
		/// <param name="licenseKey">the license key</param>
		/// <returns>the version</returns>
		public static uint GetKeyVersion(string licenseKey)
		{
			// Parsing is delegated to InternalKey, so its behaviour on malformed strings applies
			// here.
			InternalKey key = InternalKey.FromLicenseKeyString(licenseKey);

			return key.KeyVersion;
		}

		/// <summary>
		/// returns the Date corresponding to the given integer value
		/// </summary>
		/// <param name="purchaseDate">numeric representation of the date</param>
		/// <returns>the date</returns>
		public static DateTime GetPurchaseDateAsDate(uint purchaseDate)
		{
			// start out with reference date
			DateTime referenceDate = new DateTime(2003, 1, 1);

			// convert int to double
			double doubleFromInt = Convert.ToDouble(purchaseDate);

			// advance by the number of days
			DateTime date = referenceDate.AddDays(doubleFromInt);

			// The value is a day count from the reference date. For example, 0 gives the reference
			// date and 365 gives one year later. Counts past DateTime's range make AddDays throw.
			return date;
		}

		/// <summary>
		/// encodes a purchase date as uint
		/// </summary>
		/// <param name="purchaseDate">the date to encode</param>
		/// <returns>the encoded date</returns>
		public static uint GetPurchaseDateAsUInt(DateTime purchaseDate)
		{
			// start out with reference date
			DateTime referenceDate = new DateTime(2003, 1, 1);

			// the difference is our return value
			return Convert.ToUInt32((purchaseDate - referenceDate).Days);
		}

		/// <summary>
		/// Reads the contents of the license from the provided key if the license is a V2 license
		/// A null value will be returned if the license version is unknown to this code
		/// </summary>
		/// <param name="key">string to read from</param>
		/// <returns>the created license</returns>
		public static ILicense ReadKey(String key)
		{
			// determine version
			uint version = GetKeyVersion(key);

			// version 1 is eliminated
			// check for license v2
			if (version == 2)
			{
				// The sync engine version given here is replaced by whatever ReadKey decodes.
				ILicense license = new LicenseV2(0u);
				license.ReadKey(key);
				return license;
			}

			return null;
		}
	}

	#region class LicenseException
	/// <summary>
	/// exception class for use in licensing.
	/// </summary>
	[Serializable]
	public class LicenseException : Exception
	{
		#region data
		/// <summary>
		/// second message
		/// </summary>
		private string m_message2;
		#endregion

		#region constructors & mesages
		/// <summary>
		///  Defines the base constructor used when no additional exception details are needed.
		/// </summary>
		public LicenseException() : base() { }

		/// <summary>
		/// Creates the exception record.
		/// </summary>
		/// <param name="message">the message</param>
		public LicenseException(String message) : this(message, "", null)
		{ }

		/// <summary>
		/// Creates the licsense exception record with only two messages.
		/// </summary>
		/// <param name="message">the first message</param>
		/// <param name="message2">the second message</param>
		public LicenseException(String message, String message2) : this(message, message2, null) { }

		/// <summary>
		/// Creates the exception record.
		///
		/// Specifies the message and inner exception.
		/// </summary>
		/// <param name="message">the first message</param>
		/// <param name="message2">the second message</param>
		/// <param name="innerException">the exception</param>
		public LicenseException(String message, String message2, Exception innerException) : base(message, innerException)
		{
			// The second message is kept apart from Message and appears only through Message2 and
			// ToString.
			m_message2 = message2;
		}
		#endregion

		#region overrides
		/// <summary>
		/// Gets the exception name and message.
		/// </summary>
		/// <returns>the message</returns>
		public override string ToString()
		{
			// It is appended directly after the base text with no separator. A null second message
			// shows as empty parentheses.
			return base.ToString() + "Messge2(" + m_message2 + ")";
		}
		#endregion

		#region properties
		/// <summary>
		/// gets the second message
		/// </summary>
		public string Message2
		{
			get { return m_message2; }
		}

		#endregion
	}
	#endregion
}

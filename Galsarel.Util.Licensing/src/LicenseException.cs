/*
 * Exception thrown by the licensing code. Alongside the base message and inner exception it
 * carries an optional second message, which ToString appends.
 */
using System;

namespace Galsarel.Util.Licensing
{
	[Serializable()]
	public class LicenseException : Exception
	{
		private string m_message2;

		public LicenseException() : base()
		{
		}
		
		/// <summary>
		/// Stores an empty second message rather than null.
		/// </summary>
		public LicenseException(string message) : this(message, "", null)
		{
		}

		public LicenseException(string message, string message2) : this(message, message2, null)
		{
		}
		
		public LicenseException(string message, string message2, Exception innerException) : base(message, innerException)
		{
			m_message2 = message2;
		}
		
		public override string ToString()
		{
			return base.ToString() + "Messge2(" + m_message2 + ")";
		}

		#region Accessors
		
		public string Message2
		{
			get{ return m_message2; }
		}
		#endregion

	}
}

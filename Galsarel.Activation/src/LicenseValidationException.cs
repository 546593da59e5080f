/*
 * ApplicationException subclass for license validation failures, with three constructors that pass
 * straight to the base class.
 */
using System;

namespace Galsarel.Activation
{
	public class LicenseValidationException : ApplicationException
	{
		public LicenseValidationException() : base()
		{}
		public LicenseValidationException(string message) : base(message)
		{}
		public LicenseValidationException(string message, Exception exception) : base(message, exception)
		{}
	}
}

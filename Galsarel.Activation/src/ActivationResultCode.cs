/*
 * Outcome codes for an activation attempt: Success is zero, and the rest count up from one in
 * declared order.
 */
namespace Galsarel.Activation
{
	public enum ActivationResultCode
	{
		Success = 0,
		ServerNotReachable,
        InvalidLicenseKey,
        InvalidMachineID,
        LicenseQuantityExceeded,
        ArgumentError,
        InvalidActivationVersion,
        UnknownError,
        ClientAndKeyVersionMismatch,
        WebServicesError,
        WebExceptionOrUnknown,
        ErrEmailManagerSource,
	}
}

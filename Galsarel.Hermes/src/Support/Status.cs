/*
 * Holds a transfer value and an error code, both freely settable.
 */
namespace Galsarel.Hermes.Support
{
    public class Status
    {
        public double TransferPC { get; set; }
        public ErrorCodes ErrorCode { get; set; }
    }
}

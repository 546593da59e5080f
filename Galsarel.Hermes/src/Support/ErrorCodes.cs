/*
 * Holds a single code, Success, which is the zero value.
 */
namespace Galsarel.Hermes.Support
{
    public enum ErrorCodes : int
    {
        Success
    }
}

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Uses a uint base so that error codes with the high bit set, such as 0x80004005, fit without
    /// going negative. S_OK and E_FAIL are the names documents use for success and failure.
    /// </summary>
    public enum Status : uint
    {
        SUCCESS = 0,
        ERROR_UNKNOWN_FAILURE = 0x00000001,
        ERROR_ATTACHMENT_TOO_LARGE = 0x80004005,
        S_OK = SUCCESS,
        E_FAIL = ERROR_UNKNOWN_FAILURE
    }
}

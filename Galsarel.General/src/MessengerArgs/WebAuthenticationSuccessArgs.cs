/*
 * Carries the URL, status code, cookie and headers of a successful web authentication; the
 * constructor starts the strings empty and the code at zero, so unset strings read as empty, not
 * null.
 */
namespace Galsarel.General.MessengerArgs
{
    public class WebAuthenticationSuccessArgs
    {
        public string Url { get; set; }
        public int StatusCode { get; set; }
        public string Cookie { get; set; }
        public string Headers { get; set; }

        public WebAuthenticationSuccessArgs()
        {
            Url = string.Empty;
            StatusCode = 0;
            Cookie = string.Empty;
            Headers = string.Empty;
        }
    }
}

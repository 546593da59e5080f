/*
 * Carries the account URL, the URL, and the cookies and headers of a changed web identity, with
 * cookies and headers held as name-value dictionaries. The constructor creates empty strings and
 * dictionaries, so readers can enumerate or add without null checks unless a caller replaces them.
 */
using System.Collections.Generic;

namespace Galsarel.General.MessengerArgs
{
    public class WebIdentityChangedArgs
    {
        public string AccountUrl { get; set; }
        public string Url { get; set; }
        public Dictionary<string, string> Cookie { get; set; }
        public Dictionary<string, string> Headers { get; set; }

        public WebIdentityChangedArgs()
        {
            AccountUrl = string.Empty;
            Url = string.Empty;
            Cookie = new Dictionary<string, string>();
            Headers = new Dictionary<string, string>();
        }
    }
}

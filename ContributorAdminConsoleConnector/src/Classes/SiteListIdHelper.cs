using System.Collections.Generic;

namespace ContributorAdminConsoleConnector.Classes
{
    /// <summary>
    /// Used to serialize a Dictionary since it cannot be done directly
    /// </summary>
    internal class SiteListIdHelper
    {
        public string Url { get; set; }
        public string SiteId { get; set; }
        public string SiteFriendlyName { get; set; }

        /// <summary>
        /// Exposed only through a getter, so a serializer fills it in place.
        /// </summary>
        private Dictionary<string, string> listIdLookup = new Dictionary<string, string>();
        public Dictionary<string, string> ListIdLookup
        {
            get { return listIdLookup; }
        }
    }
}

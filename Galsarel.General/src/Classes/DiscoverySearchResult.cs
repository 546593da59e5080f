/*
 * Holds one discovery search result as an account id, a name and a URL, with no logic.
 */
namespace Galsarel.General.Classes {
	public class DiscoverySearchResult {

        public int AccountId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}

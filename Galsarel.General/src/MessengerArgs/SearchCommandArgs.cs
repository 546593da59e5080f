/*
 * Carries one search request: job id, site and location URLs, search text, page number, and
 * whether locations are searched.
 */
namespace Galsarel.General.MessengerArgs
{
    public class SearchCommandArgs
    {
        public string SearchJobId { get; set; }
        public string SiteUrl { get; set; }
        public string LocationUrl { get; set; }
        public string SearchValue { get; set; }
        public int PageNumber { get; set; }
        public bool IsLocationSearch { get; set; }
    }
}

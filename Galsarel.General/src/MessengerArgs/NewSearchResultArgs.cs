/*
 * Describes one search result or outcome for the job named by SearchJobId. The flags mark a null
 * result, a connection error or a timeout; the constructor clears those three, and
 * IsLocationSearch keeps the default false.
 */
namespace Galsarel.General.MessengerArgs
{
    public class NewSearchResultArgs
    {       
        public string SearchJobId { get; set; }
        public string SiteName { get; set; }
        public string SiteUrl { get; set; }
        public string Path { get; set; }
        public string Title { get; set; }
        public string Size { get; set; }
        public string HitHighlightedSummary { get; set; }
        public bool IsNullResult { get; set; }
        public bool IsConnectionError { get; set; }
        public bool IsLocationSearch { get; set; }
        public bool IsTimeoutError { get; set; }
        public NewSearchResultArgs()
        {
            IsNullResult = false;
            IsConnectionError = false;
            IsTimeoutError = false;
        }
    }
}

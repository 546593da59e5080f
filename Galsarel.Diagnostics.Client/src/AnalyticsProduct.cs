/*
 * Plain holder for the analytics product's identifier, name and version.
 */
namespace Galsarel.Diagnostics.Client {
    public class AnalyticsProduct
    {
        public string ApplicationId { get; set; }
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
    }
}

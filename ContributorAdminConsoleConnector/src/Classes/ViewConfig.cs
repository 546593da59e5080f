/*
 * Pairs a list view's identifier with the name shown for it.
 */
namespace ContributorAdminConsoleConnector.Classes
{
    public class ViewConfig
    {
        public string DisplayName { get; set; }
        public string ViewID { get; set; }
    }
}

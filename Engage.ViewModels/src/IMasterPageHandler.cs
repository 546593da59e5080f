namespace Engage.ViewModels
{
    /// <summary>
    /// Handler for the main page. It reaches the account list, stream list, sites settings,
    /// feedback, web links and version text.
    /// </summary>
    public interface IMasterPageHandler : IHandler
    {
        /// <summary>
        /// The handler for the view that displays the list of accounts available to the user
        /// </summary>
        /// <returns>The account list IHandler</returns>
        IAccountListHandler GetAccountListHandler();

        /// <summary>
        /// The handler for the view that displays the list of streams available to the user
        /// </summary>
        /// <returns>The stream list IHandler</returns>
        IStreamListHandler GetStreamListHandler();

        /// <summary>
        /// Start getting user feedback
        /// </summary>
        void GetFeedback();

        /// <summary>
        /// The action for opening the sites settings view
        /// </summary>
        void ShowSitesSettings();
        
        /// <summary>
        /// The action for opening a web-link
        /// </summary>
        /// <param name="url">The url to be opened</param>
        void OpenWebLink(string url);

        /// <summary>
        /// Gets the current version info.
        /// </summary>
        string GetVersion();
    }
}

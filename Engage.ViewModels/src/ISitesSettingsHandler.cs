using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// Handler for the sites settings view. Adding needs no account; showing site info or an
    /// account takes one.
    /// </summary>
    public interface ISitesSettingsHandler : IHandler
    {
        /// <summary>
        /// The handler of the collection of accounts available to this view.
        /// </summary>
        /// <returns>The IAccountListHandler the view uses to interact with the acounts</returns>
        IAccountListHandler GetAccountListHandler();
        
        void AddAccount();        
        void ShowSiteInfo(IAccount account);
        void ShowAccount(IAccount account);
    }
}

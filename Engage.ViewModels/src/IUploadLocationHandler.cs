using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// Handler for the upload location view. It reaches accounts, streams, a site for an account,
    /// and items.
    /// </summary>
    public interface IUploadLocationHandler : IHandler
    {
        /// <summary>
        /// The handler of the collection of accounts available to this view.
        /// </summary>
        /// <returns>The IAccountListHandler the view uses to interact with the acounts</returns>
        IAccountListHandler GetAccountListHandler();

        /// <summary>
        /// The handler of the collection of streams available to this view.
        /// </summary>
        /// <returns>The IStreamHandler the view uses to interact with the streams</returns>
        IStreamHandler GetStreamHandler();

        /// <summary>
        /// Shows the site using the supplied account.
        /// </summary>
        /// <param name="account">The IAccount passed to the following view</param>
        void ShowSite(IAccount account);

        /// <summary>
        /// Makes a request to show the item in the view.
        /// </summary>
        /// <param name="itemVm">The ItemViewModel passed to the new view</param>
        void ShowItem(ItemViewModel itemVm);
    }
}

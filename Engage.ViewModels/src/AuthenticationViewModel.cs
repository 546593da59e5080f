namespace Engage.ViewModels
{
    using ZenvoLin;

    /// <summary>
    /// ViewModel for the Authentication Content Control
    /// </summary>
    public class AuthenticationViewModel
    {
        /// <summary>
        /// Gets the account selectable content types.
        /// </summary>
        public SingleSelectListViewModel<AuthContentTypeViewModel> SelectableContentTypes { get; private set; }
        /// <summary>
        /// Gets the name of the account.
        /// </summary>
        public string AccountName { get; private set; }
        /// <summary>
        /// Short form of AccountName, taken from Utils.GetHostName applied to the same value.
        /// </summary>
        public string AccountNameAbbr { get; private set; }
        /// <summary>
        /// Gets the URI of the provider icon.
        /// </summary>
        public string ProviderIconUri { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationViewModel"/> class.
        /// </summary>
        /// <param name="authContentTypes">The authentication content types.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="providerIcon">The provider icon URI.</param>
        public AuthenticationViewModel(IListViewModel<AuthContentTypeViewModel> authContentTypes, string accountName, IMetaLink providerIcon)
        {
            // The incoming list is wrapped so that at most one content type can be selected at a
            // time.
            this.SelectableContentTypes = new SingleSelectListViewModel<AuthContentTypeViewModel>(authContentTypes);
            this.AccountName = accountName;
            this.AccountNameAbbr = Utils.GetHostName(accountName);
            // providerIcon must not be null, because it is dereferenced here with no check.
            this.ProviderIconUri = providerIcon.getUrl().std_str();
        }
    }
}

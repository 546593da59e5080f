using System;
using System.Windows.Input;
using ZenvoLin;
using Engage.Contracts;

namespace Engage.ViewModels
{
    /// <summary>
    /// View model for SiteInfoView 
    /// </summary>
    public class SiteInfoViewModel
    {
        /// <summary>
        /// The command for remove account in SiteInfoView
        /// </summary>
        public ICommand RemoveAccountCommand { get; private set; }

        /// <summary>
        /// The command for signning out the account in SiteInfoView
        /// </summary>
        public ICommand SignOutAccountCommand { get; private set; }

        /// <summary>
        /// The account's name in SiteInfoView
        /// </summary>
        public string AccountName { get; private set; }

        /// <summary>
        /// The account's name abbreviation using for key[0], parsing the first character in the path
        /// </summary>
        public string AccountNameAbbr { get; private set; }

        /// <summary>
        /// The account's url for showing in SiteInfoView.
        /// </summary>
        public string AccountUrl { get; private set; }

        /// <summary>
        /// The url for provider's icon
        /// </summary>
        public string ProviderIconUri { get; private set; }

        /// <summary>
        /// The interval of syncing.
        /// </summary>
        public string SyncInterval { get; private set; }

        /// <summary>
        /// Returns true, if the account is removable
        /// </summary>
        public bool Removable
        {
            // Always true, whatever the account.
            get { return true; }
        }

        public SiteInfoViewModel(ISiteInfoHandler handler, IAccount account)
        {
            m_handler = handler;

            // Setting account meta-information
            m_account = account;
            // Dropbox accounts take the text inside the parentheses of their display name. Other
            // accounts wait synchronously here on the handler's task for their URL.
            AccountUrl = IsDropboxAccount() ? GetDropboxAccountName(account.getDisplayName().std_str()) : m_handler.GetAccountUrl(account).Result;

            //Set the sync interval in minutes
            SyncInterval = (m_account.getSyncInterval() / 60).ToString();

            var providerIcon = m_account.getProvider().getImage();
            if (providerIcon != null)
            {
                ProviderIconUri = providerIcon.getUrl().std_str();
            }
            //Parsing the display name of account, and get the Abbreviation of account's name for assigning to its image
            AccountName = m_account.getDisplayName().std_str();
            AccountNameAbbr = Utils.GetHostName(AccountName);

            //Prepare handlers of signing out or removing account for its commands
            RemoveAccountCommand = new ActionCommand(this.RemoveAccount);
            SignOutAccountCommand = new ActionCommand(this.SignOutAccount);
        }

        private string GetDropboxAccountName(string displayName)
        {
            // Takes the first "(" and the last ")", so "A (b) (c)" yields "b) (c". A name missing
            // either character is returned unchanged.
            var start = displayName.IndexOf("(", StringComparison.Ordinal);
            var end = displayName.LastIndexOf(")", StringComparison.Ordinal);
            if (start == -1 || end == -1)
            {
                return displayName;
            }
            return displayName.Substring(start + 1, end - start - 1);
        }

        private bool IsDropboxAccount()
        {
            // The provider name is lowercased first, so this matches only if DropboxProvider is
            // itself lowercase.
            return m_account.getProvider().getDisplayName().std_str().ToLower() == Definitions.Providers.DropboxProvider;
        }

        private void RemoveAccount()
        {
            m_handler.RemoveAccount(m_account);
        }

        private void SignOutAccount()
        {
            m_handler.SignOutAccount(m_account);
        }

        private readonly ISiteInfoHandler m_handler;

        private readonly IAccount m_account;
    }
}

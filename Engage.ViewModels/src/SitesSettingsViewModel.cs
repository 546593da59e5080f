using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Engage.ViewModels
{
    /// <summary>
    /// View model for SitesSettingsConverter
    /// </summary>
    public class SitesSettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The command of SitesSettingsView for: Attach, Detach, ShowSiteInfo, ShowAccount
        /// </summary>
        public ICommand ActionCommand { get; private set; }
        
        /// <summary>
        /// The command of SitesSettingsView for add new account
        /// </summary>
        public ICommand AddAccountCommand { get; private set; }

        /// <summary>
        /// The view model of the Account List in the SitesSettingsView
        /// </summary>
        public AccountListViewModel AccountListViewModel { get; private set; }

        /// <summary>
        /// The datacontext of Grid View of AccountListView
        /// </summary>
        public AccountViewModel SelectedViewModel { get; set; }

        private bool m_hasNoAccounts;
        /// <summary>
        /// Determins if there is no account to show in SitesSettingsView
        /// </summary>
        public bool HasNoAccounts
        {
            get 
            { 
                return m_hasNoAccounts; 
            }

            set
            {
                // The event is raised only on an actual change.
                if (m_hasNoAccounts != value)
                {
                    m_hasNoAccounts = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Raises when a field of this VM has been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private ISitesSettingsHandler m_handler;
        public SitesSettingsViewModel(ISitesSettingsHandler handler)
        {
            m_handler = handler;
            this.AddAccountCommand = new ActionCommand(this.AddAccount);

            // Initial account list handler
            this.AccountListViewModel = new AccountListViewModel(m_handler.GetAccountListHandler());

            //Add accountsListReady listener to check accounts
            this.AccountListViewModel.AccountsListReady += (s, e) =>
            {
                // Rechecked once the list has loaded, and again below on every add or remove.
                CheckHasAccounts();
            };

            // Add accountsChanged(collection changed) listener to check accounts
            this.AccountListViewModel.Accounts.CollectionChanged += (s, e) =>
            {
                CheckHasAccounts();
            };

            // Set settingsEnabled flag to true
            this.AccountListViewModel.SettingsEnabled = true;

            // Prepare the command for following actions
            // 1) attach 2) detach 3) show site information view 4) show account setting of the site
            ActionMapCommand mapCommand = new ActionMapCommand();

            // Keys are the command parameter strings the view sends and must match them exactly.
            mapCommand["Attach"] = this.AttachObservers;
            mapCommand["Detach"] = this.DetachObservers;
            mapCommand["ShowSiteInfo"] = this.ShowSiteInfo;
            mapCommand["ShowAccount"] = this.ShowAccount;
            
            this.ActionCommand = mapCommand;

            // Starts false so the empty-account state is not shown before the list is ready. The
            // field is set directly and no event is raised.
            m_hasNoAccounts = false;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Check the number of site
        /// </summary>
        private void CheckHasAccounts()
        {
            var count = this.AccountListViewModel.Accounts.Count;
            // With MinimumAccounts at 1, a count of 0 sets HasNoAccounts to true and any count of
            // 1 or more sets it to false.
            HasNoAccounts = count < MinimumAccounts;
        }

        private static int MinimumAccounts = 1;

        private void AttachObservers()
        {
            this.AccountListViewModel.AttachObservers();
        }
        
        private void DetachObservers()
        {
            this.AccountListViewModel.DetachObservers();
        }

        private void AddAccount()
        {
            m_handler.AddAccount();
        }

        private void ShowSiteInfo()
        {
            // Does nothing when no account row is selected.
            if (SelectedViewModel != null)
            {
                m_handler.ShowSiteInfo(SelectedViewModel.Account);
            }
        }

        private void ShowAccount()
        {
            if (SelectedViewModel != null)
            {
                m_handler.ShowAccount(SelectedViewModel.Account);
            }
        }
    }
}

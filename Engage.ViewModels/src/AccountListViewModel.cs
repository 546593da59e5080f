/*
 * Keeps an observable list of account view models in step with account notifications.
 * AttachObservers subscribes to four message types on the UI thread and asks the handler for a
 * refresh, and DetachObservers disposes those subscriptions again. A full account list goes
 * through ShowAccounts, which rebuilds the collection only when the filtered accounts differ in
 * order or membership. Add and remove messages change the collection in place, and display-name
 * messages update one existing view model. The handler decides which accounts are hidden
 * (FilterOut) and supplies the per-account handler passed to each view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ZenvoLin.Client;
using ZenvoLin;
using System.Reactive.Linq;

namespace Engage.ViewModels
{
	public class AccountListViewModel : IListViewModel<AccountViewModel>
	{
		private IAccountListHandler m_handler;
		/// <summary>
		/// All four subscriptions are created and disposed together, so this one being null marks
		/// the whole set as detached.
		/// </summary>
		private IDisposable m_getSubscription;
        private IDisposable m_addSubscription;
        private IDisposable m_updateSubscription;
        private IDisposable m_removeSubscription;
        /// <summary>
        /// Starts true and is cleared after the first refresh; nothing shown sets it back, so
        /// Refresh runs at most once per instance.
        /// </summary>
        private Boolean m_needsRefresh;

        public event EventHandler AccountsListReady;

        /// <summary>
        /// Exposes the same collection instance as Accounts through the interface, not a copy.
        /// </summary>
        ObservableCollection<AccountViewModel> IListViewModel<AccountViewModel>.ListViewModels
        {
            get { return this.Accounts; }
        }

		public bool SettingsEnabled { get; set; }

        public ExtendedObservableCollection<AccountViewModel> Accounts { get; private set;}
       
		public AccountListViewModel(IAccountListHandler handler)
        {
            m_handler = handler;

            Accounts = new ExtendedObservableCollection<AccountViewModel>();
            m_needsRefresh = true;
        }

		public void AttachObservers()
        {
            if (m_getSubscription == null)
            {
                // The subscriptions are set up before Refresh is called below, so a reply
                // published by the refresh can reach ShowAccounts.
                AccountObserver accountObserver = m_handler.GetContext().AccountObserver;

                m_getSubscription = accountObserver.ObserveOnUIThread().Subscribe(
                    (IAccountsGet msg) =>
                    {
                        ShowAccounts(msg.CurrentAccounts);
                    });

                m_addSubscription = accountObserver.ObserveOnUIThread().Subscribe(
                    (IAccountAdded msg) =>
                    {
                        AddAccounts(msg.AddedAccounts);
                    });

                m_updateSubscription = accountObserver.ObserveOnUIThread().Subscribe(
                    (IAccountDisplayName msg) =>
                    {
                        UpdateAccountDisplayName(msg.Account, msg.DisplayName);
                    });

                m_removeSubscription = accountObserver.ObserveOnUIThread().Subscribe(
                    (IAccountRemoved msg) =>
                    {
                        RemoveAccounts(msg.RemovedAccountIds);
                    });
            }

            if (m_needsRefresh)
            {
                m_handler.Refresh();
                m_needsRefresh = false;
            }
		}

		public void DetachObservers()
		{
            // Only the first subscription is checked because AttachObservers assigns all four in
            // the same block.
            if (m_getSubscription != null)
            {
                m_getSubscription.Dispose();
                m_addSubscription.Dispose();
                m_updateSubscription.Dispose();
                m_removeSubscription.Dispose();

                m_getSubscription = null;
                m_addSubscription = null;
                m_updateSubscription = null;
                m_removeSubscription = null;
            }
        }

        private AccountViewModel CreateAccountViewModel(IAccount account)
        {
            AccountViewModel vm = new AccountViewModel(m_handler.GetAccountHandler(), account);

            // The flag is copied when the view model is created, so a later change to
            // SettingsEnabled does not reach view models that already exist.
            vm.SettingsEnabled = this.SettingsEnabled;

            return vm;
        }

        /// <summary>
        /// Walks the incoming accounts, skipping those the handler filters out, and compares their
        /// ids in order with the current collection. With existing [A,B]: incoming [A,x,B] where x
        /// is filtered gives count 2 and false; incoming [A] ends at count 1 and gives true;
        /// incoming [A,B,C] reaches C with count 2 and returns true early.
        /// </summary>
        private Boolean NeedsUpdate(IEnumerable<IAccount> accounts)
        {
            int count = 0;
            int numExisiting = Accounts.Count;

            foreach (IAccount account in accounts)
            {
                if (!m_handler.FilterOut(account))
                {
                    if (count >= numExisiting)
                    {
                        return true;
                    }

                    if (account.getId() != Accounts.ElementAt(count).Account.getId())
                    {
                        return true;
                    }

                    count++;
                }
            }

            return (count == numExisiting) ? false : true;
        }

		private void ShowAccounts(IEnumerable<IAccount> accounts)
		{
            if (NeedsUpdate(accounts))
            {
                // The collection is cleared and refilled without per-item notifications, then
                // ResetNotify sends a single change notice, so bound views redraw once.
                Accounts.ClearSilent();

                foreach (IAccount account in accounts)
                {
                    if (!m_handler.FilterOut(account))
                    {
                        AccountViewModel vm = CreateAccountViewModel(account);

                        Accounts.AddSilent(vm);
                    }
                }

                Accounts.ResetNotify();
            }

            // Listeners are told the list is ready even when nothing changed, so they don't depend
            // on an update having happened.
            RaiseAccountsListReady();
		}

        private void RaiseAccountsListReady()
        {
            if (this.AccountsListReady != null)
                this.AccountsListReady(this, EventArgs.Empty);
        }

        private void AddAccounts(IEnumerable<IAccount> accounts)
        {
            List<AccountViewModel> accountVMsAdded = null;

            foreach (IAccount account in accounts)
            {
                if (!m_handler.FilterOut(account))
                {
                    if (accountVMsAdded == null)
                    {
                        accountVMsAdded = new List<AccountViewModel>();
                    }

                    AccountViewModel vm = CreateAccountViewModel(account);
                    accountVMsAdded.Add(vm);
                }
            }

            if (accountVMsAdded != null)
            {
                // A single new account uses the normal Add so its change notice is item-specific,
                // while two or more are added silently and followed by one reset.
                if (accountVMsAdded.Count == 1)
                {
                    Accounts.Add(accountVMsAdded[0]);
                }
                else
                {
                    foreach (AccountViewModel account in accountVMsAdded)
                    {
                        Accounts.AddSilent(account);
                    }
                    Accounts.ResetNotify();
                }
            }
        }

        private void RemoveAccounts(IEnumerable<int> ids)
        {
            List<AccountViewModel> accountVMsRemoved = null;

            foreach (int id in ids)
            {
                // Looks accounts up by id instead of by reference. Ids with no matching view model
                // are skipped, and only the first match is taken.
                AccountViewModel vm = Accounts.FirstOrDefault<AccountViewModel>( candidate => candidate.Account.getId() == id );

                if (vm != null)
                {
                    if (accountVMsRemoved == null)
                    {
                        accountVMsRemoved = new List<AccountViewModel>();
                    }

                    accountVMsRemoved.Add(vm);
                }
            }

            if (accountVMsRemoved != null)
            {

                // Follows the same one-versus-many rule as AddAccounts: one removal gets its own
                // notice, and several get silent removals and then a single reset.
                if (accountVMsRemoved.Count == 1)
                {
                    Accounts.Remove(accountVMsRemoved[0]);
                }
                else
                {
                    foreach (AccountViewModel account in accountVMsRemoved)
                    {
                        Accounts.RemoveSilent(account);
                    }

                    Accounts.ResetNotify();
                }
            }
        }

        private void UpdateAccountDisplayName(IAccount account, String displayName)
        {
            int id = account.getId();

            // An account that is not in the list, whether filtered out or never added, is ignored.
            AccountViewModel vm = Accounts.FirstOrDefault<AccountViewModel>( candidate => candidate.Account.getId() == id );

            if (vm != null)
            {
                vm.UpdateDisplayName(displayName);
            }

        }
    }
}

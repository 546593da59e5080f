/*
 * Fills a list of provider view models once, when the first full account list arrives on the UI
 * thread. The subscription disposes itself inside its own callback, so later account messages do
 * not add the providers again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenvoLin.Client;
using ZenvoLin;
using System.Reactive.Linq;

namespace Engage.ViewModels
{
    public class AccountProvidersListViewModel : IListViewModel<AccountProviderViewModel> 
    {
        private readonly IEnumerable<IProvider> m_providers;
        private readonly AccountObserver m_observer;
        
        private IDisposable m_getSubscription;

        public AccountProvidersListViewModel(IEnumerable<IProvider> providers, AccountObserver observer)
        {
            m_providers = providers;
            m_observer = observer;

			ListViewModels = new ObservableCollection<AccountProviderViewModel>();

			m_getSubscription = m_observer.ObserveOnUIThread().Subscribe(
				(IAccountsGet msg) =>
				{
					// Disposing here makes this a one-shot handler and keeps ListViewModels from
					// getting duplicate entries.
					m_getSubscription.Dispose();
					m_getSubscription = null;

					List<IAccount> currentAccounts = new List<IAccount>(msg.CurrentAccounts);

					AddFilteredProviders();
				});
		}

        public ObservableCollection<AccountProviderViewModel> ListViewModels
        {
            get; set;
        }

        /// <summary>
        /// Adds one view model for every provider passed to the constructor, in their given order.
        /// </summary>
        private void AddFilteredProviders()
        {
            foreach (IProvider provider in m_providers)
            {
                ListViewModels.Add(new AccountProviderViewModel(provider));
            }
        }
    }
}

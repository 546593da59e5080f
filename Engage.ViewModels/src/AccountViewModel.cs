/*
 * Presents one account with its provider image, its display name and a command map whose
 * "ShowAccount" action hands this view model to the account handler. The display name can change
 * later through UpdateDisplayName, which raises PropertyChanged so bindings refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ZenvoLin;
using System.Runtime.CompilerServices;

namespace Engage.ViewModels
{
	public class AccountViewModel : INotifyPropertyChanged
	{
		private IAccountHandler m_handler;
		private IItemStream m_defaultStream;
		public bool SettingsEnabled { get; set; }

		public IAccount Account { get; private set; }
		public string ImageUri { get; private set; }
        public string DisplayName { get; private set; }
		public ICommand ActionCommand { get; private set; }

		public AccountViewModel(IAccountHandler handler, IAccount account)
		{
			m_handler = handler;
			Account = account;

			IMetaLink imageLink = Account.getProvider().getImage();
			if (imageLink != null)
			{
				// ImageUri stays null when the provider has no image, unlike the provider view
				// model, which uses an empty string.
				ImageUri = imageLink.getUrl().std_str();
			}

            DisplayName = Account.getDisplayName().std_str();

			// The default stream is captured once here, and GetItemStream returns this same
			// instance later.
			m_defaultStream = Account.getDefaultItemStream();

			ActionMapCommand actionCommand = new ActionMapCommand();
            actionCommand["ShowAccount"]  = () =>
			{
				m_handler.ShowAccount(this);
			};
            ActionCommand = actionCommand;
		}

        public void UpdateDisplayName(String displayName)
        {
            this.DisplayName = displayName;
            // The property name is passed explicitly because CallerMemberName would otherwise
            // supply "UpdateDisplayName".
            FirePropertyChanged("DisplayName");
        }

		public IItemStream GetItemStream()
		{
			return m_defaultStream;
		}

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

	}
}

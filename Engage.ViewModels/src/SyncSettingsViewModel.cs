/*
 * Holds the sync settings screen's state: a picker of sync intervals, a Wi-Fi-only flag and the
 * current storage use. Choosing an interval and changing the flag are forwarded to the handler as
 * they happen, while storage use is only stored and announced to the view. The view attaches and
 * detaches through ActionCommand with the same "Attach" and "Detach" keys the item detail view
 * model uses.
 */
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using ZenvoLin;
using ZenvoLin.Client;
using ZenvoLin.Client.Extensions;


namespace Engage.ViewModels
{
    public class SyncSettingsViewModel : INotifyPropertyChanged
    {
        #region Fields (1)

        private ISyncSettingsHandler m_handler;
        private bool m_syncOverWiFIOnly;
        private int m_currentStorageUse;

        #endregion Fields

        #region Properties (3)

        public PickerViewModel SyncIntervals { get; private set; }
        public ICommand ActionCommand { get; private set; }
        public SyncSettingsViewModel(ISyncSettingsHandler handler, PickerViewModel syncIntervals, bool syncOverWiFIOnly)
        {
            m_handler = handler;
            // The starting flag is stored without calling the handler; only later changes through
            // the property reach it.
            m_syncOverWiFIOnly = syncOverWiFIOnly;
            // Starts at -1, so the first assignment of any other value raises a change.
            m_currentStorageUse = -1;

            SyncIntervals = syncIntervals;
            SyncIntervals.Selection.CollectionChanged += (sender, e) =>
            {
                if (SyncIntervals.Selection.Count > 0)
                {
                    // The first selected item's Value must be a boxed int or the cast throws;
                    // clearing the selection sends nothing to the handler.
                    m_handler.SetSyncInterval((int)SyncIntervals.Selection[0].Value);
                }
            };

            ActionMapCommand actions = new ActionMapCommand();
            actions["Attach"] = AttachObservers;
            actions["Detach"] = DetachObservers;
            ActionCommand = actions;
        }

        public int CurrentStorageUse
		{
            get
            {
                return m_currentStorageUse;
            }
			set
			{
				if (m_currentStorageUse != value)

				{
					m_currentStorageUse = value;
					// CallerMemberName supplies "CurrentStorageUse" as the property name.
					FirePropertyChanged();
				}
			}
		}
		public bool SyncOverWiFIOnly
		{
            get
            {
                return m_syncOverWiFIOnly;
            }
            set
            {
                if (m_syncOverWiFIOnly != value)
                {
                    m_syncOverWiFIOnly = value;
                    // The handler is called before the view is notified, and only when the value
                    // actually changes.
                    m_handler.SetSyncOverWiFIOnly(value);
                    FirePropertyChanged();
                }
            }
        }

		#endregion Properties

		#region Methods (3)

		// Private Methods (3) 

		private void AttachObservers()
		{
		}

		private void DetachObservers()
		{
		}

		#endregion Methods

		#region Implement INotifyPropertyChanged interface 

		public event PropertyChangedEventHandler PropertyChanged;
		private void FirePropertyChanged([CallerMemberName]string propertyName = null)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}

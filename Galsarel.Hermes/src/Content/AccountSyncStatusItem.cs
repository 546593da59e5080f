/*
 * Holds one account's sync state for data binding. The account id is fixed at construction, while
 * the name, the in-progress flag and the last sync time can change. Each setter raises
 * PropertyChanged so that bound views refresh. LastSyncDisplay is computed and has no field of its
 * own, so the flag and time setters announce it by name for listeners to re-read it.
 */
using Galsarel.Hermes.Interfaces;
using System;
using System.ComponentModel;

namespace Galsarel.Hermes.Content
{
    public class AccountSyncStatusItem : IAccountSyncStatusItem, INotifyPropertyChanged
    {
        private int _accountId;
        private string _accountName;
        private bool _isSyncInProgress;
        private DateTime? _lastSyncDateTime;

        /// <summary>
        /// The in-progress flag starts false. Fields are assigned directly here, so no change
        /// events fire during construction.
        /// </summary>
        public AccountSyncStatusItem(int accountId, string accountName, DateTime? lastSyncDateTime)
        {
            _accountId = accountId;
            _accountName = accountName;
            _lastSyncDateTime = lastSyncDateTime;
        }

        public int AccountId
        {
            get { return _accountId; }
        }

        public string AccountName
        {
            get { return _accountName; }
            set
            {
                _accountName = value;
                OnPropertyChanged("AccountName");
            }
        }

        public bool IsSyncInProgress
        {
            get { return _isSyncInProgress; }
            // Raises the flag and LastSyncDisplay, the text that depends on it. The setters notify
            // even when the value is unchanged.
            set
            {
                _isSyncInProgress = value;
                OnPropertyChanged("IsSyncInProgress");
                OnPropertyChanged("LastSyncDisplay");
            }
        }

        public DateTime? LastSyncDateTime
        {
            get { return _lastSyncDateTime; }
            set
            {
                _lastSyncDateTime = value;
                OnPropertyChanged("LastSyncDisplay");
            }
        }

        public string LastSyncDisplay
        {
            get
            {
                // In-progress wins over a stored time: with the flag true and a time set, the text
                // is "In Progress", not the date.
                if (_isSyncInProgress)
                {
                    return "In Progress";
                }

                if (_lastSyncDateTime.HasValue)
                {
                    // ToShortDateString uses the current culture's short date pattern and drops
                    // the time of day.
                    return _lastSyncDateTime.Value.ToShortDateString();
                }

                // Reached only when no sync is running and the stored time is null.
                return "Never";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            // The null check skips raising the event when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

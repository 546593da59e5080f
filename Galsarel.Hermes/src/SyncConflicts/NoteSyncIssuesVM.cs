/*
 * Shows the current number of sync conflicts as a notification tile. The constructor builds the
 * NoteSyncIssues view, binds it to this object and subscribes to HermesManager's Conflicts
 * collection. Each change to that collection recomputes Status, whose setter raises
 * PropertyChanged for the bound view.
 */
namespace Galsarel.Hermes.SyncConflicts
{
    using System.Windows.Media;
    using System.Collections.Specialized;
    using System;
    using Galsarel.Hermes.Interfaces;
    using Galsarel.Notifications.UI.TileUI;
    using Galsarel.Notifications;
    using Galsarel.General.Resources;

    public class NoteSyncIssuesVM : NotificationTileBase, INoteSyncIssues
    {
        #region Members.
        ImageSource m_Icon;
        string m_Status;
        #endregion Members.

        #region Constructor.
        public NoteSyncIssuesVM()
        {
            // Load our tile and setting the data context.
            NoteSyncIssues noteTile = new NoteSyncIssues();
            // DataContext is set before Status is first computed, so the view is already bound
            // when the initial value is assigned.
            noteTile.DataContext = this;
            this.m_tileView = noteTile;

            // Listening to the conflicts collection so we can update our count.
            HermesManager.Instance.Conflicts.CollectionChanged += Conflicts_CollectionChanged;

            // Update our status.
            this.UpdateStatus();
        }
        #endregion Constructor.

        #region Event Handlers.
        void Conflicts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Update our status.
            this.UpdateStatus();
        }
        #endregion Event Handlers.

        #region Private Methods.
        private void UpdateStatus()
        {
            // Label_SyncIssues is a format string filled with the count as argument 0; with 3
            // conflicts that slot reads 3. Count is read after each change, so it reflects the
            // collection as it now stands.
            this.Status = string.Format(Strings.Label_SyncIssues, HermesManager.Instance.Conflicts.Count);
        }
        #endregion Private Methods.

        #region Properties.
        public ImageSource Icon
        {
            get { return this.m_Icon; }
            set
            {
                // ImageSource does not overload equality, so this compares references, and an
                // equal but different instance still raises PropertyChanged.
                if (this.m_Icon != value)
                {
                    this.m_Icon = value;
                    this.OnPropertyChanged("Icon");
                }
            }
        }

        public string Status
        {
            get { return this.m_Status; }
            set
            {
                // String comparison is by content, so when the conflict count is unchanged Status
                // gets the same text and the view is not notified.
                if (this.m_Status != value)
                {
                    this.m_Status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }
        #endregion Properties.
    }
}

/*
 * Keeps sync conflicts in two parallel stores: a dictionary by integer key for lookup and an
 * observable collection for binding. Each add, replace, remove and clear updates both stores,
 * moves the conflict's StateChanged subscription, raises CollectionChanged and then recomputes the
 * Status text from the count. StateChanged from any held conflict is passed outward as
 * ConflictStatusChanged, with that conflict as the argument.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Galsarel.Hermes.SyncConflicts
{
    public class SyncConflictMessage
    {
        public SyncConflict Conflict { get; set; }
    }

    public class SyncConflictList : INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Both stores must stay in step. Count and ContainsKey use the dictionary, while bindings
        /// see the observable collection.
        /// </summary>
        private Dictionary<int, SyncConflict> m_conflicts = new Dictionary<int, SyncConflict>();
        private ObservableCollection<SyncConflict> m_observable = new ObservableCollection<SyncConflict>();
        private string m_Status;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<SyncConflict> ConflictStatusChanged;

        public string Status
        {
            get
            {
                return m_Status;
            }
            set
            {
                if (m_Status != value)
                {
                    m_Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an unknown key. The setter needs an existing
        /// key too, since it reads the old conflict first. The replacement is appended at the end
        /// of the observable list, not at the old position.
        /// </summary>
        public SyncConflict this[int key]
        {
            get { return m_conflicts[key]; }
            set
            {
                SyncConflict oldConflict = m_conflicts[key];

                m_conflicts[key]=value;
                m_observable.Remove(oldConflict);
                m_observable.Add(value);
                // Moves the subscription so the old conflict no longer reports through this list.
                oldConflict.StateChanged -= conflict_StateChanged;
                value.StateChanged += conflict_StateChanged;

                if (CollectionChanged != null)
                {
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldConflict));
                }

                UpdateStatus();
            }
        }

        public ObservableCollection<SyncConflict> Conflicts { get { return m_observable; } }
        public int Count { get { return m_conflicts.Count; } }
        public bool ContainsKey(int key) { return m_conflicts.ContainsKey(key); }

        /// <summary>
        /// A duplicate key makes the dictionary throw before the observable list is touched, so the
        /// two stores stay in step.
        /// </summary>
        public void Add(int key, SyncConflict conflict)
        {
            m_conflicts.Add(key, conflict);
            m_observable.Add(conflict);

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, conflict));
            }

            conflict.StateChanged += conflict_StateChanged;

            UpdateStatus();
        }

        public void Add(int key, IEnumerable<SyncConflict> conflicts)
        {
            // Each conflict is kept under its own ID, as Remove(SyncConflict) finds it. The
            // sequence is read once, so listeners get the very conflicts that were kept.
            List<SyncConflict> added = conflicts.ToList();
            // Conflicts with the same ID, such as two at -5, make the dictionary throw. Conflicts
            // added before that stay in both stores, and no event is raised.
            foreach (SyncConflict conflict in added)
            {
                m_conflicts.Add(conflict.ID, conflict);
                m_observable.Add(conflict);

                conflict.StateChanged += conflict_StateChanged;
            }

            // One Add event carries the whole batch.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
            }

            UpdateStatus();
        }

        /// <summary>
        /// Looks the conflict up by its ID, so it only finds conflicts stored under that ID.
        /// </summary>
        public void Remove(SyncConflict conflict)
        {
            Remove(conflict.ID);
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException before anything changes.
        /// </summary>
        public void Remove(int key)
        {
            SyncConflict conflict = m_conflicts[key];

            m_conflicts.Remove(key);
            m_observable.Remove(conflict);
            conflict.StateChanged -= conflict_StateChanged;

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, conflict));
            }

            UpdateStatus();
        }

        /// <summary>
        /// Unsubscribes every held conflict before emptying both stores, then raises a single Reset
        /// event.
        /// </summary>
        public void Clear()
        {
            foreach (SyncConflict conflict in m_conflicts.Values)
                conflict.StateChanged -= conflict_StateChanged;
            m_conflicts.Clear();
            m_observable.Clear();

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            UpdateStatus();
        }

        private void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Formats the current count into the resource label; Status raises PropertyChanged only
        /// when the resulting text differs.
        /// </summary>
        private void UpdateStatus()
        {
            Status = String.Format(Galsarel.General.Resources.Strings.Label_SyncIssues, m_conflicts.Count);
        }

        /// <summary>
        /// Relays only when the sender is a SyncConflict and someone is listening.
        /// </summary>
        private void conflict_StateChanged(object sender, EventArgs e)
        {
            if ((sender is SyncConflict) && (ConflictStatusChanged != null))
            {
                ConflictStatusChanged(this, (sender as SyncConflict));
            }
        }
    }
}

/*
 * Wraps Dictionary so that adds, replacements, removals and clears raise CollectionChanged, with
 * KeyValuePair items, letting a view follow the map. These members hide the base ones rather than
 * override them, so changes made through a Dictionary or IDictionary reference raise no event.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Galsarel.General
{
    /// <summary>
    /// A dictionary that reports each change through CollectionChanged, with the key/value pair as
    /// the item (ContentManager's pending-changes map).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Setting a key that is present raises Replace with the new and the old pair; setting a
        /// new key goes through Add, so it raises Add instead.
        /// </summary>
        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                TValue old;
                if (TryGetValue(key, out old))
                {
                    base[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public new bool Remove(TKey key)
        {
            TValue old;
            // The old value is read first so the Remove event can carry it; a missing key returns
            // false and raises nothing.
            if (TryGetValue(key, out old) && base.Remove(key))
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, old)));
                return true;
            }
            return false;
        }

        public new void Clear()
        {
            // Reset is raised even when the dictionary was already empty.
            base.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }
}

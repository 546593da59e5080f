/*
 * Extends ObservableCollection with silent edits that write straight to the protected Items list,
 * so no CollectionChanged event is raised. ResetNotify then raises a single Reset event so bound
 * views reload once. A nested operator, created on first request, works with untyped objects and
 * casts each one to T. It caches a HashSet for Contains and drops that cache whenever
 * CollectionChanged fires. After silent edits, callers must call ResetNotify before relying on the
 * operator's Contains.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System;

namespace Engage.ViewModels
{
    public class ExtendedObservableCollection<T> : ObservableCollection<T>, IExtendedCollection
    {
        /// <summary>
        /// The operator is created once and then reused, so its CollectionChanged subscription is
        /// only made once.
        /// </summary>
        public ICollectionOperator GetOperator()
        {
            if (m_operator == null)
            {
                m_operator = new CollectionOperator(this);
            }

            return m_operator;
        }

        public void AddSilent(T item)
        {
            // Writing to Items skips OnCollectionChanged, so neither bound views nor the
            // operator's cached hash see this change until ResetNotify runs.
            Items.Add(item);
        }
        public void RemoveSilent(T item)
        {
            Items.Remove(item);
        }
        public void ClearSilent()
        {
            Items.Clear();
        }
        public void AddRangeSilent(List<T> range)
        {
            foreach (var item in range)
            {
                Items.Add(item);
            }
        }
        
        /// <summary>
        /// Sorts by the key selector with LINQ orderby, which is stable: keys 3, 1, 3 become 1, 3,
        /// 3, and the two 3s keep their original order. The collection is then refilled silently
        /// and announced with one Reset instead of one event per item.
        /// </summary>
        public void Sort(Func<T, object> byCriteria)
        {
            // Items.ToList() is evaluated immediately as the query's source, so the snapshot
            // exists before ClearSilent empties Items. The ordering itself runs later, in
            // sorted.ToList().
            var sorted = from entry in Items.ToList()
                         orderby byCriteria(entry)
                         select entry;
            ClearSilent();
            AddRangeSilent(sorted.ToList());

            ResetNotify();
        }

        virtual public void SortSilent()
        {

        }

        public void ResetNotify()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private class CollectionOperator : ICollectionOperator
        {
            public CollectionOperator(ExtendedObservableCollection<T> collection)
            {
                m_collection = collection;

                // The cache is discarded on every notified change, including the Reset from
                // ResetNotify. It is rebuilt lazily on the next Contains call.
                m_collection.CollectionChanged += delegate(Object sender, NotifyCollectionChangedEventArgs e)
                {
                    m_hash = null;
                };
            }
            /// <summary>
            /// Replaces the contents silently, then raises one Reset, which also clears the hash
            /// cache through the handler registered in the constructor.
            /// </summary>
            public void Set(System.Collections.IEnumerable items)
            {
                SetSilent(items);
                ResetNotify();
            }

            /// <summary>
            /// Sets the underlying collection in a silent mode.
            /// </summary>
            /// <param name="items"></param>
            public void SetSilent(System.Collections.IEnumerable items)
            {
                m_collection.ClearSilent();

                // A null source leaves the collection empty. Each item is cast to T, so an item of
                // another type throws InvalidCastException after the earlier items have already
                // been added.
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        m_collection.AddSilent((T)item);
                    }
                }
            }

            public bool Contains(object item)
            {
                // Builds the set from the current items on the first lookup after a change.
                // Duplicates collapse to a single entry, and lookups use each item's Equals and
                // GetHashCode.
                if (m_hash == null)
                {
                    m_hash = new HashSet<object>();
                    foreach (var val in m_collection)
                    {
                        if (!m_hash.Contains(val))
                        {
                            m_hash.Add(val);
                        }
                    }
                }

                return m_hash.Contains(item);
            }

            public void Add(object item)
            {
                m_collection.Add((T)item);
            }

            public void Remove(object item)
            {
                m_collection.Remove((T)item);
            }

            /// <summary>
            /// Returns false only when the sequence matches the collection element by element and
            /// has the same length. For a collection [a, b]: the sequence [a, b] gives false; [a]
            /// ends the loop with i = 1 &lt; 2 and gives true; [a, b, c] reaches i == count on its
            /// third element and gives true; null gives true.
            /// </summary>
            public bool Differ(System.Collections.IEnumerable items)
            {
                if (items == null)
                {
                    return true;
                }

                int i = 0;
                int count = m_collection.Count;

                foreach (var item in items)
                {
                    // No more items in our collection to compare.
                    if (i == count)
                    {
                        return true;
                    }

                    // Check equality of items.
                    if (!item.Equals(m_collection[i]))
                    {
                        return true;
                    }
                    i++;
                }

                return (i < count);
            }

            /// <summary>
            /// SortSilent is virtual, so the ordering comes from a subclass override; Reset follows
            /// so that views reload.
            /// </summary>
            public void Sort()
            {
                SortSilent();
                ResetNotify();
            }

            /// <summary>
            /// This overload gets its Reset from the collection's own Sort(byCriteria), so no extra
            /// ResetNotify is needed here.
            /// </summary>
            public void Sort(Func<T, object> byCriteria)
            {
                m_collection.Sort(byCriteria);
            }

            public void SortSilent()
            {
                m_collection.SortSilent();
            }

            public void ResetNotify()
            {
                m_collection.ResetNotify();
            }


            private ExtendedObservableCollection<T> m_collection;
            private HashSet<object> m_hash;
        }

        private ICollectionOperator m_operator;
    }
}

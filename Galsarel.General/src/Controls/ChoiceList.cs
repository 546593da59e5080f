using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// An ordered list of choices, found by index or by ID. Unless NoTrees is set it also keeps
    /// DisplayTree, the nodes whose parent is not in the list; BuildTree hangs every other node in
    /// its parent's Children. Changes are reported one item at a time through CollectionChanged;
    /// while SuppressNotification is set, added items are held until NotifyChanged.
    /// </summary>
    public class ChoiceList<T> : IEnumerable<T>, INotifyCollectionChanged where T : ChoiceNode
    {
        private List<T> m_items = new List<T>();
        private List<T> m_pending = new List<T>();
        private ObservableCollection<T> m_DisplayTree = new ObservableCollection<T>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// A flat list: no DisplayTree is kept and BuildTree does nothing.
        /// </summary>
        public bool NoTrees { get; set; }

        public bool SuppressNotification { get; set; }

        public int Count { get { return m_items.Count; } }

        /// <summary>
        /// A copy of the items, so the list may change while it is walked.
        /// </summary>
        public List<T> Values { get { return new List<T>(m_items); } }

        public ObservableCollection<T> DisplayTree { get { return m_DisplayTree; } }

        public T this[int index] { get { return m_items[index]; } }

        /// <summary>
        /// The first node with this ID, or null.
        /// </summary>
        public T this[Guid id] { get { return m_items.FirstOrDefault(x => x.ID == id); } }

        public bool Contains(Guid id)
        {
            return m_items.Any(x => x.ID == id);
        }

        public bool Contains(T node)
        {
            return node != null && Contains(node.ID);
        }

        public int IndexOf(T node)
        {
            return m_items.IndexOf(node);
        }

        public void Add(T node)
        {
            Add(node, false);
        }

        /// <summary>
        /// With unique set, a node whose ID is already in the list is not added again.
        /// </summary>
        public void Add(T node, bool unique)
        {
            if (node == null || (unique && Contains(node.ID)))
            {
                return;
            }

            m_items.Add(node);
            if (!NoTrees && (node.Parent == null || !Contains(node.Parent.ID)))
            {
                m_DisplayTree.Add(node);
            }

            if (SuppressNotification)
            {
                m_pending.Add(node);
            }
            else
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, node, m_items.Count - 1));
            }
        }

        public void Add(IEnumerable<T> nodes)
        {
            if (nodes == null)
            {
                return;
            }

            foreach (T node in nodes.ToList())
            {
                Add(node, false);
            }
        }

        public void Remove(Guid id)
        {
            Remove(this[id]);
        }

        public void Remove(T node)
        {
            int index = m_items.IndexOf(node);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            T node = m_items[index];
            m_items.RemoveAt(index);
            m_DisplayTree.Remove(node);
            m_pending.Remove(node);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, node, index));
        }

        /// <summary>
        /// Empties the list. When disposing, the children hung under its nodes are cleared too.
        /// </summary>
        public void Clear(bool isDisposing = false)
        {
            if (isDisposing)
            {
                foreach (T node in m_items)
                {
                    node.Children.Clear(true);
                }
            }

            m_items.Clear();
            m_pending.Clear();
            m_DisplayTree.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Reports the items added while notifications were suppressed, or a reset when there are none.
        /// </summary>
        public void NotifyChanged()
        {
            List<T> pending = m_pending;
            m_pending = new List<T>();

            if (pending.Count == 0)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            foreach (T node in pending)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, node, m_items.IndexOf(node)));
            }
        }

        /// <summary>
        /// Hangs each node under its parent when the parent is in this list; the others form DisplayTree.
        /// </summary>
        public void BuildTree()
        {
            if (NoTrees)
            {
                return;
            }

            foreach (T node in m_items)
            {
                node.Children.Clear(false);
                node.IsChild = false;
            }

            m_DisplayTree.Clear();
            foreach (T node in m_items)
            {
                T parent = (node.Parent == null) ? null : this[node.Parent.ID];
                if (parent != null && parent != node)
                {
                    parent.Children.Add(node, true);
                    node.IsChild = true;
                }
                else
                {
                    m_DisplayTree.Add(node);
                }
            }
        }

        /// <summary>
        /// Orders the nodes, the display tree and every Children list by name.
        /// </summary>
        public void Sort()
        {
            Comparison<ChoiceNode> byName = (a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);

            m_items.Sort(byName);

            List<T> roots = m_DisplayTree.ToList();
            roots.Sort(byName);
            m_DisplayTree.Clear();
            foreach (T node in roots)
            {
                m_DisplayTree.Add(node);
            }

            foreach (T node in m_items)
            {
                if (node.Children.Count > 1)
                {
                    node.Children.Sort();
                }
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Marks the nodes whose name holds the text, in any case; empty text marks none.
        /// </summary>
        public void Filter(string text)
        {
            foreach (T node in m_items)
            {
                node.IsFiltered = !string.IsNullOrEmpty(text) && node.Name != null
                    && node.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }

    /// <summary>
    /// A bindable collection of one kind of choice node.
    /// </summary>
    public class ChoiceCollection<T> : ObservableCollection<T> where T : ChoiceNode
    {
    }

    public class ChoiceTagNodeList : ChoiceList<ChoiceTagNode>
    {
    }
}

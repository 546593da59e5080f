/*
 * Keeps a master list of tag nodes and a sorted display list in step, and turns keyboard, mouse
 * and hotkey input into selection, cursor and delete actions over them. Nodes enter through the
 * Add overloads into Tags; its CollectionChanged handler hooks each node's TagDelete and TagSelect
 * events and mirrors additions, removals and resets into DisplayList. Selection lives on the nodes
 * themselves as IsTagSelected, while m_cursor holds the DisplayList index that arrow keys and
 * hotkeys move from. Every deletion ends in DeleteTag, which removes from the master list so the
 * display list follows through the same handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Galsarel.General.Commands;
using Galsarel.General.Controls;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// The main View Model for the ChoiceTags Filtering control.
    /// Holds a master list of ChoiceTags tags and a filtered list to display
    /// returns the tags through the Values property
    /// </summary>
    public class ChoiceTagNodesVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with empty EventArgs after a tag's own select or delete event has been handled
        /// here.
        /// </summary>
        public event EventHandler FocusOnSearch;

        /// <summary>
        /// Master list; each add, remove and reset on it is echoed into m_DisplayList by
        /// ChoiceTags_CollectionChanged, which the constructor subscribes.
        /// </summary>
        private ChoiceTagNodeList m_ChoiceTags = new ChoiceTagNodeList { NoTrees = true };
        public ChoiceTagNodeList Tags
        {
            get { return m_ChoiceTags; }
        }
        /// <summary>
        /// Holds the same node objects as the master list, re-sorted after each added node; cursor
        /// indices and the first/last deletes refer to this order.
        /// </summary>
        private ChoiceTagNodeList m_DisplayList = new ChoiceTagNodeList();
        public ChoiceTagNodeList DisplayList
        {
            get { return m_DisplayList; }
        }

        /// <summary>
        /// Index into m_DisplayList that SetCursor sets to 0..Count-1; removals do not adjust it,
        /// so the Shift path of SetCursor clamps it before use.
        /// </summary>
        int m_cursor;

        public int SelectedCount
        {
            get
            {
                // Counts over the display list, not the master list; TagDeleteFirst and
                // TagDeleteLast use it to choose between deleting the selection and deleting an
                // end tag.
                return m_DisplayList.Where(x => x.IsTagSelected == true).Count();
            }
        }

        public ChoiceTagNodesVM()
        {
            // Without this subscription DisplayList would never receive nodes added through Add.
            m_ChoiceTags.CollectionChanged += new NotifyCollectionChangedEventHandler(ChoiceTags_CollectionChanged);
        }
        ~ChoiceTagNodesVM()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Removing a fresh delegate instance works because delegates compare equal by target
            // and method.
            m_ChoiceTags.CollectionChanged -= new NotifyCollectionChangedEventHandler(ChoiceTags_CollectionChanged);
        }

        public System.Collections.IList Values
        {
            get
            {
                // ToList builds a new list on each read, so callers changing it do not change the
                // master list.
                return m_ChoiceTags.Values.ToList();
            }
        }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (m_Name != value)
                {
                    m_Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        #region New Master Display Sync

        void ChoiceTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is ChoiceTagNode)
                        {
                            var node = item as ChoiceTagNode;
                            node.TagDelete += new EventHandler(OnTagDelete);
                            node.TagSelect += new EventHandler(OnTagSelect);
                            // Adding to DisplayList here is what makes a node visible; the master
                            // list is never shown directly.
                            m_DisplayList.Add(node, true);
                            // Sorting after each node keeps DisplayList in sorted order, so cursor
                            // positions follow that order rather than insertion order.
                            m_DisplayList.Sort();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is ChoiceTagNode)
                        {
                            var node = item as ChoiceTagNode;
                            // Unhooking keeps a removed node from triggering deletes or cursor
                            // moves in this view model.
                            node.TagDelete -= new EventHandler(OnTagDelete);
                            node.TagSelect -= new EventHandler(OnTagSelect);
                            m_DisplayList.Remove(node);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A Reset carries no OldItems, so handlers are removed from every node still
                    // in DisplayList, which mirrors the master list.
                    foreach (var node in m_DisplayList)
                    {
                        node.TagDelete -= new EventHandler(OnTagDelete);
                        node.TagSelect -= new EventHandler(OnTagSelect);
                    }
                    m_DisplayList.Clear(false); // don't clear items from the master. those will be cleared after this.
                    break;
            }
        }

        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled) return;
            switch (e.Key)
            {
                case Key.Delete:
                    // Delete is marked handled only when something was removed, so it can still
                    // reach other handlers when nothing is selected or flagged.
                    if (DeleteSelected()) e.Handled = true;
                    break;
                case Key.Left:
                case Key.Right:
                    // Arrows wrap around: with 3 display tags, Left from index 0 gives 2 and Right
                    // from index 2 gives 0.
                    if (m_ChoiceTags.Count <= 0) return;
                    int next = m_cursor;
                    if (e.Key == Key.Left)
                    {
                        next--;
                        if (next < 0)
                            next = m_DisplayList.Count - 1;
                    }
                    else
                    {
                        next++;
                        if (next > m_DisplayList.Count - 1)
                            next = 0;
                    }

                    SetCursor(next);
                    break;
                case Key.Enter:
                    // Enter is swallowed without any action.
                    e.Handled = true;
                    break;
                case Key.A:
                    // Ctrl+A selects every tag in the master list, including any not in
                    // DisplayList.
                    if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != ModifierKeys.None)
                        SelectAll();
                    break;
                case Key.D:
                    // Ctrl+D clears both selection and highlight on all tags.
                    if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != ModifierKeys.None)
                    {
                        DeselectAll();
                    }
                    break;
            }
        }
        #endregion

        #region Deletion and selection events
        void OnTagSelect(object sender, EventArgs e)
        {
            if (sender is ChoiceTagNode)
            {
                ChoiceTagNode node = sender as ChoiceTagNode;
                // If the node is not in DisplayList, IndexOf gives -1, which SetCursor wraps to
                // the last tag.
                int index = m_DisplayList.IndexOf(node);
                // SetCursor deselects the others unless Control is held, and selects a range when
                // Shift is held.
                SetCursor(index);

                if (FocusOnSearch != null)
                {
                    FocusOnSearch(this, new EventArgs());
                }
            }
        }

        void OnTagDelete(object sender, EventArgs e)
        {
            if (sender is ChoiceTagNode)
            {
                // DeleteSelected removes every tag with IsTagSelected or IsTagDeleted set, not
                // only the sender.
                DeleteSelected();
            }
            // FocusOnSearch is raised even when the sender is not a ChoiceTagNode.
            if (FocusOnSearch != null)
            {
                FocusOnSearch(this, new EventArgs());
            }
        }

        public ICommand TagAreaClickedCommand
        {
            get
            {
                // A new SimpleCommand is built on each read, forwarding its parameter to
                // OnTagAreaClicked.
                return new SimpleCommand((object e) => { OnTagAreaClicked(e); });
            }
        }

        public void OnTagAreaClicked(object re)
        {
            // ignore tag control events when multiselecting
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0) return;

            // Only a left-button press clears the selection; with Control or Shift held the check
            // above has already returned.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                DeselectAll();
            }
        }

        #endregion

        public void Add(ChoiceNode node)
        {
            if (node is ChoiceTagNode)
                m_ChoiceTags.Add(node as ChoiceTagNode, true);
            else
            {
                // A plain ChoiceNode is wrapped in a new ChoiceTagNode, so the master list only
                // ever holds tag nodes.
                m_ChoiceTags.Add(new ChoiceTagNode(node), true);
            }
        }

        public void Add(string name, bool isEnabledForTagging, object content, ChoiceNode parent = null)
        {
            Add(new ChoiceNode(name, isEnabledForTagging, content, parent));
        }

        public void Add(IEnumerable<ChoiceNode> nodes)
        {
            // The whole input sequence is enumerated into a buffer before any node is added.
            List<ChoiceNode> temps = new List<ChoiceNode>();
            foreach (ChoiceNode node in nodes)
            {
                temps.Add(node);
            }

            foreach (ChoiceNode node in temps)
            {
                this.Add(node);
            }
        }

        public bool Contains(string name)
        {
            // Name matching uses string ==, which is case-sensitive.
            return m_ChoiceTags.Where(a => a.Name == name).Count() > 0;
        }

        public bool Contains(ChoiceNode node)
        {
            // Matching by ID means a different object with the same ID still counts as contained.
            return m_ChoiceTags.Where(a => a.ID == node.ID).Count() > 0;
        }

        public ChoiceTagNode this[ChoiceNode node]
        {
            // Lookup goes through the master list's ID indexer, not through DisplayList.
            get { return m_ChoiceTags[node.ID]; }
        }

        public ChoiceTagNode this[Guid id]
        {
            get { return m_ChoiceTags[id]; }
        }

        public void Clear(bool isDisposing = false)
        {
            var nullTags = m_ChoiceTags.Where(a => a == null);
            // isDisposing is passed on to the master list's own Clear.
            m_ChoiceTags.Clear(isDisposing);
            if (!isDisposing) m_ChoiceTags.Add(nullTags);
        }

        public void SelectAll()
        {
            // Iterates the master list's Values, so tags outside DisplayList are selected as well.
            foreach (var node in m_ChoiceTags.Values)
            {
                node.IsTagSelected = true;
            }
        }

        public void DeselectAll()
        {
            foreach (var node in m_ChoiceTags.Values)
            {
                node.IsTagSelected = false;
                // Highlight is cleared too, so a deselected tag keeps no leftover visual state.
                node.IsTagHighlighted = false;
            }
        }

        public bool DeleteSelected()
        {
            bool deleted = false;
            // Tags are gathered first and deleted afterwards, so Tags is not changed while it is
            // being enumerated.
            List<ChoiceTagNode> selectedTags = new List<ChoiceTagNode>();
            foreach (var tag in Tags)
            {
                if (tag == null) continue;
                if (tag.IsTagSelected || tag.IsTagDeleted)
                {
                    selectedTags.Add(tag);
                }
            }

            // The result is true when at least one tag matched, which OnKeyDown uses to decide
            // whether Delete was handled.
            deleted = selectedTags.Count > 0;
            foreach (var tag in selectedTags)
            {
                DeleteTag(tag);
            }

            return deleted;
        }

        /// <summary>
        /// Flags are reset before removal so a re-added node carries no old state. The Remove case
        /// of ChoiceTags_CollectionChanged takes it off DisplayList.
        /// </summary>
        public void DeleteTag(ChoiceTagNode node)
        {
            node.IsTagSelected = false;
            node.IsTagDeleted = false;
            node.IsTagHighlighted = false;
            m_ChoiceTags.Remove(node);
        }

        public void SetCursor(int cursor)
        {
            // Without Control, every tag is deselected first, so a plain move leaves exactly one
            // selected tag.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                DeselectAll();

            // This guard also keeps the modulo operations below from dividing by zero.
            if (m_DisplayList.Count == 0)
                return;

            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                // Double modulo wraps any value into range: with 4 tags, -1 gives ((-1 % 4) + 4) %
                // 4 = 3, and 5 gives 1.
                int wrapped = ((cursor % m_DisplayList.Count) + m_DisplayList.Count) % m_DisplayList.Count;
                // m_cursor may point past the end after removals, so it is clamped to the last
                // index.
                int previous = Math.Min(m_cursor, m_DisplayList.Count - 1);
                int start = wrapped,
                    end = previous;

                if (previous < wrapped)
                {
                    start = previous;
                    end = wrapped;
                }

                // Selects the inclusive span between old and new positions, lowest first: old 1
                // and new 3 selects 1, 2 and 3.
                for (int index = start; index <= end; index++)
                {
                    m_DisplayList[index].IsTagSelected = true;
                }
            }

            if (cursor < 0)
            {
                // One Count is added, so cursors from -Count up to -1 land in range: with 4 tags,
                // -1 becomes 3.
                cursor += m_DisplayList.Count;
            }

            // The modulo wraps overflow past the end: with 4 tags, a cursor of 4 becomes 0.
            m_cursor = cursor % m_DisplayList.Count;
            m_DisplayList[m_cursor].IsTagSelected = true;
        }

        #region Events for hotkey bindings

        public void TagMoveRight(object sender, EventArgs e)
        {
            // Past the last tag SetCursor wraps to index 0.
            SetCursor(m_cursor + 1);
        }

        public void TagMoveLeft(object sender, EventArgs e)
        {
            // From index 0 this passes -1, which SetCursor wraps to the last tag.
            SetCursor(m_cursor - 1);
        }

        public void TagDeleteFirst(object sender, EventArgs e)
        {
            // With any selection shown, the selection is deleted; otherwise the first display tag
            // is.
            if (SelectedCount > 0)
            {
                DeleteSelected();
            }
            else
            {
                if (m_DisplayList.Count > 0)
                    DeleteTag(m_DisplayList[0]);
            }
        }

        public void TagDeleteLast(object sender, EventArgs e)
        {
            // Same rule as TagDeleteFirst, but the fallback removes the last display tag.
            if (SelectedCount > 0)
            {
                DeleteSelected();
            }
            else
            {
                if (m_DisplayList.Count > 0)
                    DeleteTag(m_DisplayList[m_DisplayList.Count - 1]);
            }
        }

        public void TagClearSelections(object sender, EventArgs e) { }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string property)
        {
            // No event is raised when nothing is subscribed.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}

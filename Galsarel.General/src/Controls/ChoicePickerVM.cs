/*
 * Connects a tree of choices, a tag strip and a search box into one picker. A pick in the tree
 * resolves to the original choice by ID, goes into the selection, and the tags are rebuilt from
 * the whole selection. Deleting a tag flows back the other way and takes that choice out of the
 * selection. Search text set here, or cleared from the tree, filters the tree and mirrors into the
 * search box. The constructor hooks the child view models' events and Dispose unhooks them.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Media;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// View model of the choice picker: the choices in a searchable tree, the selection as tags.
    /// A pick in the tree adds a tag (replacing the selection unless MultiSelect); deleting a tag
    /// drops it from the selection. Every change of the selection is reported as "Selection".
    /// </summary>
    public class ChoicePickerVM : INotifyPropertyChanged, IDisposable
    {
        private ChoiceTreeNodesVM   m_Tree      = new ChoiceTreeNodesVM();
        private ChoiceTagNodesVM    m_Tags      = new ChoiceTagNodesVM();
        private ChoiceSearchNodeVM  m_SearchTag = new ChoiceSearchNodeVM();
        /// <summary>
        /// The original choice nodes. Picks are looked up here by ID, so the selection holds these
        /// objects rather than the tree's copies.
        /// </summary>
        private ChoiceNodeList      m_Choices   = new ChoiceNodeList();
        private ChoiceNodeList      m_Selection = new ChoiceNodeList();
        private SolidColorBrush     m_SelectColor;
        private string              m_SearchText = "";
        private string              m_Name;
        /// <summary>
        /// True while the tags are rebuilt from the selection, so any Remove events raised by
        /// clearing them are not taken as the user deleting tags.
        /// </summary>
        private bool                m_syncing;

        public event EventHandler FocusSearch;
        public event EventHandler<ChoiceTreeNode> NodeScrollToSelection;
        public event PropertyChangedEventHandler PropertyChanged;

        public ChoicePickerVM()
        {
            m_Tree.SelectionChanged += Tree_SelectionChanged;
            m_Tree.ScrollToNode += Tree_ScrollToNode;
            m_Tree.ClearFilter += Tree_ClearFilter;
            m_Tags.FocusOnSearch += Tags_FocusOnSearch;
            m_Tags.Tags.CollectionChanged += Tags_CollectionChanged;
        }

        /// <summary>
        /// Unhooks exactly the handlers attached in the constructor, then disposes the tag view
        /// model.
        /// </summary>
        public void Dispose()
        {
            m_Tree.SelectionChanged -= Tree_SelectionChanged;
            m_Tree.ScrollToNode -= Tree_ScrollToNode;
            m_Tree.ClearFilter -= Tree_ClearFilter;
            m_Tags.FocusOnSearch -= Tags_FocusOnSearch;
            m_Tags.Tags.CollectionChanged -= Tags_CollectionChanged;
            m_Tags.Dispose();
        }

        public ChoiceTreeNodesVM Tree { get { return m_Tree; } }

        public ChoiceTagNodesVM Tags { get { return m_Tags; } }

        public ChoiceSearchNodeVM SearchTag { get { return m_SearchTag; } }

        public bool MultiSelect { get; set; }

        /// <summary>
        /// Lets a choice already in the selection be picked again.
        /// </summary>
        public bool RepeatSelect { get; set; }

        public string Name
        {
            get { return m_Name; }
            set
            {
                // The name is pushed down to the tree and the tags so all three share it.
                m_Name = value;
                m_Tree.Name = value;
                m_Tags.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public SolidColorBrush SelectColor
        {
            get { return m_SelectColor; }
            set
            {
                m_SelectColor = value;
                OnPropertyChanged("SelectColor");
            }
        }

        /// <summary>
        /// The choices offered in the tree.
        /// </summary>
        public ChoiceNodeList Choices
        {
            get { return m_Choices; }
            set
            {
                // Null is replaced by an empty list, so Choices is never null. The tree is cleared
                // before refilling, so old choices do not linger; the selection is left untouched.
                m_Choices = value ?? new ChoiceNodeList();
                m_Tree.Clear();
                m_Tree.Add(m_Choices);
                m_Tree.RebuildAndSort();
                OnPropertyChanged("Choices");
            }
        }

        /// <summary>
        /// The chosen values. Setting adds the given nodes to the selection and shows them as tags.
        /// </summary>
        public ChoiceNodeList Selection
        {
            get { return m_Selection; }
            set
            {
                // Merges rather than replaces. With a selection of {A} and a value of {A, B}, the
                // result is {A, B}, because A's ID is already present. Null or the current list
                // only redraws the tags.
                if (value != null && value != m_Selection)
                {
                    foreach (ChoiceNode node in value)
                    {
                        m_Selection.Add(node, true);
                    }
                }
                ShowSelectionAsTags();
            }
        }

        /// <summary>
        /// The search text filters the tree.
        /// </summary>
        public string SearchText
        {
            get { return m_SearchText; }
            set
            {
                // Null becomes empty, so the filter and the search box always get a string.
                m_SearchText = value ?? "";
                m_SearchTag.SearchText = m_SearchText;
                m_Tree.Filter(m_SearchText);
                OnPropertyChanged("SearchText");
            }
        }

        private void ShowSelectionAsTags()
        {
            m_syncing = true;
            m_Tags.Clear();
            m_Tags.Add(m_Selection);
            m_syncing = false;
        }

        private void Tree_SelectionChanged(object sender, ChoiceTreeNode e)
        {
            // The tree holds copies; the selection keeps the choice itself.
            ChoiceNode choice = m_Choices[e.ID] ?? e;
            // A node that is not among Choices is selected as the tree node itself.
            choice.IsChangedByUser = e.IsChangedByUser;

            if (!MultiSelect)
            {
                // Without MultiSelect each pick replaces the selection, leaving one choice.
                m_Selection.Clear(false);
            }
            if (RepeatSelect)
            {
                // No ID check here, so picking A twice gives a selection of {A, A} and two tags.
                m_Selection.Add(choice);
            }
            else
            {
                m_Selection.Add(choice, true);
            }

            ShowSelectionAsTags();
            OnPropertyChanged("Selection");
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Reset actions are ignored; only user deletions outside a rebuild change the
            // selection.
            if (m_syncing || e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            foreach (ChoiceNode node in e.OldItems)
            {
                // Removes the first entry with that ID; an ID no longer present is a no-op.
                m_Selection.Remove(node.ID);
            }
            OnPropertyChanged("Selection");
        }

        private void Tree_ScrollToNode(object sender, ChoiceTreeNode e)
        {
            if (NodeScrollToSelection != null)
            {
                NodeScrollToSelection(this, e);
            }
        }

        private void Tree_ClearFilter(object sender, EventArgs e)
        {
            // Goes through the setter, so the tree filter and the search box are reset too.
            SearchText = "";
        }

        private void Tags_FocusOnSearch(object sender, EventArgs e)
        {
            if (FocusSearch != null)
            {
                FocusSearch(this, e);
            }
        }

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }

    /// <summary>
    /// The search box that sits among the tags.
    /// </summary>
    public class ChoiceSearchNodeVM : INotifyPropertyChanged
    {
        private bool m_IsFocused;
        private string m_SearchText;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsFocused
        {
            get { return m_IsFocused; }
            set
            {
                m_IsFocused = value;
                OnPropertyChanged("IsFocused");
            }
        }

        public string SearchText
        {
            get { return m_SearchText; }
            set
            {
                // The picker assigns this on every search change; an equal value raises nothing.
                if (m_SearchText != value)
                {
                    m_SearchText = value;
                    OnPropertyChanged("SearchText");
                }
            }
        }

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

/*
 * View model for a searchable choice tree shown in a popup. It owns a ChoiceTreeNodeList, adds and
 * removes nodes, filters them by text, keeps selection and highlight on the nodes themselves, and
 * turns tree-view routed events and key presses into its own events. Keyboard navigation runs over
 * m_Stops, a flat depth-first list of display-tree roots and their children built by BuildStops,
 * with m_cursor as the index of the highlighted stop. Filter updates the tree, the match count and
 * CurrentFilter, then calls SetCursor, which reads those to choose a stop. Choosing a node here
 * only raises SelectionChanged; acting on the choice is left to listeners.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Galsarel.General.Commands;

namespace Galsarel.General.Controls
{
    public class ChoiceTreeNodesVM : INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Index into m_Stops of the highlighted stop. SetCursor clears the old highlight through
        /// it, so it must stay within m_Stops; BuildStops clamps it after each rebuild.
        /// </summary>
        private int                    m_cursor;
        /// <summary>
        /// The number of m_Tree nodes with IsFiltered after the last Filter call, and zero before
        /// any filter. SetCursor and OnKeyDown use it to choose between jumping among filtered
        /// stops and plain stepping.
        /// </summary>
        private int                    m_FilterCount = 0;
        /// <summary>
        /// Flat navigation order, valid only as of the last BuildStops call. Filter and the Add and
        /// Remove methods do not rebuild it.
        /// </summary>
        private List<ChoiceTreeNode>   m_Stops       = new List<ChoiceTreeNode>();
        private string                 m_ValidEntryToolTip;
        /// <summary>
        /// True until PopupVisible is first set to true. It gates the one-time reset in that
        /// setter.
        /// </summary>
        private bool                   m_firstPopup = true;
        private bool                   m_popupVisible = false;
        private string                 m_Name;

        private ChoiceTreeNodeList     m_Tree = new ChoiceTreeNodeList();

        #endregion

        #region Local Events

        public event EventHandler<ChoiceTreeNode> Expanded;
        public event EventHandler<ChoiceTreeNode> Collapsed;
        public event EventHandler<ChoiceTreeNode> SelectionChanged;
        public event EventHandler<ChoiceTreeNode> TreeNodeSelected;
        public event EventHandler<ChoiceTreeNode> ScrollToNode;
        public event EventHandler                 ClosePopup;
        public event EventHandler                 ClearFilter;

        #endregion

        /// <summary>
        /// Raises no change notification. Setting it to false only stores the value.
        /// </summary>
        public bool PopupVisible
        {
            get
            {
                return m_popupVisible;
            }

            set
            {
                m_popupVisible = value;

                // Only the first show resets state; later shows keep the previous highlight and
                // cursor. BuildStops must run before SetCursor, because SetCursor indexes m_Stops
                // and does nothing while it is empty.
                if (m_firstPopup && value) // First show of the popup, clear all highlighting/selection/cursors
                {
                    ClearHighlight();
                    ClearSelection();
                    BuildStops();
                    SetCursor();

                    m_firstPopup = false;
                }
            }
        }

        /// <summary>
        /// Returns the list of all items in the entire flat tree.
        /// </summary>
        public IList Values
        {
            // ToList creates a new list on every read. Changes to the tree after a read are not
            // reflected in lists already handed out.
            get
            {
                //Both lists are the same, exception being that the flat one only contains the nodes 1 level deep.  thus we must
                //use the full list. Cast to a IList since the control can't handle binding to an IEnumerable.

                return m_Tree.ToList();
            }
        }

        /// <summary>
        /// The current search filter, used to determin if search text has been modified.
        /// </summary>
        public string CurrentFilter { get; private set; }


        /// <summary>
        /// Get the currently selected items
        /// </summary>
        public ChoiceTreeNodeList Selected
        {
            // A fresh list is built on every read, in m_Tree's enumeration order, from nodes whose
            // IsTreeSelected is true.
            get
            {
                ChoiceTreeNodeList list = new ChoiceTreeNodeList();

                foreach (ChoiceTreeNode node in m_Tree)
                {
                    if (node.IsTreeSelected) //need to use IsTreeSelected cause we may be using nodes 2 levels deep, we need to update those.
                    {
                        list.Add(node, true);
                    }
                }

                return list;
            }

            // Every selection is cleared first, so the result is exactly the given nodes that
            // exist in m_Tree. Matching is by ID, and the tree's own node instance is marked;
            // nodes not found are skipped silently.
            set
            {
                ClearSelection();

                foreach (ChoiceTreeNode node in value)
                {
                    if (m_Tree.Contains(node.ID))
                    {
                        m_Tree[node.ID].IsTreeSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// The flat order of the display tree
        /// </summary>
        public ObservableCollection<ChoiceTreeNode> DisplayTree
        {
            get
            {
                return m_Tree.DisplayTree;
            }
        }

        /// <summary>
        /// Specifies the tool-tip used when the search text is valid.
        /// </summary>
        public string ValidEntryToolTip
        {
            get
            {
                return m_ValidEntryToolTip;
            }
            set
            {
                if (m_ValidEntryToolTip != value)
                {
                    m_ValidEntryToolTip = value;
                    OnPropertyChanged("ValidEntryToolTip");
                }
            }
        }

        /// <summary>
        /// Filter updates the backing field directly, so counts it computes raise no "FilterCount"
        /// notification. Only assignments through this setter do.
        /// </summary>
        public int FilterCount
        {
            get
            {
                return m_FilterCount;
            }
            set
            {
                if (m_FilterCount != value)
                {
                    m_FilterCount = value;
                    OnPropertyChanged("FilterCount");
                }
            }
        }

        /// <summary>
        /// Specifies the label for the tree, This is the label next
        /// to the expander button.
        /// </summary>
        public string Name 
        {
            get
            {
                return m_Name;
            }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        #region Commands

        /// <summary>
        /// Each read returns a new SimpleCommand that forwards its parameter to OnTreeNodeExpanded.
        /// </summary>
        public ICommand TreeNodeExpandedCommand
        {
            get
            {
                return new SimpleCommand(
                x =>
                {
                    this.OnTreeNodeExpanded(x);
                });
            }
        }


        /// <summary>
        /// The parameter must be a RoutedPropertyChangedEventArgs&lt;object&gt; whose NewValue is a
        /// ChoiceTreeNode; anything else, null included, is ignored. Only Expanded is raised; no
        /// node flag is changed here.
        /// </summary>
        private void OnTreeNodeExpanded(object args)
        {
            var ev = args as RoutedPropertyChangedEventArgs<Object>;
            if (ev != null && ev.NewValue is ChoiceTreeNode)
            {
                var item = ev.NewValue as ChoiceTreeNode;

                if (Expanded != null)
                {
                    Expanded(this, item);
                }
            }
        }

        public ICommand TreeNodeCollapsedCommand
        {
            get
            {
                return new SimpleCommand(
                x =>
                {
                    this.OnTreeNodeCollapsed(x);
                });
            }
        }


        /// <summary>
        /// Same pattern as OnTreeNodeExpanded: the node is taken from NewValue and only the
        /// Collapsed event is raised.
        /// </summary>
        private void OnTreeNodeCollapsed(object args)
        {
            var ev = args as RoutedPropertyChangedEventArgs<Object>;
            if (ev != null && ev.NewValue is ChoiceTreeNode)
            {
                var item = ev.NewValue as ChoiceTreeNode;

                if (Collapsed != null)
                {
                    Collapsed(this, item);
                }
            }
        }


        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new SimpleCommand(
                x =>
                {
                    this.OnTreeNodeSelected(x);
                });
            }
        }

        /// <summary>
        /// SelectionChanged is raised only while the left mouse button is down, so selection
        /// changes from the keyboard or from code do not reach listeners through this path. The
        /// node is marked IsChangedByUser only when a listener exists.
        /// </summary>
        private void OnTreeNodeSelected(object args)
        {
            var ev = args as RoutedPropertyChangedEventArgs<Object>;
            if (ev != null && ev.NewValue is ChoiceTreeNode)
            {
                var item = ev.NewValue as ChoiceTreeNode;

                if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                	if(null != SelectionChanged)
                    {
                        item.IsChangedByUser = true;
                        SelectionChanged(this, item);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Add new node to the tree using the givin node name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isEnabledForTagging"></param>
        /// <param name="content"></param>
        /// <param name="parent"></param>
        public void Add(string name, bool isEnabledForTagging, object content, ChoiceNode parent = null)
        {
            // The node built here goes through Add(ChoiceNode, bool) with respectDefault false.
            // There it is wrapped in a second ChoiceTreeNode with the same ID, name, tagging flag,
            // content and parent.
            Add(new ChoiceTreeNode(name, isEnabledForTagging, content, parent));
        }

        /// <summary>
        /// Add new node to the tree.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="respectDefault"></param>
        public void Add(ChoiceNode node, bool respectDefault = false)
        {
            // A new ChoiceTreeNode is always created, so state that exists only on a passed
            // ChoiceTreeNode, such as highlight, selection or styling, starts at its defaults in
            // the tree.
            this.m_Tree.Add(new ChoiceTreeNode(node, respectDefault));
        }

        /// <summary>
        /// Add a list of new node to the tree.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="respectDefault"></param>
        public void Add(IEnumerable<ChoiceNode> nodes, bool respectDefault = false)
        {
            // The projection creates a new ChoiceTreeNode for each source node as m_Tree.Add
            // enumerates it.
            m_Tree.Add(nodes.Select(node => new ChoiceTreeNode(node, respectDefault) ));

            //If there's only one item, highlight and make current, cool/user-friendly huh?  :)
            if (m_Tree.Count == 1)
            {
                // Triggers when the tree holds exactly one node after the add, even if that node
                // was added earlier. SetCursor has an effect only once BuildStops has filled
                // m_Stops.
                m_Tree[0].IsTreeHighlighted = true;
                SetCursor();
            }
        }

        /// <summary>
        /// Remove child node.
        /// </summary>
        /// <param name="node"></param>
        public void Remove(ChoiceNode node)
        {
            // Removal is by ID, so any node object carrying the same ID removes the tree's node.
            // m_Stops may still hold the removed node until the next BuildStops.
            m_Tree.Remove(node.ID);
        }

        /// <summary>
        /// Remove child nodes.
        /// </summary>
        /// <param name="nodes"></param>
        public void Remove(IEnumerable<ChoiceNode> nodes)
        {
            foreach (var node in nodes)
            {
                m_Tree.Remove(node.ID);
            }
        }

        /// <summary>
        /// Re-Build tree, and order the contents.
        /// </summary>
        public void RebuildAndSort()
        {
            // The tree structure is built before sorting, so the sort applies to the rebuilt
            // structure.
            this.m_Tree.BuildTree();
            this.m_Tree.Sort();

            //If there's only one item, highlight and make current, cool/user-friendly huh?  :)
            if (m_Tree.Count == 1)
            {
                // Same single-node rule as in Add. When called from Filter, this runs before
                // Filter has set CurrentFilter and counted matches, so SetCursor here sees the
                // previous filter text and a zero count.
                m_Tree[0].IsTreeHighlighted = true;
                SetCursor();
            }
        }

        /// <summary>
        /// Check if a node exsits.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // Matches by exact string equality (ordinal, case-sensitive) against every node in
            // m_Tree.Values.
            return this.m_Tree.Values.Where(a => a.Name == name).Count() > 0;
        }

        /// <summary>
        /// Check if a node exsits.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool Contains(ChoiceNode node)
        {
            // Matches by ID only; the node's name and content play no part.
            return this.m_Tree.Contains(node.ID);
        }
        
        /// <summary>
        /// Clear all child nodes, and all locations tag data.
        /// </summary>
        /// <param name="isDisposing"></param>
        public void Clear(bool isDisposing = false)
        {
            // Only the tree is cleared. m_Stops and m_cursor keep their values until the next
            // BuildStops.
            this.m_Tree.Clear(isDisposing);
        }

        /// <summary>
        /// Clear node selection.
        /// </summary>
        public void ClearSelection()
        {
            // Each deselection goes through the node's setter, so the node's override also
            // recomputes Foreground to Black or Gray.
            foreach (ChoiceTreeNode node in m_Tree)
            {
                node.IsTreeSelected = false;
            }
        }

        /// <summary>
        /// Clear node highlighting.
        /// </summary>
        public void ClearHighlight()
        {
            foreach (ChoiceTreeNode node in m_Tree)
            {
                node.IsTreeHighlighted = false;
            }
        }

        /// <summary>
        /// Clear node disabled tagging.
        /// </summary>
        public void ClearDisabled()
        {
            foreach (ChoiceTreeNode node in m_Tree)
            {
                // Making every node selectable again recomputes each Foreground: Blue for selected
                // nodes, Black for the rest.
                node.IsSelectable = true;
            }
        }

        /// <summary>
        /// Move context from one node to the next in the list.
        /// </summary>
        /// <param name="cursor"></param>
        public void SetCursor(int cursor = -1)
        {
            // An explicit cursor highlights that stop; -1 asks the method to choose one. With no
            // matches it chooses stop 0, otherwise the first filtered stop. Example: stops A, B, C
            // with only C filtered gives cursor 2. With filter text that matched nothing, cursor 0
            // is stored but the selection is cleared and no stop is highlighted. A passed index
            // must lie within m_Stops.
            bool highLight = true;

            // With no stops the whole call does nothing, including the ScrollToNode event.
            if (m_Stops.Count > 0)
            {
                // Clear current highlight.
                this.m_Stops[m_cursor].IsTreeHighlighted = false;

                // Detect if no cursor was passed.
                if (cursor == -1)
                {
                    // Detect if no filter.
                    if (m_FilterCount == 0) // No Region Selected... RESET
                    {
                        cursor = 0;

                        // Detect if search text yielded no match.
                        if (!string.IsNullOrEmpty(CurrentFilter)) // Search text without matches, clear selection and skip highlighting.
                        {
                            ClearSelection();
                            highLight = false;
                        }
                    }
                    else
                    {
                        // m_FilterCount counts tree nodes, but this scan looks only at stops, in
                        // display order from the top.
                        for (int x = 0; x < m_Stops.Count; x++)
                        {
                            if (m_Stops[x].IsFiltered)
                            {
                                cursor = x;
                                break;
                            }
                        }
                    }
                }

                // Assign curosr.
                m_cursor = cursor;

                if (highLight)
                {

                    // Assign highlight.
                    this.m_Stops[m_cursor].IsTreeHighlighted = true;
                }

                // Raised whether or not the stop was highlighted, so listeners can scroll even
                // when the filter text matched nothing.
                if (ScrollToNode != null)
                {
                    ScrollToNode(this, m_Stops[m_cursor]);
                }
            }
        }

        /// <summary>
        /// Filter tree nodes by text value.
        /// </summary>
        /// <param name="text"></param>
        public void Filter(string text)
        {
            // The order matters. The highlight is cleared and the count zeroed, then the tree is
            // filtered and rebuilt. CurrentFilter and the match count are set next, and SetCursor
            // runs last because it reads both.
            ClearHighlight();

            m_FilterCount = 0;
            m_Tree.Filter(text);
            this.RebuildAndSort();

            CurrentFilter = text;
            foreach (ChoiceTreeNode node in m_Tree)
            {
                // Expand mirrors the match state: matching nodes are flagged for expansion and all
                // others are unflagged.
                node.Expand = node.IsFiltered;

                if (node.IsFiltered) // CYA
                {
                    m_FilterCount++;
                }
            }

            // Stops are not rebuilt here, so SetCursor works on the stops from the last
            // BuildStops. OnKeyDown rebuilds them before moving.
            SetCursor();
        }
		
		 /// <summary>
		 /// An unknown ID is ignored, but the selection is cleared in either case.
		 /// </summary>
		 public void EnableNode(Guid id)
        {
            if (m_Tree.Contains(id))
            {
                m_Tree[id].IsSelectable = true;
            }

            ClearSelection();
        }

        /// <summary>
        /// Mirrors EnableNode: the node turns gray through its override, and all selection is
        /// cleared.
        /// </summary>
        public void DisableNode(Guid id)
        {
            if (m_Tree.Contains(id))
            {
                m_Tree[id].IsSelectable = false;
            }

            ClearSelection();
        }

        /// <summary>
        /// Builds a "|"-joined path from the root down by following Parent IDs through m_Tree.
        /// Example: C under B under A gives "A|B|C". The walk stops at a parent missing from the
        /// tree or at a node whose ID is Guid.Empty.
        /// </summary>
        private string TreeNodePath(ChoiceTreeNode node)
        {
            List<string> sPath = new List<string>();

            ChoiceNode currentNode = node;
            do
            {
                sPath.Insert(0, currentNode.Name);

                if (currentNode.Parent != null && m_Tree.Contains(currentNode.Parent.ID))
                {
                    currentNode = m_Tree[currentNode.Parent.ID];
                }
                else
                {
                    break;
                }

            } while (currentNode != null && currentNode.ID != Guid.Empty);

            return string.Join("|", sPath.ToArray());
        }

        /// <summary>
        /// Set node as child of its parent.
        /// </summary>
        /// <param name="node"></param>
        public void AttachChild(ChoiceTreeNode node)
        {
            // set default value of m_IsChild to false.
            node.IsChild = false;

            // IsChild is reset first, so it ends true only when this call links the node. The
            // parent and node must both be known (the parent found in m_Tree, the node's ID not
            // empty), and the Contains check keeps a node from being added to the same parent
            // twice.
            if (node.Parent != null && m_Tree.Contains(node.Parent.ID) && node.ID != Guid.Empty)
            {
                ChoiceTreeNode parent = m_Tree[node.Parent.ID];
                if (parent != null && !parent.Children.Contains(node))
                {
                    parent.Children.Add(node, true);
                    node.IsChild = true;
                }
            }            
        }

        /// <summary>
        /// Create list of all loction that the user can navigate to.
        /// </summary>
        public void BuildStops()
        {
            // Builds the stops depth-first, in pre-order, from the display-tree roots. Example:
            // roots R1 with children a and b, and R2, give stops R1, a, b, R2.
            this.m_Stops.Clear();

            foreach (ChoiceTreeNode item in m_Tree.DisplayTree)
            {
                this.m_Stops.Add(item);

                this.AddStopLayer(item.Children);
            }

            // Keeps the cursor valid after the tree shrinks: it moves to the last stop, or to 0
            // when there are none.
            if (m_cursor >= m_Stops.Count)
            {
                m_cursor = Math.Max(0, m_Stops.Count - 1);
            }
        }

        /// <summary>
        /// Each child must be a ChoiceTreeNode, because the cast throws for any other ChoiceNode
        /// type. Recursion follows Children to any depth.
        /// </summary>
        private void AddStopLayer(ChoiceNodeList list)
        {
            foreach (ChoiceNode item in list)
            {
                this.m_Stops.Add((ChoiceTreeNode)item);

                this.AddStopLayer(item.Children);
            }
        }

        /// <summary>
        /// Handles Down, Up, Return and Escape and ignores other keys. Any exception is logged and
        /// swallowed rather than passed to the caller.
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Down:
                        {
                            // The stops are rebuilt before every move, so m_cursor indexes the
                            // current tree layout.
                            this.BuildStops();

                            // When the filter text matched nothing, ClearFilter is raised before
                            // the move is chosen below.
                            if (m_FilterCount == 0 && !string.IsNullOrEmpty(CurrentFilter) && ClearFilter != null)
                            {
                                ClearFilter(this, new EventArgs());
                            }
                            
                            if (m_FilterCount > 0)
                            {
                                int position = m_cursor;

                                // Steps forward with wraparound until a filtered stop is found.
                                // Example: 5 stops, cursor 3, only stop 1 filtered: positions 4,
                                // 0, 1, so the cursor becomes 1. At least one stop must be
                                // filtered for the loop to end.
                                do
                                {
                                    position++;
                                    if (position > m_Stops.Count - 1)
                                    {
                                        position = 0;
                                    }
                                }
                                while (!m_Stops[position].IsFiltered);

                                SetCursor(position);                             
                            }
                            else
                            {
                                // Without matches, Down steps one stop. From the last stop it
                                // calls SetCursor with no index, which goes back to stop 0.
                                if (m_cursor < m_Stops.Count - 1)
                                {
                                    SetCursor(m_cursor + 1);
                                }
                                else
                                {
                                    SetCursor();
                                }
                            }

                            e.Handled = true;
                        }
                        break;

                    case Key.Up:
                        {
                            this.BuildStops();

                            if (m_FilterCount > 0)
                            {
                                int position = m_cursor;
                                // The mirror of the Down loop: it steps backward and wraps from 0
                                // to the last stop. It too needs at least one filtered stop to
                                // end.
                                do
                                {
                                    position--;
                                    if (position < 0)
                                    {
                                        position = m_Stops.Count - 1;
                                    }
                                }
                                while (!m_Stops[position].IsFiltered);

                                SetCursor(position);
                            }
                            else
                            {
                                if (m_cursor > 0)
                                {
                                    SetCursor(m_cursor - 1);
                                }
                                else
                                {
                                    // From the first stop, Up wraps explicitly to the last stop.
                                    SetCursor(m_Stops.Count - 1);
                                }
                            }

                            e.Handled = true;
                        }
                        break;

                    case Key.Return:
                        {
                            this.BuildStops();

                            // Return acts only while the popup is visible and someone listens. The
                            // lookup needs a non-empty m_Stops; with none, the index throws and
                            // the catch below logs it.
                            if (this.PopupVisible && SelectionChanged != null)
                            {
                                ChoiceTreeNode currentNode = m_Stops[this.m_cursor];
								// The check is on IsEnabled; IsSelectable plays no part in this
								// path.
								if (currentNode.IsEnabled)
                                {								
                                    // The node is chosen when there is no filter text, when
                                    // anything matched, or when this node itself matched. Example:
                                    // text with zero matches on an unmatched node raises nothing.
                                    if (string.IsNullOrEmpty(CurrentFilter) || m_FilterCount > 0 || currentNode.IsFiltered)
                                    {
                                        SelectionChanged(this, currentNode);
                                    }
                                }
                            }

                            e.Handled = true;                            
                        }
                        break;

                    case Key.Escape:
                        {
                            if (ClosePopup != null)
                            {
                                // Escape only raises ClosePopup. PopupVisible is not changed here,
                                // and the key is not marked handled.
                                ClosePopup(this, new EventArgs());
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message, the stack trace and the handler name are written to LocalLogger.
                LocalLogger.Instance.Error(string.Format("{0} throw an exception.\nError: {1}\nStackTrace: {2}", "OnKeyDown", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Raises PropertyChanged for this view model's own properties. Node property changes are
        /// raised by the nodes themselves.
        /// </summary>
        private void OnPropertyChanged(string property)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

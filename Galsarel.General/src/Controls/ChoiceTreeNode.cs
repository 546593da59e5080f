/*
 * Extends ChoiceNode with the display state a tree view binds to: selection, highlight, expansion,
 * enablement, selectability, an icon, colours and font. Each property setter stores the new value
 * and calls OnPropertyChanged only when the value differs. The OnPropertyChanged override turns
 * some of those names into derived styles before passing the name on to the base class: IsFiltered
 * sets Background, IsSelectable or IsTreeSelected sets Foreground, and IsTreeHighlighted sets
 * FontWeight. ChoiceTreeNodeList is a ChoiceList of these nodes that can be explicitly converted
 * to a ChoiceNodeList.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// The derived styles are assigned through their own properties. Each derived change therefore
    /// passes through the same override again under its own name, for example "Foreground", which
    /// matches no case and so goes straight on to the base.
    /// </summary>
    public class ChoiceTreeNode : ChoiceNode
    {
        private bool                m_IsTreeSelected;
        private bool                m_IsTreeHighlighted;
        private FontFamily          m_FontFamily;
        private Brush               m_Background;
        /// <summary>
        /// Kept separate from m_IsExpanded. ChoiceTreeNodesVM.Filter sets Expand to each node's
        /// IsFiltered and does not touch IsExpanded.
        /// </summary>
        private bool                m_Expand;
        /// <summary>
        /// Nodes start expanded, enabled and selectable, so only the false cases need to be set.
        /// </summary>
        private bool                m_IsExpanded = true;
        private bool                m_IsEnabled  = true;
        /// <summary>
        /// The copy constructor's handleDefault option can make this false. When it changes, the
        /// override recomputes Foreground.
        /// </summary>
        private bool                m_IsSelectable = true;
        private BitmapImage         m_NodeImage;
        private System.Windows.FontWeight  m_FontWeight = System.Windows.FontWeights.Normal;
        /// <summary>
        /// Black is also the colour the override picks for a node that is selectable but not
        /// tree-selected, so a fresh node already shows the colour of that state.
        /// </summary>
        private System.Windows.Media.Brush m_Foreground = System.Windows.Media.Brushes.Black;

        public event System.EventHandler                Expanded;
        public event System.EventHandler                Collapsed;

        public ChoiceTreeNode() 
        { }

        public ChoiceTreeNode(string name, bool isEnabledForTagging, object content, ChoiceNode parent = null) :
            base(name, isEnabledForTagging, content, parent)
        { }

        public ChoiceTreeNode(string name, bool isEnabledForTagging) :
            base(name, isEnabledForTagging)
        { }

        /// <summary>
        /// Create a ChoiceTreeNode based off a givin ChoiceNode.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="handleDefault"></param>
        public ChoiceTreeNode(ChoiceNode node, bool handleDefault = false) : base(node.Name, node.IsEnabledForTagging, node.Content, node.Parent)
        {
            // The ID is copied after the base constructor has run, so the new node keeps the
            // source node's identity. ChoiceTreeNodesVM finds, replaces and removes tree nodes by
            // this ID.
            this.ID                 = node.ID;

            // With handleDefault, a node that is the default or is not enabled for tagging becomes
            // unselectable, and through the override its Foreground turns gray. Without
            // handleDefault, IsSelectable stays at its initial true whatever the source node says.
            if (handleDefault)
            {
                if (node.IsDefault || !node.IsEnabledForTagging)
                {
                    this.IsSelectable = false;
                }
            }
        }

        /// <summary>
        /// Specifies if the node is enabled, used for UI tagging.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
            set
            {
                // Every setter in this class has the same equality guard. Assigning an unchanged
                // value raises no notification, which also keeps the override from recomputing
                // derived styles.
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Specifies if the node is selectable
        /// </summary>
        public bool IsSelectable 
        {
            get 
            {
                return m_IsSelectable;
            }
            set
            {
                if (m_IsSelectable != value)
                {
                    m_IsSelectable = value;
                    OnPropertyChanged("IsSelectable");
                }
            }
        }

        /// <summary>
        /// Icon to use for the node
        /// </summary>
        public BitmapImage NodeImage
        {
            get
            {
                return m_NodeImage;
            }
            set
            {
                if (m_NodeImage != value)
                {
                    m_NodeImage = value;
                    OnPropertyChanged("NodeImage");
                }
            }
        }

        /// <summary>
        /// Specifies the font color for the node
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                return m_Foreground;
            }
            set
            {
                if (m_Foreground != value)
                {
                    m_Foreground = value;
                    OnPropertyChanged("Foreground");
                }
            }
        }

        /// <summary>
        /// Specifies the background color for the node used when
        /// node has been selected.
        /// </summary>
        public Brush Background
        {
            get
            {
                return m_Background;
            }
            set
            {
                if (m_Background != value)
                {
                    m_Background = value;
                    OnPropertyChanged("Background");
                }
            }
        }

        /// <summary>
        /// Specifies the font weight for the node
        /// </summary>
        public System.Windows.FontWeight FontWeight
        {
            get
            {
                return m_FontWeight;
            }
            set
            {
                if (m_FontWeight != value)
                {
                    m_FontWeight = value;
                    OnPropertyChanged("FontWeight");
                }
            }
        }

        /// <summary>
        /// Specifies the font family for the node
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return m_FontFamily;
            }
            set
            {
                if (m_FontFamily != value)
                {
                    m_FontFamily = value;
                    OnPropertyChanged("FontFamily");
                }
            }
        }

        /// <summary>
        /// Specifies if the node is expanded
        /// </summary>
        public bool Expand
        {
            get
            {
                return m_Expand;
            }
            set
            {
                if (m_Expand != value)
                {
                    m_Expand = value;
                    OnPropertyChanged("Expand");
                }
            }
        }

        /// <summary>
        /// Specifies if the node is selected
        /// </summary>
        public bool IsTreeSelected
        {
            get
            {
                return m_IsTreeSelected;
            }
            set
            {
                if(m_IsTreeSelected != value)
                {
                    m_IsTreeSelected = value;
                    OnPropertyChanged("IsTreeSelected");                  
                }
            }
        }

        /// <summary>
        /// Specifies if the node is highlighted
        /// </summary>
        public bool IsTreeHighlighted
        {
            get
            {
                return m_IsTreeHighlighted;
            }
            set
            {
                if (m_IsTreeHighlighted != value)
                {
                    m_IsTreeHighlighted = value;
                    OnPropertyChanged("IsTreeHighlighted");
                }
            }
        }

        /// <summary>
        /// Specifies if the node is expanded, Used for binding in UI
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }
            set
            {
                if (m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public void UpdateNodeImage()
        {
            
        }

        /// <summary>
        /// The derived style is set before base.OnPropertyChanged runs. So by the time the base
        /// handles, say, "IsTreeSelected", the node's Foreground already reflects it and has gone
        /// through this method under its own name.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            switch (property)
            {
                case "IsFiltered":
                    // A filtered node gets a yellow background. Null clears any background,
                    // including one set directly through the Background property.
                    Background = IsFiltered ? System.Windows.Media.Brushes.Yellow : null;
                    break;

                case "IsSelectable":
                case "IsTreeSelected":
                    // Example: selectable and tree-selected gives Blue, selectable but not
                    // selected gives Black, and an unselectable node gives Gray whatever its
                    // selection. Both names trigger the case because either one can change the
                    // result.
                    Foreground = (IsSelectable) ? (IsTreeSelected ? System.Windows.Media.Brushes.Blue : System.Windows.Media.Brushes.Black) : System.Windows.Media.Brushes.Gray;
                    break;

                case "IsTreeHighlighted":
                    // Highlighting is shown only as bold text. Clearing the highlight returns the
                    // weight to Normal.
                    FontWeight = IsTreeHighlighted ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
                    break;
            }

            // Every name reaches the base, including names handled above and derived ones such as
            // "Background".
            base.OnPropertyChanged(property);
        }

    }


    /// <summary>
    /// A typed list of tree nodes. ChoiceTreeNodesVM keeps its whole tree in one of these and looks
    /// nodes up by ID.
    /// </summary>
    public class ChoiceTreeNodeList : ChoiceList<ChoiceTreeNode>
    {
        public ChoiceTreeNodeList() : base()
        { }

        /// <summary>
        /// Builds a new ChoiceNodeList object, separate from the source list. The cast hands all
        /// the source's nodes to it as a single sequence of ChoiceNode.
        /// </summary>
        public static explicit operator ChoiceNodeList(ChoiceTreeNodeList v)
        {
            var result = new ChoiceNodeList();

            result.Add((System.Collections.Generic.IEnumerable<ChoiceNode>)v);

            return result;
        }
    }
}

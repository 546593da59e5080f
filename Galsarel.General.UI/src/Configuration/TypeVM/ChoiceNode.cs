/*
 * Defines a selectable option with a group, display name and fixed value, plus a list of such
 * options. Each settable ChoiceNode property raises PropertyChanged only when its value actually
 * changes, and each change of IsSelected is copied into IsChanged. ChoiceNodeList reads selection
 * as a new list of the selected nodes and writes selection by matching Value strings.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Galsarel.General.UI.Configuration.TypeVM
{
    #region ChoiceNodeClasses
    public class ChoiceNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Value can only be set by the constructor, and it is the string that selection matching
        /// compares.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// The setters raise PropertyChanged here too, but no handler can be attached yet.
        /// </summary>
        public ChoiceNode(String group, String name, String val)
        {
            this.Group = group;
            this.Name = name;
            this.Value = val;
        }

        public String Group
        {
            get { return m_group; }
            set
            {
                if (m_group != value)
                {
                    m_group = value;
                    OnPropertyChanged("Group");
                }
            }
        }

        public int Id
        {
            get { return m_Id; }
            set
            {
                if (m_Id != value)
                {
                    m_Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public String Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public Boolean IsHighlighted
        {
            get { return m_IsHighlighted; }
            set
            {
                if (m_IsHighlighted != value)
                {
                    m_IsHighlighted = value;
                    OnPropertyChanged("IsHighlighted");
                }
            }
        }

        public Boolean IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public Boolean IsChanged
        {
            get { return m_IsChanged; }
            set
            {
                if (m_IsChanged != value)
                {
                    m_IsChanged = value;
                    OnPropertyChanged("IsChanged");
                }
            }
        }

        public Boolean IsIncluded
        {
            get { return m_IsIncluded; }
            set
            {
                if (m_IsIncluded != value)
                {
                    m_IsIncluded = value;
                    OnPropertyChanged("IsIncluded");
                }
            }
        }

        public Boolean CanBeSelected
        {
            get { return m_CanBeSelected; }
            set
            {
                if (m_CanBeSelected != value)
                {
                    m_CanBeSelected = value;
                    OnPropertyChanged("CanBeSelected");
                }
            }
        }

        private String m_Name;
        private Boolean m_IsHighlighted;
        private Boolean m_IsSelected;
        private Boolean m_IsChanged;
        private Boolean m_IsIncluded;
        private Boolean m_CanBeSelected;
        private int m_Id;
        private String m_group;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers are notified first, and then IsSelected is mirrored into IsChanged. That nested
        /// set calls this method again with "IsChanged", which stops there. For example, IsSelected
        /// going false to true raises "IsSelected" and then "IsChanged".
        /// </summary>
        private void OnPropertyChanged(String property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }

            // Deselecting also clears IsChanged, so IsChanged follows the current selection rather
            // than a history of edits.
            if (property == "IsSelected")
            {
                this.IsChanged = m_IsSelected;
            }
        }

        #endregion

    }

    public class ChoiceNodeList : ObservableCollection<ChoiceNode>
    {
        /// <summary>
        /// Each read builds a new list that holds the same node objects, so changing a node through
        /// it changes the node in this list.
        /// </summary>
        public ChoiceNodeList Selected
        {
            get
            {
                ChoiceNodeList copy = new ChoiceNodeList();
                this.ScanSelected(copy);
                return copy;
            }
            // Each node becomes selected exactly when some node in value has an equal Value, using
            // an ordinal string comparison, and every other node is deselected. For example,
            // options 300/600/900 with value [600] leave only 600 selected. An empty value
            // deselects all nodes.
            set
            {
                foreach (ChoiceNode node in this)
                {
                    bool isSelected = false;
                    foreach (ChoiceNode node2 in value)
                    {
                        isSelected |= (node2.Value == node.Value);
                    }
                    node.IsSelected = isSelected;
                }
            }
        }
        private void ScanSelected(ChoiceNodeList list)
        {
            foreach (ChoiceNode node in this)
            {
                if (node.IsSelected)
                {
                    list.Add(node);
                }
            }
        }

        /// <summary>
        /// Forwards to the inherited Add, so change notifications are the same as the base
        /// collection's.
        /// </summary>
        public void Add(ChoiceNode node)
        {
            base.Add(node);
        }

    }
    #endregion
}

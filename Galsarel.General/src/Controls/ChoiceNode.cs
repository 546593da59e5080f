using System;
using System.ComponentModel;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// One choice of a choice field or picker. Lists find, remove and attach nodes by ID; Parent
    /// places the node in a tree, and the list that holds both fills the parent's Children.
    /// </summary>
    public class ChoiceNode : INotifyPropertyChanged
    {
        private string      m_Name;
        private object      m_Content;
        private ChoiceNode  m_Parent;
        private bool        m_IsFiltered;
        private ChoiceNodeList m_Children;

        public ChoiceNode()
        {
            ID = Guid.NewGuid();
            IsEnabledForTagging = true;
        }

        public ChoiceNode(string name, bool isEnabledForTagging = true) : this()
        {
            m_Name = name;
            IsEnabledForTagging = isEnabledForTagging;
        }

        public ChoiceNode(string name, bool isEnabledForTagging, object content, ChoiceNode parent = null) : this(name, isEnabledForTagging)
        {
            m_Content = content;
            m_Parent = parent;
        }

        public Guid ID { get; set; }

        public string Name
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

        /// <summary>
        /// The value the choice stands for (a TSetValue for metadata choices).
        /// </summary>
        public object Content
        {
            get { return m_Content; }
            set
            {
                if (m_Content != value)
                {
                    m_Content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        public ChoiceNode Parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent != value)
                {
                    m_Parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }

        public ChoiceNodeList Children
        {
            get
            {
                if (m_Children == null)
                {
                    m_Children = new ChoiceNodeList();
                }
                return m_Children;
            }
        }

        public bool IsDefault { get; set; }

        public bool IsEnabledForTagging { get; set; }

        /// <summary>
        /// Set by the user's own pick, so a group edit can keep the choices made per item.
        /// </summary>
        public bool IsChangedByUser { get; set; }

        /// <summary>
        /// True while the node hangs under a parent in a built tree.
        /// </summary>
        public bool IsChild { get; set; }

        /// <summary>
        /// True when the node matches the list's last filter text.
        /// </summary>
        public bool IsFiltered
        {
            get { return m_IsFiltered; }
            set
            {
                if (m_IsFiltered != value)
                {
                    m_IsFiltered = value;
                    OnPropertyChanged("IsFiltered");
                }
            }
        }

        public override string ToString()
        {
            return m_Name;
        }

        protected virtual void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

using System;
using System.Windows.Input;
using Galsarel.General.Commands;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// A chosen value shown as a tag. It keeps the ID of the choice it wraps, so the tag list
    /// finds it again by that choice.
    /// </summary>
    public class ChoiceTagNode : ChoiceNode
    {
        private bool m_IsTagSelected;
        private bool m_IsTagDeleted;
        private bool m_IsTagHighlighted;

        public event EventHandler TagDelete;
        public event EventHandler TagSelect;

        public ChoiceTagNode()
        { }

        public ChoiceTagNode(ChoiceNode node) : base(node.Name, node.IsEnabledForTagging, node.Content, node.Parent)
        {
            this.ID = node.ID;
            this.IsDefault = node.IsDefault;
        }

        public bool IsTagSelected
        {
            get { return m_IsTagSelected; }
            set
            {
                if (m_IsTagSelected != value)
                {
                    m_IsTagSelected = value;
                    OnPropertyChanged("IsTagSelected");
                }
            }
        }

        /// <summary>
        /// Marks the tag for the next delete of the selection.
        /// </summary>
        public bool IsTagDeleted
        {
            get { return m_IsTagDeleted; }
            set
            {
                if (m_IsTagDeleted != value)
                {
                    m_IsTagDeleted = value;
                    OnPropertyChanged("IsTagDeleted");
                }
            }
        }

        public bool IsTagHighlighted
        {
            get { return m_IsTagHighlighted; }
            set
            {
                if (m_IsTagHighlighted != value)
                {
                    m_IsTagHighlighted = value;
                    OnPropertyChanged("IsTagHighlighted");
                }
            }
        }

        /// <summary>
        /// The tag's delete button: marks the tag and tells the tag list, which deletes it.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new SimpleCommand(x =>
                {
                    IsTagDeleted = true;
                    if (TagDelete != null)
                    {
                        TagDelete(this, EventArgs.Empty);
                    }
                });
            }
        }

        /// <summary>
        /// A click on the tag: the tag list moves its cursor there.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return new SimpleCommand(x =>
                {
                    if (TagSelect != null)
                    {
                        TagSelect(this, EventArgs.Empty);
                    }
                });
            }
        }
    }
}

/*
 * Wraps any object with a display name and a selection flag for list binding. Setting DisplayName
 * or IsSelected raises PropertyChanged with that property's name so bound views refresh.
 */
using System.ComponentModel;
using Galsarel.General.Resources;

namespace Galsarel.General.Utilities
{
    public class ChecklistItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor assigns through the properties, so PropertyChanged is raised, but
        /// nothing has subscribed yet. Items start selected unless the caller says otherwise.
        /// </summary>
        public ChecklistItem(string displayName, object item, bool isSelected = true)
        {
            DisplayName = displayName;
            Item = item;
            IsSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                // The event is raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("DisplayName");
            }
        }

        bool _isSelected;
        /// <summary>
        /// Whether this item should be selected within the listbox
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// The actual document to be uploaded.
        /// </summary>
        public object Item { get; private set; }

        public override string ToString()
        {
            // A null DisplayName falls back to the resource default name. An empty string is
            // returned as it is.
            return this.DisplayName ?? Strings.Default_Filename;
        }

        protected void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}

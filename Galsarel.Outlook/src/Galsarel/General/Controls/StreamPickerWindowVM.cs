/*
 * View model for a picker window that holds the chosen content item. It also exposes a flag saying
 * whether anything is chosen, raising PropertyChanged only when a value really changes.
 */
using System.ComponentModel;
using Galsarel.General.Interfaces;

namespace Galsarel.General.Controls
{  
    public class StreamPickerWindowVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Null names are skipped, so no "all properties changed" notification can be raised
            // through here.
            if (propertyName != null && PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool mHasSelectedNode;
        public bool HasSelectedNode
        {
            get { return mHasSelectedNode; }
            set 
                {
                    if (mHasSelectedNode != value)
                    {
                        mHasSelectedNode = value;
                        this.OnPropertyChanged("HasSelectedNode");
                    }
                }
        }

        private IContentItem mSelection;
        public IContentItem Selection
        {
            get { return mSelection; }
            set
            {
                if(mSelection != value)
                {
                    mSelection = value;
                    // HasSelectedNode is updated before Selection is announced. Its own change
                    // notification therefore fires first, and only when a null/non-null transition
                    // happens.
                    this.HasSelectedNode = mSelection != null;
                    this.OnPropertyChanged("Selection");
                }
            }
        }
    }
}

/*
 * Keeps a name-sorted picker list of the local, visible, non-filter stream items held by
 * ContentManager, leaving out the system Recents stream. The constructor builds the list once and
 * then registers on the current thread's dispatcher for StreamAdded view messages. Each
 * StreamAdded message appends any matching items not yet listed and clears Selection. Items added
 * this way go to the end of the list without re-sorting. Both paths apply the same attribute
 * filter and pass through AddItem, which further limits the list to folders.
 */
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Resources;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using Galsarel.General.Messenger;
namespace Galsarel.General.Controls
{
    public class StreamPickerVM : INotifyPropertyChanged
    {
        private IContentItem mSelected;
        public StreamPickerVM()
        {
            BuildStreamList();
            // The current Dispatcher is the one that will deliver StreamAdded messages, so Streams
            // is updated on the thread that created this object.
            ViewMessenger.Register(ViewTarget.StreamPicker, MessageReceived, Dispatcher.CurrentDispatcher, new ViewMessage[] { ViewMessage.StreamAdded });
        }
        protected void OnPropertyChanged(string propertyName){if(PropertyChanged != null){ PropertyChanged(this,new PropertyChangedEventArgs(propertyName));}}
        public event PropertyChangedEventHandler PropertyChanged;
        public IContentItem Selection { get { return mSelected; } set { if (mSelected != value) { mSelected = value; OnPropertyChanged("Selection"); } } }
        #region Collection of content items currently loaded into the app
        private ObservableCollection<IContentItem> mStreams = new ObservableCollection<IContentItem>();
        public ObservableCollection<IContentItem> Streams { get { return mStreams; } set { if (mStreams != value) { mStreams = value; OnPropertyChanged("Streams"); } } }
        #endregion
        #region Build the list of streams
        private void BuildStreamList()
        {
            mStreams.Clear();
            foreach (IContentItem item in ContentManager.Instance.Items)
            {
                // Filter items and invisible items are skipped, and only items that carry a Stream
                // attribute are considered.
                if (!item.Attributes.ContainsType(AttributeTypes.Filter) && !item.IsInvisible)
                {
                    if (item.Attributes.ContainsType(AttributeTypes.Stream))
                    {
                        StreamAttribute sa = item.Attributes[AttributeTypes.Stream] as StreamAttribute;
                        // Only local streams are kept, apart from the one named as the system
                        // Recents stream.
                        if (sa.IsLocal && item.Name != Strings.SystemStreamName_Recents) { AddItem(item); }
                    }
                }
            }
            // Rebuilding invalidates any earlier pick, so Selection is cleared before the list is
            // replaced.
            ResetSelection();
            // Replaces the collection with a name-ordered copy, which raises a Streams
            // notification so bindings switch to the new instance.
            Streams = new ObservableCollection<IContentItem>(Streams.OrderBy(c => c.Name));
        }
        #endregion
        #region Add item to the collection underneath
        private void AddItem(IContentItem item)
        {
            // Accepts only folders that either have provider storage or are streams. Null items
            // and duplicates are ignored.
            if(item != null && item.IsFolder)
            {
                if(item.Contains(StorageTypes.Provider) || item.IsStream)
                {
                    if (!mStreams.Contains(item)) { mStreams.Add(item); }
                }
            }
        }
        #endregion
        #region Reset the collection selection
        private void ResetSelection()
        {
            Selection = null;
        }
        #endregion
        #region Message Received
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            ViewMessage msg = e.Message;
            switch (msg)
            {
                case ViewMessage.StreamAdded:
                    foreach (IContentItem item in ContentManager.Instance.Items)
                    {
                        if (!item.Attributes.ContainsType(AttributeTypes.Filter) && !item.IsInvisible)
                        {
                            if (item.Attributes.ContainsType(AttributeTypes.Stream))
                            {
                                StreamAttribute sa = item.Attributes[AttributeTypes.Stream] as StreamAttribute;
                                // The Contains check here means only newly appeared streams are
                                // appended to the existing list.
                                if (sa.IsLocal && !mStreams.Contains(item) && item.Name != Strings.SystemStreamName_Recents) { AddItem(item); }
                            }
                        }
                    }
                    ResetSelection();
                    break;
            }
        }
        #endregion
    }
}

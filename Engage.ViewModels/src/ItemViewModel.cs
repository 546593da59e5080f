namespace Engage.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using ZenvoLin;
    using System.Windows;
    using System.Windows.Input;
    using System.Reactive;
    using System.Reactive.Linq;
    using ZenvoLin.Client;
    using ZenvoLin.Client.Extensions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ViewModel which presents an IItem
    /// </summary>
    public class ItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the owner of this item.
        /// </summary>
        public IStreamItemOwner Owner { get; private set; }

        private IItemHandler m_handler; // Allows implementation specific behavior to be plugged in to this viewmodel
        private IItem m_item; // The underlying item
        private ItemInfoViewModel m_info; // The metadata info for the item.
        private ItemInfoViewModel m_infoRequest; // Used sometimes as an intermedary between creating and loading info for the item

        #region Icon and DisplayName

        public ICommand ActionCommand { get; private set; }

        /// <summary>
        /// Gets the Uri of the item's icon image.
        /// </summary>
        /// <value>
        /// The icon Uri image .
        /// </value>
        public string IconUri { get; private set; }

        /// <summary>
        /// Gets the DisplayName of the item.
        /// </summary>
        /// <value>
        /// The DisplayName of the item.
        /// </value>
        public string DisplayName { get; private set; }

        #endregion

        #region Selectability

        private bool m_selected;

        /// <summary>
        /// Gets/sets the selected property.
        /// </summary>
        /// <value>
        /// The selected.
        /// </value>
        public bool Selected
        {
            get
            {
                return m_selected;
            }

            set
            {
                // Owner must be set, so after Release a set throws. When the owner disallows
                // selection, sets are silently ignored and nothing is raised.
                if (Owner.AllowsItemSelection && m_selected != value)
                {
                    m_selected = value;
                    if (OnSelectionChanged != null)
                    {
                        // The callback runs before PropertyChanged, so the owner's tracking is
                        // updated before bindings refresh.
                        OnSelectionChanged(this, m_selected);
                    }
                    FirePropertyChanged("Selected");
                }
            }
        }

        #endregion

        #region ItemUpdate Event

        /// <summary>
        /// Gets/sets the event to be fired with event data sender to ItemViewModel when item is updated via the edit item content control.
        /// </summary>
        public Action<IItem> OnItemUpdate { get; set; }

        /// <summary>
        /// A delegate type to send if overriding the selection state so the FileCollectionViewModel can keep track of it.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        public delegate void SelectionChangedDelegate(ItemViewModel sender, bool selected);

        /// <summary>
        /// Gets/sets the event to be fired with event data sender to ItemViewModel when item is added to Selected list
        /// </summary>
        public SelectionChangedDelegate OnSelectionChanged { get; set; }

        #endregion

        #region Item Info

        /// <summary>
        /// Gets the metadata info of the item.
        /// </summary>
        /// <value>
        /// The metadata info of the item.
        /// </value>
        public ItemInfoViewModel Info
        {
            get
            {
                // Lazy load. This returns m_info as it stands once the load has started, which is
                // null unless LoadProperties ran its callback before returning. Each read while
                // still null aborts and restarts the request; the callback later raises "Info".
                if (m_info == null)
                {
                    LoadInfo();
                }
                return m_info;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemViewModel" /> class.
        /// </summary>
        /// <param name="owner">The parent of this item.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="item">The item.</param>
        public ItemViewModel(IStreamItemOwner owner, IItemHandler handler, IItem item)
        {
            Owner = owner;
            m_handler = handler;
            m_item = item;
            LoadProperties();

            // Setup actions
            ActionMapCommand actions = new ActionMapCommand();
            // Select and Unselect go through the Selected setter, so the owner's rule and the
            // callbacks still apply.
            actions["Select"] = new Action(() => { this.Selected = true;  });
            actions["Unselect"] = new Action(() => { this.Selected = false;  });
            actions["ShowItem"] = new Action(() => m_handler.ShowItem(this));
            actions["ShowInfo"] = new Action(() => m_handler.ShowItemMetadata(this));
            ActionCommand = actions;
        }

        #region Info Methods

        /// <summary>
        /// Loads the item's properties from the underlying IItem.
        /// </summary>
        private void LoadProperties()
        {
            // The link is disposed after its URL is read. With no icon, IconUri is null, which also
            // holds when SetItem reloads.
            IconUri = null;
            using (var imlink = m_item.getIcon())
            {
                if (imlink != null)
                {
                    IconUri = imlink.getUrl().std_str();
                }
            }
            DisplayName = m_item.getDisplayName().std_str();
        }

        private void AbortInfo()
        {
            if (m_infoRequest != null)
            {
                m_infoRequest.Abort();
                m_infoRequest = null;
            }
        }

        private void LoadInfo()
        {
            // Aborting first means only the newest request's callback can replace m_info.
            AbortInfo();
            m_infoRequest = new ItemInfoViewModel(m_item, m_handler);
            m_infoRequest.LoadProperties(() =>
            {
                // The request is promoted to m_info only when its load completes; until then the
                // previous info, if any, stays visible.
                m_info = m_infoRequest;
                m_infoRequest = null;
                FirePropertyChanged("Info");
            });
        }

        #endregion

        #region Release Memory

        /// <summary>
        /// Releases all memory.
        /// </summary>
        public void Release()
        {
            // Aborted before the references are cleared, so a pending callback is stopped rather
            // than writing into a released view model.
            AbortInfo();
            Owner = null;
            ActionCommand = null;
            OnItemUpdate = null;
            OnSelectionChanged = null;
            // Release memory we were holding
            m_handler = null;
            m_item = null;
            if (m_info != null)
            {
                m_info.Release();
                m_info = null;
            }
        }

        #endregion

        #region Get/Set IItem

        /// <summary>
        /// Returns the underlying IItem.
        /// </summary>
        /// <returns></returns>
        public IItem GetItem()
        {
            return m_item;
        }

        /// <summary>
        /// Sets the IItem and fires FirePropertyChange events to warpat SetItem.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SetItem(IItem item)
        {
            // m_info is not cleared here, so Info keeps returning the previous item's info until
            // the new load completes.
            m_item = item;
            LoadProperties();
            FirePropertyChanged("IconUri");
            FirePropertyChanged("DisplayName");
            LoadInfo();
            if (OnItemUpdate != null)
            {
                // Runs once the new info load has been started, not once it has finished.
                OnItemUpdate(m_item);
            }
        }

        #endregion

        #region Notify Support

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Local copy for the same reason as in ItemPropertyViewModel: an unsubscribe between
            // check and call cannot cause a null invocation.
            var handlers = PropertyChanged;
            if (handlers != null)
            {
                handlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}

/*
 * Drives an item's detail screen: it shows a loading state until the item's metadata arrives, then
 * exposes a content-type view model built from it. The constructor asks the behavior consultant
 * whether the item can have metadata. If it can, the constructor builds a refresh command that
 * requests the metadata; if not, it ends loading and shows the handler's no-metadata text. The
 * view attaches and detaches through ActionCommand. Attaching subscribes to the shared items
 * observer before issuing the first refresh, so the reply is caught by a subscription that removes
 * itself after one message.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Reactive.Linq;

using ZenvoLin;
using ZenvoLin.Client;


namespace Engage.ViewModels
{
	public class ItemDetailViewModel : INotifyPropertyChanged
	{
		#region Fields (5)

		private IItemDetailHandler m_handler;
        
		private IItem m_item;

		private bool m_loading;
		private string m_info;
		/// <summary>
		/// Live subscription to the items observer; null while not attached and again once a
		/// matching message has arrived.
		/// </summary>
		private IDisposable m_subscription;
        
        /// <summary>
        /// Set only when metadata is supported; the first attach clears it, so the metadata request
        /// is issued once per instance.
        /// </summary>
        private bool m_needsRefresh;
        
		#endregion Fields

		#region Properties (3)

		public ContentTypeViewModel ContentTypeViewModel { get; private set; }
		public ICommand ActionCommand { get; private set; }
		public ICommand RefreshCommand { get; private set; }
		
		#endregion Properties

        #region Constructors (1)

        public ItemDetailViewModel(IItemDetailHandler handler, IItem item)
		{
			m_handler = handler;
			m_item = item;

            // Starts true so the view shows loading from the start; only the branch without
            // metadata support clears it here.
            Loading = true;

            SupportsHaveMetaData metadataSupport = m_handler.GetContext().BehaviorConsultant.supportsHaveMetaData(m_item);
                        
            if (metadataSupport.first && metadataSupport.second != null)
            {
                m_needsRefresh = true;
                RefreshCommand = new ActionCommand(() => metadataSupport.second.getMetaData());
            }
            else {
                Loading = false;
                Info = m_handler.GetNoMetadataInfo();
            }
            
            ActionMapCommand actions = new ActionMapCommand();
			// Attach can run again after a detach, because a null subscription is recreated, but
			// the refresh is not repeated.
			actions["Attach"] = AttachObservers;
			actions["Detach"] = DetachObservers;
			ActionCommand = actions;
		}
        #endregion Constructors

        #region Properties (2)

        public bool Loading
		{
			get
			{
				return m_loading;
			}
			set
			{
				if (value != m_loading)
				{
					m_loading = value;
					FirePropertyChanged("Loading");
				}
			}
		}
		public string Info
		{
			get
			{
				return m_info;
			}
			set
			{
				if (value != m_info)
				{
					m_info = value;
					FirePropertyChanged("Info");
				}
			}
		}

		#endregion Properties

		#region Methods (3)

		// Private Methods (3) 

		private void AttachObservers()
		{
            
            // With no metadata support there is nothing to wait for, so no subscription is made.
            if (RefreshCommand == null)
                return;
            
            if(m_subscription == null)
			{
				ItemsObserver observer = m_handler.GetContext().ItemsObserver;
				// Only messages for this item's id pass, and the handler runs on the UI thread
				// because it sets bound properties.
				m_subscription = observer.Where<IItemMetadata>(msg => msg.Item.getId() == m_item.getId()).ObserveOnUIThread().Subscribe(msg =>
				{
					// Unsubscribes first, so the handler runs at most once per subscription.
					DetachObservers();
					ContentTypeViewModel = new ContentTypeViewModel(msg.ContentType);
					Loading = false;
					FirePropertyChanged("ContentTypeViewModel");
				});
            }
            if (m_needsRefresh)
            {
                // Runs after the subscription exists, so metadata produced by this request already
                // has a listener.
                RefreshCommand.Execute(null);
                m_needsRefresh = false;
            }
        }

		private void DetachObservers()
		{
			if (m_subscription != null)
			{
				m_subscription.Dispose();
				m_subscription = null;
			}
		}

		#endregion Methods

		#region Implement INotifyPropertyChanged interface 

		public event PropertyChangedEventHandler PropertyChanged;
		private void FirePropertyChanged([CallerMemberName]string propertyName = null)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion Implement INotifyPropertyChanged

	}
}

/*
 * Presents one item stream as a bindable list of item view models that can be sorted, filtered by
 * text and selected, with commands that depend on the selection. The constructor picks a refresh
 * delegate. A stream with no parent item asks for its top-level items; otherwise it asks for child
 * items page by page, starting from a query and continuing from a page cursor. Results arrive
 * asynchronously through observer subscriptions created by the "Attach" action, and those handlers
 * feed ShowItems or AddItems. These build view models into m_itemVms, and SetViewModelsToView then
 * posts to the UI thread to copy them through ApplyFilter into Items. Update, add and remove
 * messages patch m_items, m_itemIds and the view model lists in place, and the "Destroy" action
 * detaches the subscriptions and releases every reference, after which most members would
 * dereference null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ZenvoLin;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using ZenvoLin.Client;
using Engage.ViewModels.Abstractions;
using Engage.ViewModels.Data;

namespace Engage.ViewModels
{
    // We want to use IItemStream to go and fetch more data
    // The data should then be changed to observable collections of item view models for their side

    public class StreamViewModel : IListViewModel<ItemViewModel>, IStreamItemOwner, INotifyPropertyChanged
    {
        /// <summary>
        /// Recomputed by the SelectedItems change handler; true only while every selected item
        /// reports share-as-URI support, and also true for an empty selection.
        /// </summary>
        private bool m_selectionCanShareUrl = false;
        private readonly ItemFilter m_itemFilter;
        private ItemFilter.Options m_sortingOptions;
        /// <summary>
        /// Display-name ascending order, used when the shorter constructor is called.
        /// </summary>
        private readonly static ItemFilter.Options DefaultSortingOptions = new ItemFilter.Options { Criteria = ItemFilter.SortBy.DisplayName, Order = ItemFilter.SortOrder.Ascending};
        private IStreamHandler m_handler;
        private IItemStream m_stream;
        private IItem m_parentItem;
        private INetworkStatusProvider m_networkStatus;

        private bool m_topLevel = false;

        /// <summary>
        /// Holds one of "Available", "Supported" or "Unsupported", as set by UpdateCanAddItems.
        /// </summary>
        private string m_canAddItems;

        // Backing vars.
        private bool m_allItemsLoaded;
        private bool m_loading;
        private bool m_refreshing;
        private bool m_sorting;
        private bool m_filterEnd;
        private string m_info;
        private int m_totalCounter;
        private int m_selectionCounter;
        private bool m_folderInSelection;
        private bool m_selecting;
        private string m_filter;

        // Subscriptions.
        private IDisposable m_getSubscription, m_updateSubscription, m_addSubscription, m_removeSubscription, m_errorSubscription, m_removeLocationSubscription, m_addLocationSubscription;
        /// <summary>
        /// True until the first page of a paged fetch arrives: that page replaces the list through
        /// ShowItems, and later pages are appended. ReloadItems sets it back to true.
        /// </summary>
        private bool m_isFirstPage = true;

        // Utilities.
        private readonly object m_vmLock = new object();
        /// <summary>
        /// Set only by the constructor, so only the first AttachObservers call starts a fetch;
        /// cleared right after that request.
        /// </summary>
        private bool m_needsRefresh = false;
        /// <summary>
        /// Tells the next SetViewModelsToView callback to empty m_itemVms before appending, which
        /// turns the append into a replacement.
        /// </summary>
        private bool m_clearItemVms = false;
        /// <summary>
        /// Raw items left after the handler's FilterOut, in stream order or as SortItems arranged
        /// them; null until the first result arrives.
        /// </summary>
        private IList<IItem> m_items;
        /// <summary>
        /// Ids of the items known to this stream, used to tell updates from additions and to match
        /// removals at the root.
        /// </summary>
        private IList<int> m_itemIds = new List<int>();
        private IList<int> m_removeItemIds = new List<int>();
        /// <summary>
        /// Every item view model of the stream before the text filter; Items is the filtered copy
        /// that bindings see.
        /// </summary>
        private List<ItemViewModel> m_itemVms = new List<ItemViewModel>();
        private Dictionary<string,CommandViewModel> m_commands = new Dictionary<string, CommandViewModel>();
        /// <summary>
        /// Starts one fetch. The paged child version returns the operation's cancellable; the
        /// top-level version returns null.
        /// </summary>
        private Func<ICancellable> m_refresh;
        private ICancellable m_cancellable;
        private readonly IQueryManager m_queryManager;

        // Page fetching.
        private IView m_view;
        private IItemProperty_List m_properties;
        /// <summary>
        /// Null both before the first page and after the last one, so LoadNextPage uses Items.Count
        /// to tell the two apart.
        /// </summary>
        private IPageCursor m_nextPageCursor;
        /// <summary>
        /// Set by the paged refresh delegate and read by the page handler to measure how long the
        /// page took.
        /// </summary>
        private DateTime? m_pageFetchBegin;
        private DateTime? m_pageFetchEnd;
        /// <summary>
        /// True from the start of a paged request until its page arrives; item-added messages are
        /// ignored while it is set.
        /// </summary>
        private bool m_isFetchingPage;

        // Exposed vars
        public ExtendedObservableCollection<ItemPropertyViewModel> ViewProperties { get; private set; }
        public ExtendedObservableCollection<ItemViewModel> Items { get; private set; }
        public ExtendedObservableCollection<ItemViewModel> SelectedItems { get; private set; }
        public string ImageUri { get; private set; }
        public string DisplayName { get; private set; }
        /// <summary>
        /// Returns the CommandViewModel registered under the given key, or null when there is none.
        /// </summary>
        public Func<string, object> GetCommand { get; private set; }  // the id to the collection view model.
        public ICommand ActionCommand { get; private set; }

        // Needed to determine if the stream supports interactions with the items.
        // Changed by Navigation VM because it wants to hide the select controls on the root
        public bool AllowsItemSelection { get; set; }

        // Added by Navigation VM so that it can update the stream after a push when its on the 'pushed to' tab
        public Func<Task<IItemStream>> GetStreamForLocation { get; set; }

        ObservableCollection<ItemViewModel> IListViewModel<ItemViewModel>.ListViewModels
        {
            get { return Items; }
        }

        /// <summary>
        /// No equality check: assigning the same options still re-sorts, or reloads when more pages
        /// remain.
        /// </summary>
        public ItemFilter.Options SortingOptions
        {
            get { return m_sortingOptions; }
            set
            {
                m_sortingOptions = value;
                FirePropertyChanged("SortingOptions");
                ApplyUpdatedSort();
            }
        }

        public bool IsTopLevel
        {
            get { return m_topLevel; }
        }

        public string CanAddItems {
            get { return m_canAddItems; }
            set
            {
                if(value != m_canAddItems)
                {
                    m_canAddItems = value;
                    FirePropertyChanged("CanAddItems");
                }
            }
        }

        public bool AllItemsLoaded
        {
            get { return m_allItemsLoaded; }
            set {
                if (value != m_allItemsLoaded)
                {
                    m_allItemsLoaded = value;
                    FirePropertyChanged("AllItemsLoaded");
                }
            }
        }

        /// <summary>
        /// Each of these flag setters raises PropertyChanged only when the value really changes.
        /// </summary>
        public bool Loading
        {
            get { return m_loading; }
            set
            {
                if (value != m_loading)
                {
                    m_loading = value;
                    FirePropertyChanged("Loading");
                }
            }
        }

        public bool Refreshing
        {
            get { return m_refreshing; }
            set {
                if (value != m_refreshing)
                {
                    m_refreshing = value;
                    FirePropertyChanged("Refreshing");
                }
            }
        }

        public bool Sorting
        {
            get { return m_sorting; }
            set {
                if (value != m_sorting)
                {
                    m_sorting = value;
                    FirePropertyChanged("Sorting");
                }
            }
        }

        /// <summary>
        /// True when a text filter is active and no page cursor is left, so the filtered list will
        /// not grow further.
        /// </summary>
        public bool FilterEnd
        {
            get { return m_filterEnd; }
            set
            {
                if (value != m_filterEnd)
                {
                    m_filterEnd = value;
                    FirePropertyChanged("FilterEnd");
                }
            }
        }

        /// <summary>
        /// The info string associated with a stream.
        /// </summary>
        public string Info
        {
            get { return m_info; }
            set {
                if (value != m_info)
                {
                    m_info = value;
                    FirePropertyChanged("Info");
                }
            }
        }

		/// <summary>
		/// Total count of items in this stream.
		/// </summary>
        public int TotalCounter
        {
            get { return m_totalCounter; }
            set {
                if (value != m_totalCounter)
                {
                    m_totalCounter = value;
                    FirePropertyChanged("TotalCounter");
                }
            }
        }

		/// <summary>
		/// Total count of selected items in this stream.
		/// </summary>
        public int SelectionCounter
        {
            get { return m_selectionCounter; }
            set {
                if (value != m_selectionCounter)
                {
                    m_selectionCounter = value;
                    FirePropertyChanged("SelectionCounter");
                }
            }
        }

		/// <summary>
		/// Allow the share by url property to be exposed for the UI.
		/// </summary>
        public bool SelectionCanShareUrl
        {
            get { return m_selectionCanShareUrl; }
            set
            {
                if (value != m_selectionCanShareUrl)
                {
                    m_selectionCanShareUrl = value;
                    FirePropertyChanged("SelectionCanShareUrl");
                }
            }
        }

		/// <summary>
		/// True if a folder is in the array of items selected.
		/// </summary>
        public bool FolderInSelection
        {
            get { return m_folderInSelection; }
            set {
                if (value != m_folderInSelection)
                {
                    m_folderInSelection = value;
                    FirePropertyChanged("FolderInSelection");
                }
            }
        }

		/// <summary>
		/// A change re-runs ApplyFilter at once, which may also request the next page while pages
		/// remain.
		/// </summary>
		public string Filter
        {
            get { return m_filter; }
            set
            {
                if (m_filter != value)
                {
                    m_filter = value;
                    FirePropertyChanged("Filter");
                    ApplyFilter();  
                }
                
            }
        }

        public IView View { 
            get { return m_view; }
        }

        public StreamViewModel(IStreamHandler handler, IItemStream stream, IItem parentItem, INetworkStatusProvider networkStatus, bool topLevel = false ) : 
            this(handler, stream, parentItem, networkStatus, DefaultSortingOptions, topLevel ) {}

        /// <summary>
        /// Wires up the collections, selection tracking, commands and the refresh delegate but
        /// fetches nothing; the first fetch happens when the "Attach" action runs.
        /// </summary>
        public StreamViewModel(IStreamHandler handler, IItemStream stream, IItem parentItem, INetworkStatusProvider networkStatus, ItemFilter.Options sortingOptions, bool topLevel = false )
        {
            m_handler = handler;
            m_stream = stream;
            m_parentItem = parentItem;
            m_networkStatus = networkStatus;
            m_topLevel = topLevel;

            ViewProperties = new ExtendedObservableCollection<ItemPropertyViewModel>();

            IHermes hermes = m_handler.GetContext().Hermes;
            m_queryManager = hermes.getQueryManager();
            // BuildSortQuery reads m_parentItem and fills ViewProperties, so both must be set
            // before this call.
            BuildSortQuery(sortingOptions);

            AllowsItemSelection = true;

            m_sortingOptions = sortingOptions;
            // Sorts both raw items and view models according to the behavior consultant's rules.
            m_itemFilter = new ItemFilter(m_handler.GetContext().BehaviorConsultant); //NOSONAR

            m_itemVms = new List<ItemViewModel>();
            m_itemIds = new List<int>();

            m_itemIds = new List<int>();
            Items = new ExtendedObservableCollection<ItemViewModel>();
            SelectedItems = new ExtendedObservableCollection<ItemViewModel>();

            // TotalCounter follows the visible, filtered count, not the number of loaded items.
            Items.CollectionChanged += (sender, e) => {
                TotalCounter = Items.Count;
            };

            IAppContext context = m_handler.GetContext();
            // After every selection change this recounts, sets FolderInSelection if any selected
            // item can ever receive added items, and allows URL sharing only if all selected items
            // can be shared as a URI.
            SelectedItems.CollectionChanged += (sender, e) => {
                SelectionCounter = SelectedItems.Count;

                FolderInSelection = false;
                IBehaviorConsultant bc = context.BehaviorConsultant;
                foreach (ItemViewModel x in SelectedItems)
                {
                    if(bc.everSupportsCanAddItemsTo(x.GetItem()))
                    {
                        FolderInSelection = true;
                        break;
                    }
                }

                // Starts as true, so an empty selection leaves SelectionCanShareUrl true.
                bool canShareByUri = true;
                foreach (ItemViewModel x in SelectedItems)
                {
                    IItem item = x.GetItem();
                    SupportsCanBeSharedAsURI sharedAsUri = bc.supportsCanBeSharedAsURI(item);
                    bool isCanBeSharedAsUri = sharedAsUri.first && sharedAsUri.second != null;
                    if (!isCanBeSharedAsUri)
                    {
                        canShareByUri = false;
                        break;
                    }
                }
                SelectionCanShareUrl = canShareByUri;
            };

            // Command handling
            m_commands = new Dictionary<string, CommandViewModel>();

            GetCommand = id =>
            {
                if (!m_commands.ContainsKey(id))
                    return null;

                return m_commands[id];
            };


            // Set up the refresh delegate used to get the item children.
            Loading = true;
			if( m_parentItem == null )
			{
				// Root stream: asks for top-level items; there is nothing to cancel, so it returns
				// null.
				m_refresh = () => { 
					m_stream.getTopLevelItems();
					return null;
				};
				
                // Set up the title for a root item.
                DisplayName = FormatDisplayName( m_stream.getDisplayName().std_str() );
				// Compares the formatted name, so a name prefixed with an origin owner matches
				// neither case.
				switch( DisplayName )
				{
					// In the Favorites root, the "Favorite" key removes favorites and the
					// "Offline" key makes items offline; both deselect when they finish.
					case "Favorites" :
                        // Stream does not support add/remove capabilities.
						m_commands.Add( "Favorite", new CommandViewModel(new RemoveFavoriteCommand(context, parentItem, GetSelectedItems) { OnComplete = Deselect }, "Favorite", false));
						m_commands.Add( "Offline", new CommandViewModel(new SetOfflineCommand(context, parentItem, GetSelectedItems, networkStatus) { OnComplete = Deselect }, "Unknown"));
						break;
						
					// Mirrors the Favorites case: "Offline" removes items from offline and
					// "Favorite" adds favorites.
					case "Offline" :
						m_commands.Add( "Offline", new CommandViewModel(new RemoveOfflineCommand(context, parentItem, GetSelectedItems) { OnComplete = Deselect }, "Offline", false));
						m_commands.Add( "Favorite", new CommandViewModel(new SetFavoriteCommand(context, parentItem, GetSelectedItems) { OnComplete = Deselect }, "Unknown"));
                        break;

                    default: break;
				}
			}
			else
			{
                // Set up the refresh delegate used to get the item children.
			    ICanHaveChildren canHaveChildren = null;
			    // Looks up the parent's child capability once; the paged delegate below captures
			    // the result.
			    context.BehaviorConsultant.supportsCanHaveChildren(m_parentItem, ref canHaveChildren);

                // With no cursor it starts from the first page, using the view's query or, without
                // a view, a display-name ascending query; with a cursor it continues from that
                // cursor.
                m_refresh = () => 
				{
                    // These two are recorded before the request so that the page handler can time
                    // it and so that add messages are held off until the page arrives.
                    m_pageFetchBegin = DateTime.Now;
                    m_isFetchingPage = true;
				    if (null == m_nextPageCursor)
				    {
				        IOperation op = null;
				        if (null != m_view)
				        {
				            op = m_stream.getChildItemsByPage( canHaveChildren , m_view);   
				        }
				        else
				        {
				            op = m_stream.getChildItemsByPage(canHaveChildren, m_queryManager.createItemQuery(IItemQuerySort.SortBy(ZenvoLin.IItemProperties.DisplayName, SortOrder.Asc)));
				        }
				        
				        m_cancellable = op.getCancellable();
				        return m_cancellable;
				    }

				    // Checked only on the continuation path; a released stream with a pending
				    // cursor yields no request.
				    if (null == m_stream)
				    {
				        return null;
				    }

				    m_cancellable = m_stream.getChildItemsByPageContinue(m_nextPageCursor).getCancellable();
				    return m_cancellable;
				};

                UpdateCanAddItems();

                DisplayName = FormatDisplayName(m_parentItem.getDisplayName().std_str());
                // All streams have the offline and favorite behavior.  In the following code, 
                // "more" Favorite doesn't have the same meaning as Engage Favorite (Blue colored star).  
                // We don't have to separate those concepts yet. 

                if (m_stream.isDefaultStream())
                {
                    m_commands.Add("Offline", new CommandViewModel(new SetOfflineCommand(context, parentItem, GetSelectedItems, networkStatus) { OnComplete = Deselect }, "Unknown"));
                    m_commands.Add("Favorite", new CommandViewModel(new SetFavoriteCommand(context, parentItem, GetSelectedItems) { OnComplete = Deselect }, "Unknown"));

                }
			}

            // The icon depends on DisplayName, so it must be chosen after the name is set.
            SetIcon();

			m_needsRefresh = true;
			
            // Actions the view triggers by key. "Attach" subscribes and starts the first fetch;
            // "Destroy" unsubscribes and then releases, in that order.
            ActionMapCommand actionCommand = new ActionMapCommand();

            actionCommand["Attach"] = new Action( AttachObservers );
            actionCommand["ShowStream"] = new Action( () => m_handler.ShowStream( this ) );
            actionCommand["SelectAll"] = new Action( SelectAll );
            actionCommand["Deselect"] = new Action( Deselect );
            actionCommand["NextPage"] = new Action(LoadNextPage);
            actionCommand["Refresh"] = new Action(ReloadItems);
            actionCommand["Destroy"] = new Action( () => {   
                DetachObservers();
                Release();
                    });


            ActionCommand = actionCommand;
        }

        /// <summary>
        /// Blocks on the parent's GetViews task through .Result and takes its first view. For a
        /// root stream the parent is null, so the view and properties stay null and ViewProperties
        /// is cleared.
        /// </summary>
        private void BuildSortQuery(ItemFilter.Options options)
        {
            Tuple<IView, IEnumerable<IView>> views = m_parentItem?.GetViews(m_handler.GetContext().BehaviorConsultant, m_handler.GetContext().ItemsObserver)?.Result;
            m_view = views?.Item1;
            m_properties = m_view?.getProperties();

            if (null != m_properties)
            {
                // A silent clear and add followed by one reset, so bindings refresh once rather
                // than once per property.
                ViewProperties.ClearSilent();
                ViewProperties.AddRangeSilent(m_properties?.Select(prop => new ItemPropertyViewModel(prop))?.ToList());
                ViewProperties.ResetNotify();
            }
            else
            {
                ViewProperties.Clear();
            }
        }

        /// <summary>
        /// Matches exact names only; any other name, including a prefixed one, gets the
        /// pushed-stream icon. ImageUri has no notifying setter, so the event is raised by hand.
        /// </summary>
        void SetIcon()
        {
            switch( DisplayName )
            {
                case "Favorites" : ImageUri = "Favorite.png"; break;
                case "Offline" : ImageUri = "Offline.png"; break;
                default : ImageUri = "PushedStream.png"; break;
            }
            FirePropertyChanged("ImageUri");
        }

        private void LoadNextPage()
        {
            // Stops when a refresh is running or when the cursor is exhausted while items are
            // shown. An empty list with a null cursor still fetches, since that is the state
            // before the first page.
            if ( Refreshing || (null == m_nextPageCursor && Items.Count > 0))
            {
                Loading = false;
                return;
            }

            // Loading doubles as the in-flight guard, so only one page request runs at a time.
            if (Loading)
            {
                return;
            }

            Loading = true;
            // The fetch runs on the thread pool; its result comes back through the subscriptions,
            // not through this call.
            Task.Run(() => m_refresh.Invoke());
        }

        /// <summary>
        /// While a load is running it only clears Refreshing, so a pull-to-refresh indicator stops.
        /// Otherwise it resets paging, so the next result is treated as a first page and replaces
        /// the list.
        /// </summary>
        public void ReloadItems()
        {
            if (Loading)
            {
                Refreshing = false;
                return;
            }

            AllItemsLoaded = false;
            m_isFirstPage = true;
            m_nextPageCursor = null;
            Task.Run(()=>m_refresh.Invoke());
        }

		/// <summary>
		/// Subscription is more inline with how messaging works in the new version of the sync library. 
        /// When new objects are added, removed, updated, or a get was completed you get notified.
		/// </summary>
        private void AttachObservers()
        {
            // All subscriptions are created together and keyed on m_getSubscription, so repeated
            // Attach calls do not subscribe twice.
            if (m_getSubscription == null)
            {
                IAppContext context = m_handler.GetContext();
                ItemsObserver observer = context.ItemsObserver;

                // Root stream: location additions and removals trigger a full top-level refetch,
                // and updates and removals are handled on the UI thread.
                if (m_parentItem == null)
                {
                    m_addLocationSubscription = context.ItemStreamsObserver.ObserveOnUIThread<ILocationAdded>().Subscribe(
                        msg => {
                            Task.Run(() => m_refresh.Invoke());
                        });

                    // Accepts updates under any parent; UpdateItems only touches items that are
                    // already shown.
                    m_updateSubscription = observer.Where<IItemUpdated>(msg => msg.ParentItem != null ).ObserveOnUIThread().Subscribe(
                        msg => {
                            UpdateItems(msg.Items );
                        });

                    m_removeLocationSubscription = context.ItemStreamsObserver.ObserveOnUIThread<ILocationRemoved>().Subscribe(
                        msg => {
                            Task.Run(() => m_refresh.Invoke());
                        });

                    m_removeSubscription = observer.ObserveOnUIThread<IItemRemoved>().Subscribe(
                      msg => {
                          RootStreamHandleItemsRemoved(msg);
                      });

                    // Only results for this stream with a null parent are taken. The handler is
                    // not marshalled to the UI thread; ShowItems posts its view work through
                    // SetViewModelsToView.
                    m_getSubscription = observer.Where<IItemsGet>(msg => msg.Stream != null && 
                        msg.Stream.getId() == m_stream.getId() && msg.ParentItem == null).Subscribe(
                        msg => {
                            ShowItems(msg.ParentItem, msg.Items );
                        });
                }
                else
                {
                    // Paged child stream: pages are matched on both the stream id and the parent
                    // id.
                    m_getSubscription = observer.Where<IItemsPageCursorGet>(msg =>
                            msg.Stream.getId() == m_stream.getId() &&
                            msg.ParentItem != null && 
                            msg.ParentItem.getId() == m_parentItem.getId()).Subscribe(
                        msg =>
                        {
                            m_isFetchingPage = false;
                            m_pageFetchEnd = DateTime.Now;
                            TimeSpan elapsed = m_pageFetchEnd.Value.Subtract(m_pageFetchBegin.Value);
                            int startCount = Items.Count;
                            int renderedCount = msg.Items.Count();
                            // A null next cursor means this was the last page.
                            bool fullFetch = null == msg.PageCursorInfo.NextPageCursor;
                            m_nextPageCursor = msg.PageCursorInfo.NextPageCursor;
                            // The first page replaces everything. Later pages are appended when
                            // items are shown or a filter is active, since a filter can hide every
                            // loaded item while more pages are still needed; otherwise only the
                            // busy flags are cleared.
                            if (m_isFirstPage)
                            {
                                ShowItems(msg.ParentItem, msg.Items);
                                m_isFirstPage = false;
                            }
                            else if (startCount > 0 || !string.IsNullOrEmpty(m_filter ))
                            {
                                AddItems(msg.Items);
                            }
                            else
                            {
                                Loading = false;
                                Refreshing = false;
                            }

                            // A page with zero items also ends loading even if a cursor came back,
                            // which stops further paging.
                            if (fullFetch || renderedCount == 0)
                            {
                                Loading = false;
                                AllItemsLoaded = true;
                            }
                        });

                    // Updates from any parent go to HandleUpdateItems, which detects items that
                    // moved into or out of this folder.
                    m_updateSubscription = observer.Where<IItemUpdated>(msg => msg.ParentItem != null ).ObserveOnUIThread().Subscribe(
                        msg => {
                            HandleUpdateItems(msg);
                        });

                    // Add messages are dropped while m_isFetchingPage is set; the page handler
                    // clears that flag.
                    m_addSubscription = observer.Where<IItemAdded>(msg => msg.ParentItem != null &&
                        msg.ParentItem.getId() == m_parentItem.getId()).Subscribe(
                        msg => {
                            if (!m_isFetchingPage)
                            {
                                AddItems(msg.Items);
                            }
                        });

                    m_removeSubscription = observer.Where<IItemRemoved>(msg => msg.ParentItem != null &&
                        msg.ParentItem.getId() == m_parentItem.getId()).ObserveOnUIThread().Subscribe(
                        msg => {
                            RemoveItems(msg.RemovedItemIds);
                        });

                    // Not filtered by stream or parent, so any child-fetch error stops this
                    // stream's busy indicators.
                    m_errorSubscription = context.ItemsObserver.ObserveOnUIThread<IItemsGetChildrenError>().Subscribe(
                        msg =>
                        {
                            Loading = false;
                            Refreshing = false;
                            Info = msg.ErrorMessage;
                            UpdateInfo();
                        });
                }
            }


            // Request an update if the flag was set.
            if (m_needsRefresh)
            {
                // Runs only on the first attach after construction; later attaches keep the data
                // already loaded.
                Loading = true;
                    Task.Run( () => m_cancellable = m_refresh.Invoke());
                m_needsRefresh = false;
            }

        }

        /// <summary>
        /// A no-op when m_getSubscription is already null, so a second call does nothing.
        /// </summary>
        private void DetachObservers()
        {
            if (m_getSubscription != null)
            {
                m_getSubscription.Dispose();
                m_getSubscription = null;

                if (m_parentItem != null)
                {
                    m_updateSubscription.Dispose();
                    m_addSubscription.Dispose();
                    m_removeSubscription.Dispose();
                    m_errorSubscription.Dispose();

                    m_updateSubscription = null;
                    m_addSubscription = null;
                    m_removeSubscription = null;
                    m_errorSubscription = null;
                }
                else
                {
                    m_removeLocationSubscription.Dispose();
                    m_removeLocationSubscription = null;
                    m_addLocationSubscription.Dispose();
                    m_addLocationSubscription = null;
                }
            }
        }

        /// <summary>
        /// Cancels any pending fetch, releases each view model in Items and in m_itemVms, disposes
        /// the raw items and nulls the references. "Destroy" runs DetachObservers first because the
        /// subscription handlers dereference these fields.
        /// </summary>
        private void Release()
        {
            if (m_cancellable != null)
                m_cancellable.cancel();

            if (SelectedItems != null)
            {
                SelectedItems.ClearSilent();
                SelectedItems = null;
            }

            if (Items != null)
            {
                foreach (ItemViewModel vm in Items)
                {
                    vm.Release();
                }

                Items.ClearSilent();
                Items = null;
            }

            if (m_itemVms != null)
            {
                foreach (ItemViewModel vm in m_itemVms)
                {
                    vm.Release();
                }
                m_itemVms.Clear();
                m_itemVms = null;
            }


            m_parentItem = null;
            m_stream = null;

            if (m_commands != null)
            {
                m_commands.Clear();
                m_commands = null;
            }

            m_handler = null;
            ActionCommand = null;

            if (null != m_items)
            {
                foreach (IItem item in m_items)
                {
                    item.Dispose();
                }

                m_items.Clear();
                m_items = null;
            }
        }

        /// <summary>
        /// Evaluated lazily, so a command sees the selection as it is when it enumerates the
        /// result.
        /// </summary>
        IEnumerable<IItem> GetSelectedItems()
        {
            return Items.Where(vm => vm.Selected).Select(vm => vm.GetItem());
        }

        /// <summary>
        /// A blank name becomes "Untitled" plus the stream id. If the stream has an origin whose
        /// owner is known, the owner's name is prepended, so "Docs" with owner "Owner" becomes
        /// "(Owner) Docs " with a trailing space.
        /// </summary>
        private string FormatDisplayName(string name)
        {
			if( String.IsNullOrWhiteSpace( name ) )
			{
				name = String.Format("Untitled {0}",m_stream.getId());
			}

            IAppContext context = m_handler.GetContext();
            IBehaviorConsultant bc = context.BehaviorConsultant;

            // Extend the name to include the owner's email.  Check that the stream has an origin.
            SupportsHaveOrigin originOwner = bc.supportsHaveOrigin(m_stream);
            if (originOwner.first && originOwner.second != null )
            {
                IItem origin = originOwner.second.getOrigin();

                SupportsCanHaveOwner owner = bc.supportsCanHaveOwner(origin);
                if (owner.first && owner.second != null )
                {
                    string email = owner.second.getOwner().getDisplayName().std_str();
                    name = string.Format("({0}) {1} ", email, name);
                }
            }

            return name;
        }

        private void UpdateInfo()
        {
            // Also shows the no-items text when a filter hides every loaded item, because only the
            // visible count is checked.
            Info = Items.Count > 0 ? null : m_handler.GetNoItemsInfo();
        }
        
        /// <summary>
        /// Sends one reset for SelectedItems, which bulk selection and item removal need after
        /// their silent changes, and then re-enables the Favorite and Offline commands.
        /// </summary>
        private void UpdateState()
        {
            SelectedItems.ResetNotify();

            // Handle the first favorites command.
            if (m_commands.ContainsKey("Favorite"))
            {
                CommandViewModel favoriteCommand = m_commands["Favorite"];

                // A command whose Status equals its own key needs a non-empty selection; any other
                // status keeps it enabled.
                if ("Favorite".Equals(favoriteCommand.Status))
                {
                    favoriteCommand.Enabled = (SelectedItems.Count > 0);
                }
                else
                {
                    favoriteCommand.Enabled = true;
                }
            }

            if (m_commands.ContainsKey("Offline"))
            {
                CommandViewModel offlineCommand = m_commands["Offline"];

                if ("Offline".Equals(offlineCommand.Status))
                {
                    offlineCommand.Enabled = (SelectedItems.Count > 0);
                }
                else
                {
                    // The stream doesn't support remove operations, the remove command is always on and ready.
                    offlineCommand.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// m_selecting makes each item's selection callback use silent adds, so SelectedItems gets
        /// one reset in UpdateState instead of one notification per item.
        /// </summary>
        private void SelectAll()
        {
            m_selecting = true;
            foreach (ItemViewModel vm in Items)
            {
                if (!vm.Selected)
                {
                    vm.Selected = true;
                }
            }
            m_selecting = false;
            UpdateState();
        }

        // Stream items also need to respond to adds, Deletes, and updates.
        public void Deselect()
        {
            // Same silent bulk pattern as SelectAll, used for deselection and as the OnComplete of
            // every command.
            m_selecting = true;
            foreach (ItemViewModel vm in Items)
            {
                if (vm.Selected)
                {
                    vm.Selected = false;
                }
            }
            m_selecting = false;
            UpdateState();
        }

        /// <summary>
        /// The callback keeps SelectedItems in step with each view model's Selected flag. Outside
        /// bulk operations it notifies and refreshes the command state on every change.
        /// </summary>
        private ItemViewModel CreateItemViewModel( IItem item )
        {
            ItemViewModel itemVm = new ItemViewModel(this, m_handler.GetItemHandler(), item);

            itemVm.OnSelectionChanged = (vm, selected) =>
            {
                if (m_selecting)
                {
                    if (selected)
                    {
                        SelectedItems.AddSilent(vm);
                    }
                    else
                    {
                        SelectedItems.RemoveSilent(vm);
                    }
                }
                else
                {
                    if (selected)
                    {
                        SelectedItems.Add(vm);
                    }
                    else
                    {
                        SelectedItems.Remove(vm);
                    }
                    UpdateState();
                }
            };

            return itemVm;
        }

        /// <summary>
        /// Called from thread-pool handlers, so the work is posted to the UI context. A null list
        /// with the clear flag set leaves m_itemVms empty; for example, ShowItems with zero items
        /// clears the view.
        /// </summary>
        private void SetViewModelsToView(List<ItemViewModel> vms)
        {
            // Consolidate updates on the UI thread to avoid modification problems
            // when enumerating the list during binding callbacks.
            DispatcherObservable.GetUIContext().Post(arg =>
            {
                if (m_clearItemVms)
                {
                    m_itemVms.Clear();
                    m_clearItemVms = false;
                }

                if (vms != null)
                {
                    m_itemVms.AddRange(vms);
                }
                
                Loading = false;
                Refreshing = false;

                // Items is rebuilt from m_itemVms only here, through ApplyFilter.
                ApplyFilter();
                UpdateInfo();
            }, null);
        }

        /// <summary>
        /// While more pages remain, sorting only the loaded items would leave the unloaded pages
        /// out, so it rebuilds the query and reloads from the first page. When everything is
        /// loaded, it sorts m_itemVms in the background and filters again.
        /// </summary>
        private async void ApplyUpdatedSort()
        {
            if (null != m_nextPageCursor)
            {
                BuildSortQuery(m_sortingOptions);
                ReloadItems();
                // Set after ReloadItems, because ReloadItems returns early when Loading is already
                // true.
                Loading = true;
            }
            else
            {
                if (Items.Count == 0)
                {
                    return;
                }

                Sorting = true;
                await SortItemVms();
                ApplyFilter();
                Sorting = false;
            }
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on DisplayName. Items is rebuilt from
        /// m_itemVms with one reset.
        /// </summary>
        private void ApplyFilter()
        {
            List<ItemViewModel> filtered = m_itemVms;

            bool haveFilter = !string.IsNullOrEmpty(m_filter);
            if (haveFilter)
            {
                string filter = m_filter.ToLower();
                filtered = m_itemVms.Where(itemVm => itemVm.DisplayName.ToLower().Contains(filter)).ToList();
            }
            else
            {
                FilterEnd = false;
            }

            Items.ClearSilent();
            Items.AddRangeSilent(filtered);
            Items.ResetNotify();

            // While pages remain, each filtered pass requests another page, and that page's
            // AddItems ends up back here. The chain continues until the cursor is null, when
            // FilterEnd becomes true; for example, with three pages and the filter "rep", all
            // three pages load.
            if (haveFilter)
            {
                if (null != m_nextPageCursor)
                {
                    FilterEnd = false;
                    LoadNextPage();
                }
                else
                {
                    FilterEnd = true;
                }
            }

            UpdateInfo();
        }

		/// <summary>
		/// Makes a new view model for every raw item, including ones already shown, and records
		/// each id once. Every caller sets m_clearItemVms first, so the result replaces m_itemVms.
		/// </summary>
		private void AddItems()
        {
            List<ItemViewModel> list = null;

            if ( m_items.Any() )
            {
                list = new List<ItemViewModel>();

                m_items.ForEach(item =>
                {
                    int id = item.getId();
                    if (!m_itemIds.Contains(id))
                    {
                        m_itemIds.Add(id);
                    }

                    list.Add(CreateItemViewModel( item ));
                });
            }

            SetViewModelsToView(list);

        }

        // Filter the item stream up to bail early much earlier.
        private IList<IItem> StreamFilteredItems(IEnumerable<IItem> items)
        {
            // Works on a copy, so the caller's sequence is left unchanged.
            List<IItem> filtered = items.ToList();
            filtered.RemoveAll(item => m_handler.FilterOut(item));
            return filtered;
        }

		/// <summary>
		/// Replaces m_items with the new result but skips the rebuild when its id sequence equals
		/// the visible Items. For example, ids [4,7,9] against shown [4,7,9] only clear the busy
		/// flags, while [4,9,7] rebuilds.
		/// </summary>
		private void ShowItems(IItem parentItem, IEnumerable<IItem> items)
        {
            UpdateParent(parentItem);

            m_items = StreamFilteredItems(items);
            bool updateView = true;

            int streamItemCount = m_items.Count;

            // The comparison is made against the filtered Items, so with an active filter the
            // counts usually differ and a rebuild follows.
            if (streamItemCount > 0 && streamItemCount == Items.Count)
            {
                updateView = false;
                for (int i = 0; i < streamItemCount; i++)
                {
                    int itemId = m_items[i].getId();
                    ItemViewModel itemVm = Items[i];

                    if (itemVm == null || itemVm.GetItem().getId() != itemId)
                    {
                        updateView = true;
                        break;
                    }
                }
            }

            if (updateView)
            {
                m_clearItemVms = true;
                AddItems();
                // The old selection points at view models that are being replaced, so it is
                // dropped without notification before UpdateState.
                SelectedItems.ClearSilent();
                UpdateState();
            }
            else
            {
                Loading = false;
                Refreshing = false;
            }
        }

        /// <summary>
        /// Three paths: with no list yet it adopts the items and rebuilds; a single item is
        /// inserted at its sorted position; several items are appended in arrival order and
        /// everything is rebuilt.
        /// </summary>
        private void AddItems(IEnumerable<IItem> items)
        {
            // Filter the item stream up to bail early much earlier.
            IList<IItem> filtered = StreamFilteredItems(items);

            if (null == m_items)
            {
                m_items = filtered;
                m_clearItemVms = true;
                AddItems();
                return;
            }

            if (filtered.Count <= 0)
            {
                return;
            }
            else if (filtered.Count == 1)
            {
                IItem item = filtered[0];
                int itemId = item.getId();
                if (!m_itemIds.Contains(itemId))
                {
                    m_itemIds.Add(itemId);
                }

                m_items.Add(item);
                // The list is sorted with the current options and reassigned; the index is read
                // afterwards. For example, with ascending names [A, C], adding B gives index 1.
                m_items = SortItems(m_items);
                int index = m_items.IndexOf(item);

                if (index >= 0)
                {
                    lock (m_vmLock)
                    {
                        // Consolidate updates on the UI thread to avoid modification problems
                        // when enumerating the list during binding callbacks.
                        DispatcherObservable.GetUIContext().Post(arg =>
                        {
                            ItemViewModel vm = CreateItemViewModel(item);
                            // Math.Min keeps the insert in range when m_itemVms is shorter than
                            // m_items.
                            m_itemVms.Insert(Math.Min(index, m_itemVms.Count), vm);

                            int validInsertionIndex = ValidateInsertionIndex(index);
                            if (index == Items.Count - 1)
                            {
                                Items.Add(vm);
                            }
                            else
                            {
                                Items.Insert(validInsertionIndex, vm);
                            }

                            Loading = false;
                            Refreshing = false;

                            // ApplyFilter then rebuilds Items from m_itemVms, so the filter
                            // applies to the new item too.
                            ApplyFilter();
                            UpdateInfo();
                        }, null);
                    }
                }
                return;
            }

            foreach (IItem item in filtered)
            {
                m_items.Add(item);
            }

            m_clearItemVms = true;
            AddItems();
        }
        /// <summary>
        /// Clamps into the range 0 to Items.Count: with 3 items, index 5 becomes 3, and with no
        /// items any index becomes 0.
        /// </summary>
        private int ValidateInsertionIndex(int index)
        {
            if(Items.Count == 0)
            {
                return 0;
            }

            if (index < Items.Count)
            {
                return index;
            }

            return Items.Count;
        }

        private void RootStreamHandleItemsRemoved(IItemRemoved msg)
        {
            // Filter out those items not loaded in our stream -- null parent is assumed to be root item.
            // Ensure that at least one removed item from our stream
            List<int> filteredList = msg.RemovedItemIds.Where(removedId => m_itemIds.Contains(removedId)).ToList();
            if (filteredList.Count > 0)
            {
                RemoveItems(filteredList);
            }
        }

        private void RemoveItems( IEnumerable<int> ids)
        {
            // Does nothing while no items are visible.
            if (Items == null || !Items.Any())
            {
                return;
            }

            lock (m_vmLock)
            {
                // View models are looked up in the visible Items, while RemoveItem purges the raw
                // list and the id set for every id.
                foreach (int id in ids)
                {
                    // Remove matching item view model.
                    ItemViewModel vm = Items.FirstOrDefault(r => r.GetItem().getId() == id);
                    if (vm != null)
                    {
                        m_itemVms.Remove(vm);
                        Items.RemoveSilent(vm);
                        SelectedItems.RemoveSilent(vm);
                    }

                    // Remove matching mail item.
                    RemoveItem( id );
                }
            }

            // One reset after all the silent removals; then the command state and info text are
            // refreshed.
            Items.ResetNotify();
            UpdateState();
            UpdateInfo();
        }
		
		private void RemoveItem( int id)
        {
            if( m_items == null || !m_items.Any())
			{
				return;
			}
			
			// Walks backwards so RemoveAt does not shift entries not yet checked, and removes
			// every entry with that id.
			for( int index = m_items.Count - 1; index >= 0; --index )
			{
				IItem item = m_items[ index ];  
				if (item.getId() == id)
				{
					m_itemIds.Remove(item.getId());
					m_items.RemoveAt(index);
				}
			}
        }

        /// <summary>
        /// For this parent, known items are updated and unknown ones (moved in) are added. For
        /// another parent, items known here have moved out and are removed. Before the first load
        /// only in-place updates are possible.
        /// </summary>
        private void HandleUpdateItems(IItemUpdated msg)
        {
            int currentParentItemId = m_parentItem.getId();
            int incomingMessageParentId = msg.ParentItem.getId();
            IEnumerable<IItem> items = msg.Items;

            if (incomingMessageParentId == currentParentItemId)
            {
                if (m_items != null)
                {
                    UpdateAndMoveItemsIn(items);
                }
                else
                {
                    UpdateItems(items);
                }
            }
            else if (m_items != null )
            {
                MoveItemsOut(items);
            }
        }

        private void UpdateItems( IEnumerable<IItem> items)
        {
            if (Items == null || !Items.Any())
            {
                return;
            }

            foreach (var item in items)
            {
                int id = item.getId();

                ItemViewModel vm = Items.FirstOrDefault(r => r.GetItem().getId() == id);
                if (vm != null)
                {
                    vm.SetItem(item);
                }
            }
        }

        private void UpdateAndMoveItemsIn(IEnumerable<IItem> items)
        {
            List<IItem> addedItems = new List<IItem>();
            List<IItem> updatedItems = new List<IItem>();

            foreach (var item in items)
            {
                int id = item.getId();

                // Items with id -1 are skipped entirely.
                if (id != -1)
                {
                    if (m_itemIds.Contains(id))
                    {
                        updatedItems.Add(item);
                    }
                    else
                    {
                        addedItems.Add(item);
                    }
                }
            }
            
            // Additions go through AddItems and its sorted insert or rebuild; updates only replace
            // the item inside existing view models.
            AddItems(addedItems);
            UpdateItems(updatedItems);
        }

        private void MoveItemsOut(IEnumerable<IItem> items)
        {
            int currentParentItemId = m_parentItem.getId();

            List<int> removedIds = new List<int>();

            foreach (var item in items)
            {
                int id = item.getId();
                // The current parent's own id is excluded, so an update naming it never counts as
                // a removal.
                if ( id != currentParentItemId )
                {
                    if ( m_itemIds.Contains(id))
                    {
                        removedIds.Add(id);
                    }
                }
            }

            if (removedIds.Count > 0)
            {
                RemoveItems(removedIds );
            }
        }

        /// <summary>
        /// Uses the current sorting options.
        /// </summary>
        private List<IItem> SortItems(IList<IItem> items)
        {
            return SortItems(items, m_sortingOptions.Criteria, m_sortingOptions.Order);
        }
        
        private List<IItem> SortItems(IList<IItem> items, ItemFilter.SortBy sortBy, ItemFilter.SortOrder order)
        {
            return order == ItemFilter.SortOrder.Ascending
                ? m_itemFilter.SortAscending(items, sortBy)
                : m_itemFilter.SortDescending(items, sortBy);
        }

        /// <summary>
        /// Runs on the thread pool under m_vmLock and reassigns m_itemVms to the sorted result;
        /// Items is unchanged until the caller runs ApplyFilter.
        /// </summary>
        private async Task SortItemVms()
        {
            await Task.Run(() =>
            {
                lock (m_vmLock)
                {
                    m_itemVms = m_sortingOptions.Order == ItemFilter.SortOrder.Ascending
                        ? m_itemFilter.SortAscending(m_itemVms, m_sortingOptions.Criteria)
                        : m_itemFilter.SortDescending(m_itemVms, m_sortingOptions.Criteria);
                }
            });
        }

        /// <summary>
        /// The DisplayName setter does not notify, so the event is raised here; the icon is
        /// recomputed because it depends on the name.
        /// </summary>
        public void UpdateDisplayName(string displayName)
        {
            DisplayName = FormatDisplayName(displayName);
            SetIcon();
            FirePropertyChanged("DisplayName");
        }

        /// <summary>
        /// ShowItems calls this with each result's parent, which is null for root streams.
        /// </summary>
        public void UpdateParent(IItem parentItem)
        {
            m_parentItem = parentItem;
            UpdateCanAddItems();
        }

        public IItem GetParentItem()
        {
            return m_parentItem;
        }

        private void UpdateCanAddItems()
        {
            // "Available" when adding is supported and the capability object exists, "Supported"
            // when it is supported without one, and "Unsupported" otherwise, including a null
            // parent or a released handler.
            if (m_parentItem != null && m_handler != null)
            {
                SupportsCanAddItemsTo canAddItemsTo = m_handler.GetContext().BehaviorConsultant.supportsCanAddItemsTo(m_parentItem);
                if (canAddItemsTo.first )
                {
                    if(canAddItemsTo.second != null)
                    {
                        CanAddItems = "Available";

                        return;
                    }

                    CanAddItems = "Supported";
                    return;
                }
            }
            CanAddItems = "Unsupported";
        }

        public IItemStream GetItemStream()
        {
            return m_stream;
        }

		#region INotifyProperty members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local so that an unsubscribe between the check and the call
        /// cannot null it; every call in this class passes the name explicitly.
        /// </summary>
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
		#endregion
    }
}

/*
 * Hosts a folder tree whose state lives in a view model fetched from the control's resources.
 * Static callbacks push dependency-property changes into the view model. The view model's
 * PropertyChanged and custom events flow back into those properties and are re-raised as this
 * control's own events. Right-clicking a node builds a context menu on the spot, and its clicks
 * are broadcast as ViewMessenger messages rather than handled here. Loading clears the item-view
 * cache and rebuilds the tree; unloading clears it again, detaches every view-model handler and
 * releases the view model. After the tree loads, an idle-priority timer scrolls to JumpToNode and
 * only then marks the view model initialized, which is what IsLoading reports.
 */
using Galsarel.General.Controls;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.MessengerArgs;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Galsarel.General.UI.Controls
{
    /// <summary>
    /// Interaction logic for LocationPicker.xaml
    /// </summary>
    public partial class LocationPicker : UserControl
    {
        #region Ivars        
        /// <summary>
        /// View model shared with the XAML through the LocationPickerVM resource, assigned in the
        /// constructor right after InitializeComponent; every property callback and handler below
        /// reads or writes it.
        /// </summary>
        public LocationPickerVM m_vm;

        /// <summary>
        /// Set while OnPreviewMouseRightButtonDown builds a menu, so a right-click that arrives in
        /// that time returns at once instead of starting a second menu build.
        /// </summary>
        bool _isRetrievalOfViewsInProgress;

        /// <summary>
        /// Match predicate handed to ScrollItemIntoView in dispatcherTimer_Tick: a is an item from
        /// the tree and b the target Guid. It returns true only when a is a LocationTagData whose
        /// ContentItem has that ID; any other item, or one with no ContentItem, never matches.
        /// </summary>
        bool TreeViewItemComparer(object a, object b)
        {
            if (a is LocationTagData && ((LocationTagData)a).ContentItem != null)
            {
                Guid guidA = ((LocationTagData)a).ContentItem.ID;
                Guid guidB = (Guid)b;

                return guidA == guidB;
            }
            return false;
        }
        #endregion

        #region Ctor
        public LocationPicker()
        {
            // Runs first so that resources declared in the XAML exist before FindResource looks up
            // the view model.
            InitializeComponent();

            //Get teh viewmodel
            m_vm = (LocationPickerVM)this.FindResource("LocationPickerVM");
            // Starts uninitialized, so IsLoading reports true until dispatcherTimer_Tick sets this
            // after the tree has scrolled to JumpToNode.
            m_vm.IsInitialized = false;
            m_vm.ParentDispatcher = this.Dispatcher;
            // At this point the property usually still holds its default of true;
            // UserControl_Loaded copies it again once XAML and binding values have applied.
            m_vm.IsSearchEnabled = IsSearchEnabled;

            //Setup events
            m_vm.Collapsed += new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_Collapsed);
            // These subscriptions mirror the removals in UserControl_Unloaded; a handler added
            // here without a matching removal there stays attached to the view model after unload.
            m_vm.Expanded += new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_Expanded);

            m_vm.SelectionChanged += new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_SelectionChanged);
            m_vm.SearchTextChanged += new EventHandler<string>(m_vm_SearchTextChanged);
            m_vm.BusyStateChanged += new EventHandler<bool>(m_vm_BusyStateChanged);
            m_vm.SearchStateChanged += new EventHandler<bool>(m_vm_SearchStateChanged);
            // PropertyChanged carries view-model changes back into the dependency properties
            // through m_vm_PropertyChanged.
            m_vm.PropertyChanged += m_vm_PropertyChanged;
        }

        /// <summary>
        /// Re-raises the view model's busy flag as BusyStateChanged and switches the cursor: true
        /// gives Cursors.Wait, false gives Cursors.Arrow.
        /// </summary>
        void m_vm_BusyStateChanged(object sender, bool e)
        {
            if (BusyStateChanged != null)
                BusyStateChanged.Invoke(this, e);

            // Dispatcher.Invoke runs the cursor change on this control's UI thread and blocks
            // until it is done, so the change applies whichever thread raised the view-model
            // event.
            this.Dispatcher.Invoke((Func<Cursor>)delegate
                {
                    return this.Cursor = (e) ? Cursors.Wait : Cursors.Arrow;
                });
        }

        /// <summary>
        /// Forwards the view model's search state unchanged, with this control as sender.
        /// </summary>
        void m_vm_SearchStateChanged(object sender, bool e)
        {
            if (SearchStateChanged != null)
                SearchStateChanged.Invoke(this, e);
        }
        #endregion

        #region Events
        /// <summary>
        /// The folder events carry the ContentItem of the LocationTagData the view model reported,
        /// not the tag data itself; the bool events pass the view model's flags through as they
        /// are.
        /// </summary>
        public event EventHandler<IContentItem> FolderSelected;
        public event EventHandler<IContentItem> FolderExpanded;
        public event EventHandler<IContentItem> FolderCollapsed;
        public event EventHandler<bool> BusyStateChanged;
        public event EventHandler<bool> SearchStateChanged;
        #endregion

        #region Dependency property definitions
        /// <summary>
        /// Title
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(LocationPicker),
                                                                                                  new FrameworkPropertyMetadata(string.Empty,
                                                                                                  new PropertyChangedCallback(TitleChangedCallback)));

        /// <summary>
        /// Copied into m_vm.Title by TitleChangedCallback and copied back from the view model in
        /// m_vm_PropertyChanged.
        /// </summary>
        [Bindable(true), Category("Content")]
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// SearchText
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(LocationPicker),
                                                                                                    new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                    new PropertyChangedCallback(SearchTextChangedCallback)));

        /// <summary>
        /// Two-way by default; written by m_vm_SearchTextChanged when the view model reports new
        /// text. Its changed callback is empty, so setting this property doesn't reach the view
        /// model.
        /// </summary>
        [Bindable(true), Category("Content")]
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }
        /// <summary>
        /// Selection
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(IContentItem), typeof(LocationPicker),
                                                                                                  new FrameworkPropertyMetadata(null,
                                                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                  new PropertyChangedCallback(SelectionChangedCallback)));

        /// <summary>
        /// SearchHint
        /// </summary>
        public static readonly DependencyProperty SearchHintProperty = DependencyProperty.Register("SearchHint", typeof(string), typeof(LocationPicker),
                                                                                                   new FrameworkPropertyMetadata(string.Empty,
                                                                                                   FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                   new PropertyChangedCallback(SearchHintChangedCallback)));


        [Bindable(true), Category("Content")]
        public string SearchHint
        {
            get { return (string)GetValue(SearchHintProperty); }
            set { SetValue(SearchHintProperty, value); }
        }


        /// <summary>
        /// Copied into m_vm.Root by RootChangedCallback and back from the view model when it raises
        /// a "Root" change.
        /// </summary>
        [Bindable(true), Category("Content")]
        public IContentItem Root
        {
            get { return (IContentItem)GetValue(RootProperty); }
            set { SetValue(RootProperty, value); }
        }

        /// <summary>
        /// Root
        /// </summary>
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(IContentItem), typeof(LocationPicker),
                                                                 new FrameworkPropertyMetadata(null,
                                                                 FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                 new PropertyChangedCallback(RootChangedCallback)));


        /// <summary>
        /// IncludeRoot
        /// </summary>
        public static readonly DependencyProperty IncludeRootProperty = DependencyProperty.Register("IncludeRoot", typeof(bool), typeof(LocationPicker),
                                                                                                    new FrameworkPropertyMetadata(false,
                                                                                                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                    new PropertyChangedCallback(IncludeRootChangedCallback)));


        [Bindable(true), Category("Content")]
        public bool IncludeRoot
        {
            get { return (bool)GetValue(IncludeRootProperty); }
            set { SetValue(IncludeRootProperty, value); }
        }
        /// <summary>
        /// Two-way by default, so a bound source sees the folder picked in the tree:
        /// m_vm_SelectionChanged and m_vm_PropertyChanged copy m_vm.Selection here, and
        /// SelectionChangedCallback pushes outside changes to the view model.
        /// </summary>
        [Bindable(true), Category("Content")]
        public IContentItem Selection
        {
            get { return (IContentItem)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        /// <summary>
        /// ErrorMessage
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(LocationPicker),
            new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Has no changed callback, and nothing in this class reads or writes it.
        /// </summary>
        [Bindable(true), Category("Content")]
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// SelectColor
        /// </summary>
        public static readonly DependencyProperty SelectColorProperty = DependencyProperty.Register("SelectColor ", typeof(SolidColorBrush), typeof(LocationPicker),
            new FrameworkPropertyMetadata(null, SelectColorChangedCallback));


        [Bindable(true), Category("Content")]
        public SolidColorBrush SelectColor
        {
            get { return (SolidColorBrush)GetValue(SelectColorProperty); }
            set { SetValue(SelectColorProperty, value); }
        }

        /// <summary>
        /// ShowStreams
        /// </summary>
        public static readonly DependencyProperty ShowStreamsProperty = DependencyProperty.Register("ShowStreams", typeof(bool), typeof(LocationPicker),
            new FrameworkPropertyMetadata(true, ShowStreamsChangedCallback));


        /// <summary>
        /// Defaults to true; ShowStreamsChangedCallback copies each change into the view model, but
        /// no change is copied back.
        /// </summary>
        [Bindable(true), Category("Content")]
        public bool ShowStreams
        {
            get { return (bool)GetValue(ShowStreamsProperty); }
            set { SetValue(ShowStreamsProperty, value); }
        }
        /// <summary>
        /// IsSearchEnabled
        /// </summary>
        public static readonly DependencyProperty IsSearchEnabledProperty = DependencyProperty.Register("IsSearchEnabled", typeof(bool), typeof(LocationPicker),
            new FrameworkPropertyMetadata(true, IsSearchEnabledChangedCallback));


        /// <summary>
        /// Defaults to true and reaches the view model three times: in the constructor, on each
        /// change, and again on Loaded.
        /// </summary>
        [Bindable(true), Category("Content")]
        public bool IsSearchEnabled
        {
            get { return (bool)GetValue(IsSearchEnabledProperty); }
            set { SetValue(IsSearchEnabledProperty, value); }
        }

        /// <summary>
        /// Plain CLR property, not a dependency property, so it can't be a binding target. Reads
        /// and writes go straight to the view model, and this class scrolls to it only in
        /// dispatcherTimer_Tick.
        /// </summary>
        public Guid JumpToNode
        {
            get { return m_vm.JumpToNode; }
            set { m_vm.JumpToNode = value; }
        }



        #endregion

        #region Dependency property changed callbacks
        /// <summary>
        /// Each callback copies the new value into the matching view-model property, reading it
        /// through the CLR wrapper rather than e.NewValue. d is a LocationPicker because each
        /// property is registered with LocationPicker as owner.
        /// </summary>
        static void TitleChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.Title = c.Title;
        }

        /// <summary>
        /// Nothing is forwarded: search text flows from the view model into this property, through
        /// m_vm_SearchTextChanged, and not back.
        /// </summary>
        static void SearchTextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        static void SearchHintChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.SearchHint = c.SearchHint;
        }

        static void SelectionChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.Selection = c.Selection;
        }

        static void RootChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.Root = c.Root;
        }

        static void IncludeRootChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.IncludeRoot = c.IncludeRoot;
        }
        static void SelectColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.SelectColor = c.SelectColor;
        }
        static void ShowStreamsChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.ShowStreams = c.ShowStreams;
        }
        static void IsSearchEnabledChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as LocationPicker;
            c.m_vm.IsSearchEnabled = c.IsSearchEnabled;
        }
        #endregion

        #region Property change notification
        /// <summary>
        /// Copies view-model changes into the matching dependency properties. Setting a dependency
        /// property to the value it already holds fires no changed callback, so a value pushed into
        /// the view model by a callback and echoed back here stops after one round. Other names,
        /// such as ShowStreams or IsSearchEnabled, are not copied back.
        /// </summary>
        private void m_vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Title":
                    this.Title = m_vm.Title;
                    break;
                case "SearchHint":
                    this.SearchHint = m_vm.SearchHint;
                    break;
                case "Selection":
                    this.Selection = m_vm.Selection;
                    break;
                case "Root":
                    this.Root = m_vm.Root;
                    break;
                case "IncludeRoot":
                    this.IncludeRoot = m_vm.IncludeRoot;
                    break;
                case "SelectColor":
                    this.SelectColor = m_vm.SelectColor;
                    break;
            }
        }
        #endregion

        #region Helpers

        /// <summary>

        /// Walks up the visual tree starting with the given DependencyObject, until it finds the type that we are looking for.

        /// </summary>

        /// <param name="startObject">The object to start at (this should usually be the object that is given

        /// to you from some type of event, such as the e.OriginalSource property from a RoutedEventArgs class.</param>

        /// <param name="type">The type that we are looking for.</param>

        /// <returns>An instance of the object that we are looking for, or null if it is not found.</returns>

        private static DependencyObject GetDependencyObjectFromVisualTree(DependencyObject startObject, Type type)
        {

            //Walk the visual tree to get the parent(ItemsControl)

            //of this control

            DependencyObject parent = startObject;

            // The start object is tested first, so a click directly on a TreeViewItem returns that
            // item. Otherwise each pass climbs one VisualTreeHelper parent until a match or the
            // top of the tree, where the parent is null.
            while (parent != null)
            {

                if (type.IsInstanceOfType(parent))

                    break;

                else

                    parent = VisualTreeHelper.GetParent(parent);

            }



            // Null when no element on the path has the requested type, or when startObject was
            // null.
            return parent;

        }
        #endregion


        /// <summary>
        /// Builds a fresh context menu for the right-clicked folder on each right-click, in the
        /// preview phase before the menu would open, and assigns it to the sender TreeViewItem.
        /// Special folders, streams, links, accounts, non-folders and nodes without a Community
        /// entry get nothing assigned, so they keep any ContextMenu they already had.
        /// </summary>
        private void OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (this._isRetrievalOfViewsInProgress)
                return;

            this._isRetrievalOfViewsInProgress = true;

            // e.Source may be an element inside the item's template, so the visual tree is climbed
            // to the enclosing TreeViewItem.
            TreeViewItem treeViewItem =

                                GetDependencyObjectFromVisualTree(e.Source as DependencyObject,
                                typeof(TreeViewItem)) as TreeViewItem;

            treeViewItem.Focus();

            LocationTagData data = treeViewItem.DataContext as LocationTagData;

            if (data != null && data.ContentItem != null)
            {
                //Data isn't null, so first check to see if it is one of our special folders. If so we won't show
                //the context menu because we don't allow changes to sync and unsync of those folders in the live environment.
                //If it isn't one of the special folders, (but is a folder) we'll show down the context menu.
                if (!data.ContentItem.IsSpecialFolder &&

                    !data.ContentItem.IsStream &&

                    !data.ContentItem.IsLink &&

                    !data.ContentItem.IsAccount &&

                    data.ContentItem.IsFolder &&

                     //Doing this because a user could have multiple licenses/domains. This functionality only
                     //applies to the community domain anyway...
                     data.ContentItem.Contains(StorageTypes.Community))
                {
                    // Community store ID as an int; its string form becomes each menu item's Tag,
                    // e.g. 42 gives "42", which the click handlers send on or parse back.
                    int storeItemId = (int)data.ContentItem[StorageTypes.Community].StoreItemID;

                    ContextMenu cm = new ContextMenu();

                    //Refresh
                    MenuItem syncMenuItem = new MenuItem();
                    syncMenuItem.Header = Strings.Button_SyncAccount;
                    syncMenuItem.Icon = new System.Windows.Controls.Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Galsarel.General;component/Graphics/png/sync-16.png")) };
                    syncMenuItem.Tag = storeItemId.ToString();
                    syncMenuItem.Click += new RoutedEventHandler(MnuItemRefresh_Click);
                    cm.Items.Add(syncMenuItem);

                    // The Search entry depends on the node's own IsSearchEnabled flag.
                    if (data.IsSearchEnabled)
                    {
                        // Search
                        MenuItem searchMenuItem = new MenuItem();
                        searchMenuItem.Header = Strings.Button_Search;
                        searchMenuItem.Icon = new System.Windows.Controls.Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Galsarel.General;component/Graphics/png/search-16.png")) };
                        searchMenuItem.Tag = storeItemId.ToString();
                        searchMenuItem.Click += new RoutedEventHandler(MnuItemSearch_Click);
                        cm.Items.Add(searchMenuItem);
                    }

                    //Views
                    if (!data.ContentItem.IsRoot && data.ContentItem[StorageTypes.Community].EverCanUploadTo)
                    {
                        // The semaphore is reset before GetViewsForSP is broadcast, so a true set
                        // by the reply can't be overwritten afterward. The code then waits with
                        // the argument 3 before reading the cached view list for storeItemId.
                        ItemViewCacheManager.Instance.SetWaitSemaphore(false);
                        ViewMessenger.BroadcastAndWait(ViewMessage.GetViewsForSP, data.ContentItem, ViewTarget.Notifier);
                        ItemViewCacheManager.Instance.WaitForSemaphoreTrue(3);
                        string viewStr = ItemViewCacheManager.Instance.GetItemViewList(storeItemId);
                        // Splitting on both CR and LF with empty entries removed gives one entry
                        // per line. For example, "7\tDefault\tAll\r\n8\t\tMine" gives two entries,
                        // and an empty list gives none.
                        string[] splits = viewStr.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                        // Counts the lines handled so an empty list can be given a placeholder
                        // below.
                        int viewListCount = 0;
                        // Sub menu item  Shared with Sync 
                        MenuItem changeViewMenuItem = new MenuItem();
                        changeViewMenuItem.Header = Strings.Button_ChangeView;
                        changeViewMenuItem.Icon = new System.Windows.Controls.Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Galsarel.General;component/Graphics/png/change-sp-view-16.png")) };
                        changeViewMenuItem.Tag = storeItemId.ToString();
                        changeViewMenuItem.Click += new RoutedEventHandler(Mi_Click);


                        foreach (string s in splits)
                        {
                            ++viewListCount;
                            // Fields are tab-separated: 0 is the numeric view ID, 1 equals
                            // "Default" for the default view, 2 is the display name.
                            // "7\tDefault\tAll" gives view 7, default, named All. A line with
                            // fewer than three fields, or a non-numeric ID, throws here.
                            string[] viewFields = s.Split('\t');
                            int viewId = Convert.ToInt32(viewFields[0]);
                            bool isDefaultView = viewFields[1] == "Default";

                            string viewName = viewFields[2];

                            // Sub sub menu item
                            MenuItem viewMenuItem = new MenuItem();
                            viewMenuItem.Header = viewName;
                            // A view item's Tag is "storeItemId\tviewId", for example "42\t7",
                            // while changeViewMenuItem's Tag is just "42". Mi_Click forwards whichever Tag it
                            // gets without parsing it.
                            viewMenuItem.Tag = storeItemId.ToString() + '\t' + viewId.ToString();
                            //If the folder is no longer sync-ed to mobile, while this context menu is opened
                            //then this handler will notice the folder is no longer available in the collection.
                            //This can happen if they Unsync a folder from the Mobile tab while this context menu
                            //is opened.
                            viewMenuItem.Click += new RoutedEventHandler(Mi_Click);
                            changeViewMenuItem.Items.Add(viewMenuItem);
                        }
                        //If we have not found any view items
                        if (viewListCount == 0)
                        {
                            // With no views, the submenu still opens and shows a disabled
                            // placeholder instead of being empty.
                            MenuItem viewMenuItem = new MenuItem();
                            viewMenuItem.Header = Strings.Message_RetrievingViews;
                            viewMenuItem.IsEnabled = false;
                            changeViewMenuItem.Items.Add(viewMenuItem);
                        }

                        cm.Items.Add(changeViewMenuItem);
                    }

                    //Only show the context menu if we're not on the black list item,
                    //because there are not items (excluding the remove item) for the 
                    //black list item that can be edited from the context menu.
                    if (storeItemId > -500000)
                    {
                        //First remove any context menu for this content item before binding to the one we've built.
                        ((TreeViewItem)sender).ContextMenu = cm;
                    }
                }
            }
            // Cleared once the menu has been assigned or skipped, so the next right-click can
            // build a menu again.
            this._isRetrievalOfViewsInProgress = false;
        }

        /// <summary>
        /// Scrolls a newly selected TreeViewItem into view. Marking the event handled stops it from
        /// bubbling to ancestor items, which would otherwise run this handler too and be brought
        /// into view themselves.
        /// </summary>
        private void OnTreeViewSelectedItemChanged(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            if (item != null)
            {
                item.BringIntoView();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Collects descendant folder IDs depth-first, adding a folder's subfolders before the
        /// folder itself. If ci has child A, A has B and B has C, the list gets C, B, A; ci's own
        /// ID is not added.
        /// </summary>
        private void AddFolderChildrenToList(List<Guid> idList, IContentItem ci)
        {
            foreach (IContentItem childFolder in ci.ChildFolders)
            {
                if (childFolder.ChildFolders.Count > 0)
                {
                    AddFolderChildrenToList(idList, childFolder);
                }

                idList.Add(childFolder.ID);
            }
        }

        /// <summary>
        /// Sends the menu item's Tag, the store ID string, to the tree view as a
        /// MobileFolderRefresh message.
        /// </summary>
        private void MnuItemRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem)
            {
                MenuItem mnu = sender as MenuItem;

                if (mnu != null)
                {
                    ViewMessenger.BroadcastAndWait(ViewMessage.MobileFolderRefresh, mnu.Tag, ViewTarget.TreeView);
                }
            }
        }

        /// <summary>
        /// Shared by the context-menu Search entry and a button whose DataContext is a
        /// LocationTagData; both paths broadcast PerformSearch with a store ID and the window that
        /// owns this control.
        /// </summary>
        private void MnuItemSearch_Click(object sender, RoutedEventArgs e)
        {
            // Allow searching with the context menu
            if (sender is MenuItem)
            {
                MenuItem mnu = sender as MenuItem;

                if (mnu != null)
                {
                    Window parentWindow = Window.GetWindow(this);

                    int storeItemId = -1;
                    // The Tag string is parsed back to the int it was built from; a Tag that
                    // doesn't parse sends nothing.
                    if (int.TryParse(mnu.Tag.ToString(), out storeItemId))
                    {
                        ViewMessenger.Broadcast(ViewMessage.PerformSearch, new SearchForLocationsArgs(storeItemId, parentWindow), ViewTarget.TreeView);
                        parentWindow = null;
                    }
                }
            }
            // Allow searching with the right arrow button
            else if (sender is System.Windows.Controls.Button && ((Button)sender).DataContext is LocationTagData)
            {
                // Any exception while reading the ID or broadcasting is logged and swallowed.
                try
                {
                    LocationTagData data = (sender as Button).DataContext as LocationTagData;
                    if (data != null && data.ContentItem != null)
                    {
                        int storeItemId = (int)data.ContentItem[StorageTypes.Community].StoreItemID;

                        // The button path searches only positive IDs, while the menu path sends
                        // any ID that parses.
                        if (storeItemId > 0)
                        {
                            Window parentWindow = Window.GetWindow(this);

                            ViewMessenger.Broadcast(ViewMessage.PerformSearch, new SearchForLocationsArgs(storeItemId, parentWindow), ViewTarget.TreeView);
                            parentWindow = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LocalLogger.Instance.Error(ex, "Unable to bind to the selected tree node from which to start a search. ", new object[0]);
                }
            }
        }

        private void Mi_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mnu = sender as MenuItem;
            if (mnu != null)
            {
                // Sends SyncFolder with the Tag to both the settings control and the tree view.
                ViewMessenger.BroadcastAndWait(ViewMessage.SyncFolder, mnu.Tag, ViewTarget.SettingsUserControl, ViewTarget.TreeView);
            }
        }

        void m_vm_Expanded(object sender, LocationTagData e)
        {
            if (FolderExpanded != null)
                FolderExpanded.Invoke(this, e.ContentItem);
        }

        void m_vm_Collapsed(object sender, LocationTagData e)
        {
            if (FolderCollapsed != null)
                FolderCollapsed.Invoke(this, e.ContentItem);
        }

        void m_vm_SelectionChanged(object sender, LocationTagData data)
        {
            // Selection is updated before FolderSelected is raised, so its handlers already see
            // the new value.
            this.Selection = m_vm.Selection;

            if (FolderSelected != null)
                FolderSelected.Invoke(this, data.ContentItem);
        }

        void m_vm_SearchTextChanged(object sender, string e)
        {
            // Updates any two-way binding on SearchText; the empty changed callback keeps this
            // from reaching the view model again.
            SearchText = e;
        }

        /// <summary>
        /// The tree's selection and the search box's text go to the view model's commands.
        /// </summary>
        private void tvFolders_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            m_vm.SelectedItemChangedCommand.Execute(e);
        }

        private void txtShowSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_vm.SearchTextChangedCommand.Execute(e);
        }

        /// <summary>
        /// Rebuilds the tree by passing true to BuildTree; Loaded goes through this same method.
        /// </summary>
        public void UpdateTree()
        {
            m_vm.BuildTree(true);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the cache so this load starts with an empty item-view cache; IsSearchEnabled
            // is copied again because its final value is known by now.
            Galsarel.General.Utilities.ItemViewCacheManager.Instance.ClearCache();
            m_vm.IsSearchEnabled = IsSearchEnabled;

            UpdateTree();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Handlers are removed with new delegate instances, which works because delegate
            // removal matches on target and method. Release comes last, after no handler of this
            // control can still run.
            Galsarel.General.Utilities.ItemViewCacheManager.Instance.ClearCache();
            m_vm.Collapsed -= new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_Collapsed);
            m_vm.Expanded -= new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_Expanded);
            m_vm.SelectionChanged -= new EventHandler<Galsarel.General.Controls.LocationTagData>(m_vm_SelectionChanged);
            m_vm.SearchTextChanged -= new EventHandler<string>(m_vm_SearchTextChanged);
            m_vm.BusyStateChanged -= new EventHandler<bool>(m_vm_BusyStateChanged);
            m_vm.SearchStateChanged -= new EventHandler<bool>(m_vm_SearchStateChanged);
            m_vm.PropertyChanged -= m_vm_PropertyChanged;

            m_vm.Release();
        }

        public bool IsLoading
        {
            // True from construction until the first dispatcherTimer_Tick has run.
            get { return !m_vm.IsInitialized; }
        }

        private void tvFolders_Loaded(object sender, RoutedEventArgs e)
        {
            // This DispatcherTimer constructor starts the timer at once. With a zero interval and
            // ApplicationIdle priority, the tick runs after pending layout and rendering, when the
            // tree's item containers exist.
            DispatcherTimer dt = new DispatcherTimer(TimeSpan.Zero, System.Windows.Threading.DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, System.Windows.Application.Current.Dispatcher);
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer dt = sender as DispatcherTimer;
            // Stopped first so the tick runs once; with a zero interval it would otherwise repeat
            // at every idle moment.
            dt.Stop();

            // Each item is tested against JumpToNode by TreeViewItemComparer.
            tvFolders.ScrollItemIntoView(m_vm.JumpToNode, TreeViewItemComparer);
            // From here on IsLoading returns false.
            m_vm.IsInitialized = true;
        }
    }
}

/*
 * Mirrors the ContentManager's folder, stream and link items into a dictionary of LocationTagData
 * nodes keyed by content ID, links those nodes into parent and child lists, and projects them into
 * an observable collection that a tree view binds to. Content changes arrive through the
 * ContentManager's CollectionChanged event, and sync status arrives through ViewMessenger
 * messages. Both paths relink the node graph and then rebuild or incrementally update the visible
 * projection. Search text is queued and debounced by a 100 ms polling timer, which runs Filter on
 * ParentDispatcher once 500 ms pass with no new text. The same timer expires sync entries whose
 * SyncTimeout has passed. Release must be called to detach every handler, unfreeze the document
 * collection and stop both timers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Security;
using System.IO;
using System.Diagnostics;
using Galsarel.General.Commands;
using Galsarel.General.Controls;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Strings = Galsarel.General.Resources.Strings;
using Galsarel.General.Classes;
using System.Windows.Threading;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// View model behind the location picker. m_Tree holds every accepted node, VisibleTree holds
    /// only the top-level entries (streams and the root node), and each node's VisibleChildren
    /// holds the children currently shown under it. IsFiltered and IsSelected decide which children
    /// are copied into VisibleChildren.
    /// </summary>
    public class LocationPickerVM : INotifyPropertyChanged
    {
        #region Private variables

        /// <summary>
        /// Written directly by OnSearchTextChanged so the queued text does not raise
        /// PropertyChanged again; the SearchText setter goes through OnPropertyChanged, which
        /// queues the new text.
        /// </summary>
        string m_SearchText = "";
        string m_Title = Strings.Prompt_Choose_Location;
        SolidColorBrush m_SelectColor = new SolidColorBrush(Color.FromArgb(255, 204, 240, 250));

        /// <summary>
        /// Started in the constructor and kept firing by AutoReset. Each tick polls both the search
        /// debounce deadline and the sync timeouts, and the Elapsed handler runs on a thread-pool
        /// thread.
        /// </summary>
        private Timer m_keyTimer = new Timer { AutoReset = true, Interval = 100 }; // 0.1 seconds
        /// <summary>
        /// Every accepted node keyed by its content item ID. RelinkTree sets this to null while it
        /// relinks, and the visible-tree builders skip their work whenever it is null.
        /// </summary>
        Dictionary<Guid, LocationTagData> m_Tree = new Dictionary<Guid, LocationTagData>();
        ObservableCollection<LocationTagData> m_VisibleTree = new ObservableCollection<LocationTagData>();
        /// <summary>
        /// ID-to-node index of everything placed in the visible tree. It is filled by
        /// RebuildVisibleTree and cleared at the start of each rebuild.
        /// </summary>
        private Dictionary<Guid, LocationTagData> m_visibleIndex = new Dictionary<Guid, LocationTagData>();

        String m_SearchHint = Strings.LocationLabel_Search;
        string m_SelectionPath = "";
        IContentItem m_selected = null;
        /// <summary>
        /// Kept across ResetTree so the previously chosen node gets its IsSelected flag back, and
        /// is reselected when the search box is emptied.
        /// </summary>
        LocationTagData m_lastSelectedLtd = null;
        /// <summary>
        /// Nodes that were expanded and are waiting for a sync-finished message or their
        /// SyncTimeout. The dictionary itself also serves as the lock object for every access to
        /// it.
        /// </summary>
        Dictionary<Guid, LocationTagData> m_nowSyncing = new Dictionary<Guid, LocationTagData>();
        string m_errorMessage;
        /// <summary>
        /// Search texts in arrival order. Only the newest is popped, and the rest are discarded at
        /// the same moment.
        /// </summary>
        Stack<String> m_filterQueue = new Stack<String>();
        private IContentItem m_Root = null;
        private bool m_IncludeRoot = false;
        private bool m_ShowStreams = true;
        private LocationFilter m_MatchFilter = null;
        private String m_SelectedValuePath = null;
        /// <summary>
        /// Set by Filter and cleared by ResetTree. While it is true, added, replaced and removed
        /// content items update m_Tree but do not relink it or refresh the visible tree.
        /// </summary>
        private bool m_filterOn = false;
        private bool m_PinEnabled = false;
        /// <summary>
        /// Guards RelinkTree so two relinks cannot interleave while m_Tree is detached.
        /// </summary>
        private Object m_treeLock = new Object();

        /// <summary>
        /// True only while Filter runs. It makes OnCollapsed, OnExpanded and OnSelected ignore the
        /// node flag changes that Filter itself causes, and it stops the key timer from popping the
        /// queue mid-filter.
        /// </summary>
        private bool m_filtering = false;
        /// <summary>
        /// One-shot 800 ms timer. Because RequestRebuildVisibleTree starts it only when it is not
        /// already running, a burst of requests collapses into a single rebuild.
        /// </summary>
        private readonly Timer _rebuildVisibleTreeTimer = new Timer { AutoReset = false, Interval = 800, Enabled = false };

        /// <summary>
        /// When true, a non-forced BuildVisibleTree does an incremental update instead of a full
        /// rebuild. While it is false, AddSyncingItem ignores expanded nodes.
        /// </summary>
        public bool IsInitialized = false;

        private bool isSearchEnabled;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Registers for content changes and view messages, passes the constructing thread's
        /// dispatcher to ViewMessenger, registers the icons, and starts the polling key timer.
        /// Release undoes each of these registrations.
        /// </summary>
        public LocationPickerVM()
        {
            DiscoverySearchResults = new List<DiscoverySearchResult>();

            // Set back to false in Release, so every constructed instance needs a matching
            // Release.
            ContentManager.Instance.FreezeDocumentCollection = true;

            ContentManager.Instance.CollectionChanged += ContentManager_CollectionChanged;

            // The default matcher. Filter also falls back to Match if MatchFilter was set to null.
            m_MatchFilter = this.Match;
                       
            ViewMessenger.Register(ViewTarget.LocationPicker, MessageReceived, System.Windows.Threading.Dispatcher.CurrentDispatcher,
                                        ViewMessage.SyncCancelled,
                                        ViewMessage.SyncDone,
                                        ViewMessage.SyncError,
                                        ViewMessage.StartRefreshWithView,
                                        ViewMessage.AddDiscoveredSearchLocation);

            // The icons are registered once in the shared IconManager. AddItem reads
            // SearchButtonIcon for every node, and AddSyncingItem reads SyncAnimationIcon.
            if (!IconManager.Instance.Contains("SyncAnimationIcon"))
            {
                IconManager.Instance.Add("SyncAnimationIcon", @"pack://application:,,,/Galsarel.General;component/Graphics/png/loading-16.png");
            }

            if (!IconManager.Instance.Contains("SearchButtonIcon"))
            {
                IconManager.Instance.Add("SearchButtonIcon", @"pack://application:,,,/Galsarel.General;component/Graphics/png/search-16.png");
            }

            // The rebuild timer is wired here but only started on demand. The key timer starts
            // right away.
            _rebuildVisibleTreeTimer.Elapsed += rebuildVisibleTreeTimer_Elapsed;
            m_keyTimer.Elapsed += m_keyTimer_Elapsed;
            m_keyTimer.Start();
        }

        /// <summary>
        /// Handles the subscribed view messages: sync results end a node's syncing state, a refresh
        /// request removes a stream and its folders from the tree, and discovery results replace
        /// the search-location list.
        /// </summary>
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            switch (e.Message)
            {
                case ViewMessage.SyncDone:
                case ViewMessage.SyncCancelled:
                case ViewMessage.SyncError:
                    if (e.Data is SyncStatusMessage)
                    {
                        var data = e.Data as SyncStatusMessage;
                        LocalLogger.Instance.Debug("LP MessageReceived {5} - Path = {0}, ID = {1} ({2}), Name = {3} ({4}), Text = {6}", data.Stream.Path, data.StreamID, data.Stream.ID, data.StreamName, data.Stream.Name, e.Message.ToString(), data.Text);
                        // isFound is true only when this picker had marked the stream as syncing
                        // after expanding it. Only in that case are the tree relinked and a full
                        // rebuild scheduled; otherwise the visible tree is just updated.
                        bool isFound = RemoveFromNowSyncing(data.Stream.ID, e.Message == ViewMessage.SyncCancelled, e.Message == ViewMessage.SyncError);
                        RelinkAndRebuildOrUpdateVisibleTree(isFound);
                    }
                    break;
                case ViewMessage.StartRefreshWithView:
                    if (e.Data is String)
                    {
                        // Expects two tab-separated integers, for example "42\t3", which gives id
                        // 42. Convert.ToInt32 throws on a non-numeric part, and any other part
                        // count is ignored.
                        var parms = (e.Data.ToString()).Split('\t');
                        if (parms.Length == 2)
                        {
                            int id = Convert.ToInt32(parms[0]);
                            int view = Convert.ToInt32(parms[1]);
                            if (ContentManager.Instance.Contains(id))
                            {
                                var stream = ContentManager.Instance[id];
                                List<IContentItem> list = new List<IContentItem>();
                                list.Add(stream);
                                // Removes the stream's whole folder subtree, children first, so
                                // the nodes are rebuilt when the content arrives again.
                                this.RemoveItemsRecursive(list);
                            }
                        }
                    }
                    break;
                case ViewMessage.AddDiscoveredSearchLocation:
                    if (e.Data is List<DiscoverySearchResult>)
                    {
                        // The previous results are replaced rather than merged. Within the
                        // incoming list, URLs that differ only in letter case are kept once, in
                        // first-seen order.
                        DiscoverySearchResults.Clear();

                        foreach (var result in e.Data as List<DiscoverySearchResult>)
                        {
                            bool shouldAdd = true;
                            foreach (var r in DiscoverySearchResults)
                            {
                                if (string.Equals(result.Url, r.Url, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    shouldAdd = false;
                                    break;
                                }
                            }

                            if (shouldAdd)
                            {
                                DiscoverySearchResults.Add(result);
                                // Raised once per added result, so bindings to both properties
                                // re-read the first result and the search state.
                                this.OnPropertyChanged("IsNavBasedSelection");
                                this.OnPropertyChanged("SearchedSelectionDisplay");
                            }
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Under the m_nowSyncing lock, clears the node's syncing flag and drops it from the
        /// dictionary. A cancelled sync also collapses the node, and an error is only logged.
        /// Returns whether the ID was being tracked.
        /// </summary>
        private bool RemoveFromNowSyncing(Guid id, bool isCancelled=false, bool isError = false)
        {
            bool isFound = false;

            lock(m_nowSyncing)
            {
                if (m_nowSyncing.ContainsKey(id))
                {
                    isFound = true;
                    LocationTagData ltd = m_nowSyncing[id];
                    LocalLogger.Instance.Debug("LP RemoveFromNowSyncing FOUND {0}", ltd.ContentItem.ID);

                    ltd.IsSyncing = false;
                    if (isCancelled)
                    {
                        LocalLogger.Instance.Debug("LP RemoveFromNowSyncing SyncCancelled {0}", ltd.ContentItem.ID);

                        ltd.IsExpanded = false;
                    }
                    if (isError)
                    {
                        LocalLogger.Instance.Debug("LP RemoveFromNowSyncing SyncError {0}", ltd.ContentItem.ID);
                    }
                    m_nowSyncing.Remove(id);
                }
            }

            return isFound;
        }

        /// <summary>
        /// Raises the busy state around the work. With doRebuild, the rebuild is only scheduled on
        /// the timer, so busy-false is raised about 800 ms before the visible tree is actually
        /// rebuilt.
        /// </summary>
        private void RelinkAndRebuildOrUpdateVisibleTree(bool doRebuild)
        {
            BusyStateChanged?.Invoke(this, true);

            if (doRebuild)
            {
                RelinkTree();
                RequestRebuildVisibleTree();
            }
            else
            {
                UpdateVisibleTree();
            }

            BusyStateChanged?.Invoke(this, false);
        }

        /// <summary>
        /// Detaches all handlers, unfreezes the document collection and stops both timers. Node
        /// handlers are removed before m_Tree is cleared so the discarded nodes no longer call back
        /// into this view model.
        /// </summary>
        public void Release()
        {
            // don't leave event handlers around to prevent memory leaks
            ContentManager.Instance.CollectionChanged -= ContentManager_CollectionChanged;
            ContentManager.Instance.FreezeDocumentCollection = false;

            ViewMessenger.Deregister(ViewTarget.LocationPicker);

            if (m_Tree != null)
            {
                if (m_Tree.Values != null)
                {
                    foreach (LocationTagData node in m_Tree.Values)
                    {
                        node.Collapsed -= OnCollapsed;
                        node.Expanded -= OnExpanded;
                    }
                }

                m_Tree.Clear();
            }

            m_keyTimer.Elapsed -= m_keyTimer_Elapsed;
            m_keyTimer.Stop();

            _rebuildVisibleTreeTimer.Elapsed -= rebuildVisibleTreeTimer_Elapsed;
            _rebuildVisibleTreeTimer.Stop();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<LocationTagData> Expanded;
        public event EventHandler<LocationTagData> Collapsed;
        public event EventHandler<LocationTagData> SelectionChanged;
        public event EventHandler<string> SearchTextChanged;
        public event EventHandler<bool> BusyStateChanged;
        public event EventHandler<bool> SearchStateChanged;

        #endregion 

        #region Public propeties

        public String Title
        {
            set
            {
                if (m_Title != value)
                {
                    m_Title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
            get
            {
                return m_Title;
            }
        }

        public String SearchText
        {
            set
            {
                if (m_SearchText != value)
                {
                    m_SearchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
            get
            {
                return m_SearchText;
            }
        }

        public String SearchHint
        {
            set
            {
                if (m_SearchHint != value)
                {
                    m_SearchHint = value;
                    OnPropertyChanged(nameof(SearchHint));
                }
            }
            get
            {
                return m_SearchHint;
            }
        }

        /// <summary>
        /// Changing the root rebuilds every node. Because BuildTree calls ResetTree, this also
        /// clears Selection and SelectionPath.
        /// </summary>
        public IContentItem Root
        {
            set
            {
                if (m_Root != value)
                {
                    m_Root = value;
                    OnPropertyChanged(nameof(Root));
                    BuildTree();
                }
            }
            get
            {
                return m_Root;
            }
        }

        public bool IncludeRoot
        {
            set
            {
                if (m_IncludeRoot != value)
                {
                    m_IncludeRoot = value;
                    OnPropertyChanged(nameof(IncludeRoot));
                    BuildTree();
                }
            }
            get
            {
                return m_IncludeRoot;
            }
        }

        /// <summary>
        /// Changing this rebuilds the tree; RebuildVisibleTree reads it to decide whether streams
        /// are added as top-level entries.
        /// </summary>
        public bool ShowStreams
        {
            set
            {
                if (m_ShowStreams != value)
                {
                    m_ShowStreams = value;
                    OnPropertyChanged(nameof(ShowStreams));
                    BuildTree();
                }
            }
            get
            {
                return m_ShowStreams;
            }
        }
        
        /// <summary>
        /// Every change re-evaluates PinEnabled from the new item's SP15 upload permission.
        /// </summary>
        public IContentItem Selection
        {
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;
                    OnPropertyChanged(nameof(Selection));
                    RefreshPinButton();
                }
            }
            get
            {
                return m_selected;
            }
        }

        public string SelectionPath
        {
            set
            {
                if (m_SelectionPath != value)
                {
                    m_SelectionPath = value;
                    OnPropertyChanged(nameof(SelectionPath));
                }
            }
            get
            {
                return m_SelectionPath;
            }
        }

        public String SelectedValuePath
        {
            set
            {
                if (m_SelectedValuePath != value)
                {
                    m_SelectedValuePath = value;
                    OnPropertyChanged(nameof(SelectedValuePath));
                }
            }
            get
            {
                return m_SelectedValuePath;
            }
        }

        public string ErrorMessage
        {
            set
            {
                if (m_errorMessage != value)
                {
                    m_errorMessage = value;
                    OnPropertyChanged(nameof(ErrorMessage));
                }
            }
            get
            {
                return m_errorMessage;
            }
        }

        /// <summary>
        /// The key timer runs search filtering only when this is set, and it runs it synchronously
        /// through this dispatcher.
        /// </summary>
        public System.Windows.Threading.Dispatcher ParentDispatcher { set; get; }

        public Dictionary<Guid, LocationTagData> Tree
        {
            set
            {
                if (m_Tree != value)
                {
                    m_Tree = value;
                    OnPropertyChanged(nameof(Tree));
                }
            }
            get
            {
                return m_Tree;
            }
        }

        /// <summary>
        /// RebuildVisibleTree briefly sets this to null and then back to the same refilled
        /// collection, so bindings receive two change notifications and re-read it.
        /// </summary>
        public ObservableCollection<LocationTagData> VisibleTree
        {
            set
            {
                if (m_VisibleTree != value)
                {
                    m_VisibleTree = value;
                    OnPropertyChanged(nameof(VisibleTree));
                }
            }
            get
            {
                return m_VisibleTree;
            }
        }

        public SolidColorBrush SelectColor
        {
            set
            {
                if (m_SelectColor != value)
                {
                    m_SelectColor = value;
                    OnPropertyChanged(nameof(SelectColor));
                }
            }
            get
            {
                return m_SelectColor;
            }
        }

        /// <summary>
        /// Called as (searchText, nodeName) and returns whether the node matches. Filter combines
        /// the result with IsUnderRoot.
        /// </summary>
        public LocationFilter MatchFilter
        {
            set
            {
                if (m_MatchFilter != value)
                {
                    m_MatchFilter = value;
                    OnPropertyChanged(nameof(MatchFilter));
                }
            }
            get
            {
                return m_MatchFilter;
            }
        }

        /// <summary>
        /// Read by BuildTree(true), which passes it to ShowNode after rebuilding.
        /// </summary>
        public Guid JumpToNode { set; get; }

        public bool PinEnabled
        {
            set
            {
                if (m_PinEnabled != value)
                {
                    m_PinEnabled = value;
                    OnPropertyChanged(nameof(PinEnabled));
                }
            }
            get
            {
                return m_PinEnabled;
            }
        }

        /// <summary>
        /// Shows the first discovery result's URL in square brackets, or the literal "Unknown" when
        /// there are no results.
        /// </summary>
        public string SearchedSelectionDisplay
        {
            get
            {
                string searchedSite = "Unknown";

                if (DiscoverySearchResults != null && DiscoverySearchResults.Count > 0)
                {
                    DiscoverySearchResult searchedItem = DiscoverySearchResults[0];
                    searchedSite = $@"[{searchedItem.Url}]";
                }

                return searchedSite;
            }
        }

        /// <summary>
        /// Reading this has a side effect: each get raises SearchStateChanged, with true when
        /// discovery results exist and false otherwise. It returns the opposite of that flag.
        /// </summary>
        public bool IsNavBasedSelection
        {
            get
            {
                bool ret = true;

                if (DiscoverySearchResults != null && DiscoverySearchResults.Count > 0)
                {
                    ret = false;

                    SearchStateChanged?.Invoke(this, true);
                }
                else
                {
                    SearchStateChanged?.Invoke(this, false);
                }

                return ret;
            }
        }

        public List<DiscoverySearchResult> DiscoverySearchResults { get; set; }

        #endregion 

        #region Commands

        /// <summary>
        /// Each get returns a new SimpleCommand, which forwards the tree's selection-changed
        /// arguments to OnSelected.
        /// </summary>
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    this.OnSelected(e);
                });
            }
        }

        public ICommand SearchTextChangedCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    OnSearchTextChanged(e);
                });
            }
        }

        /// <summary>
        /// Going through the setter queues an empty string, and once the debounce passes the key
        /// timer resets the tree and reselects the last node.
        /// </summary>
        public ICommand SearchTextClearedCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    this.SearchText = "";
                });
            }
        }

        #endregion 

        #region Public methods

        /// <summary>
        /// Selects and reveals the node for id when it exists in ContentManager and m_Tree and lies
        /// under Root. Otherwise it falls back to selecting the root node.
        /// </summary>
        public void ShowNode(Guid id)
        {
            LocationTagData node = null;

            if (ContentManager.Instance.Contains(id))
            {
                {
                    if (m_Tree.ContainsKey(id))
                    {
                        if (ContentManager.Instance[id] != null)
                        {
                            node = m_Tree[id];
                        }
                    }
                }
            }

            if (node != null && IsUnderRoot(node))
            {
                ExpandBranch(node);
                node.IsSelected = true;
            }
            else
            {
                // default to the root node
                var root = m_Tree.Where(x => x.Value.ContentItem.ID == m_Root.ID).FirstOrDefault().Key;
                ShowRoot(root);
            }
        }

        /// <summary>
        /// Selects the node and marks it filtered-in. It expands the node unless its only child is
        /// the placeholder dummy, which means the children have not been fetched yet.
        /// </summary>
        public void ShowRoot(Guid id)
        {
            {
                if (ContentManager.Instance.Contains(id))
                {
                    {
                        if (m_Tree.ContainsKey(id))
                        {
                            if (ContentManager.Instance[id] != null)
                            {
                                LocationTagData node = m_Tree[id];
                                node.IsSelected = true;
                                node.IsFiltered = true;

                                if (node.Children.Count == 1 && node.Children.FirstOrDefault() is LocationTagDataDummy)
                                {
                                    node.IsExpanded = false;
                                }
                                else
                                {
                                    node.IsExpanded = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool IsSearchEnabled
        {
            set
            {
                this.isSearchEnabled = value;
            }
            get
            {
                return this.isSearchEnabled;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates a node only for visible, non-hidden folders that are SP15-backed, links or
        /// streams, and excludes items that carry the ISILRoot attribute. The node is not linked to
        /// its parent here; RelinkTree does that.
        /// </summary>
        private void AddItem(IContentItem citem)
        {
            // don't show document library parents here.  It confuses users
            if (citem != null && !citem.Attributes.ContainsType(AttributeTypes.ISILRoot) &&
                !citem.IsInvisible && !citem.IsTemporaryHidden && citem.IsFolder && (citem.Contains(StorageTypes.SP15) || citem.IsLink || citem.IsStream))
            {
                // Duplicate IDs are ignored, so an existing node keeps its state and event
                // handlers.
                if (!m_Tree.ContainsKey(citem.ID))
                {
                    // Only plain SP15 folders read EverCanUploadTo; links and streams always start
                    // as false. LTDComparer later sorts false before true.
                    bool everCanUpload = false;

                    if (!citem.IsLink && !citem.IsStream)
                    {
                        everCanUpload = citem[StorageTypes.SP15].EverCanUploadTo;
                    }

                    LocationTagData ltd = new LocationTagData
                    {
                        ContentItem = citem,
                        IsFiltered = true,
                        IsSelected = false,
                        EverCanUpload = everCanUpload,
                        CanUpload = everCanUpload,
                        IsSearchEnabled = IsSearchEnabled,
                        SearchImage = IconManager.Instance["SearchButtonIcon"]
                    };

                    ltd.UpdateNodeImage();

                    // Every node created here is subscribed. Release unsubscribes the nodes still
                    // in m_Tree.
                    ltd.Collapsed += OnCollapsed;
                    ltd.Expanded += OnExpanded;

                    m_Tree.Add(citem.ID, ltd);
                }
            }
        }

        private void RefreshPinButton()
        {
            // Pinning is allowed only for a selection with an SP15 handler whose CanUploadTo is
            // true; a null selection disables it.
            this.PinEnabled = Selection != null && Selection.Contains(StorageTypes.SP15) && Selection[StorageTypes.SP15].CanUploadTo;
        }

        /// <summary>
        /// Tracks an expanded node as syncing at most once per ID, and only after IsInitialized is
        /// set. It resets the spinner angle so the animation starts fresh.
        /// </summary>
        private void AddSyncingItem(LocationTagData ltd)
        {
            lock (m_nowSyncing)
            {
                if (IsInitialized && ltd != null && ltd.ContentItem != null && !m_nowSyncing.ContainsKey(ltd.ContentItem.ID))
                {
                    LocalLogger.Instance.Debug("LP AddSyncingItem Path = {0}, ID = {1}, Name = {2}", ltd.ContentItem.Path, ltd.ContentItem.ID, ltd.ContentItem.Name);
                    m_nowSyncing.Add(ltd.ContentItem.ID, ltd);
                    ltd.SyncImage = IconManager.Instance["SyncAnimationIcon"];
                    ltd.SyncAnimationAngle = 0.0d;
                    ltd.IsSyncing = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds everything from ContentManager: it refills m_Tree, links parents to children,
        /// then ResetTree clears the selection and forces a full visible rebuild. With jumpTo, it
        /// finally reveals JumpToNode.
        /// </summary>
        public void BuildTree(bool jumpTo = false)
        {
            m_Tree.Clear();
            foreach (IContentItem citem in ContentManager.Instance.Items)
            {
                // AddItem checks null items
                // AddItem checks is the item is an accepted type
                // AddItem checks if the item has an SPHandler
                AddItem(citem);
            }
            RelinkTree();
            ResetTree();
            if (jumpTo)
            {
                this.ShowNode(this.JumpToNode);
            }
        }

        /// <summary>
        /// Recursively copies every descendant into VisibleChildren, marked filtered-in and
        /// collapsed, so a search hit shows its whole subtree ready to expand. The node itself is
        /// collapsed as well.
        /// </summary>
        private void BuildSubTree(LocationTagData node)
        {
            node.VisibleChildren.Clear();
            node.IsExpanded = false;
            foreach (LocationTagData child in node.Children)
            {
                child.IsFiltered = true;
                child.IsExpanded = false;
                node.VisibleChildren.Add(child);
                BuildSubTree(child);
            }
        }

        /// <summary>
        /// Links each node into its parent's Children and VisibleChildren and prunes child links to
        /// nodes no longer in the set. While this runs, m_Tree is null, and it is restored through
        /// the Tree setter, which raises PropertyChanged.
        /// </summary>
        private void RelinkTree()
        {
            lock (m_treeLock)
            {
                Dictionary<Guid, LocationTagData> tree = m_Tree;
                m_Tree = null;

                #region Build Tree

                List<LocationTagData> items = tree.Values.ToList<LocationTagData>();

                LTDComparer comparator = new LTDComparer();
                // Nodes are processed in LTDComparer order, so children are appended to each
                // parent with non-uploadable folders first and then alphabetically.
                items.Sort(comparator);

                foreach (LocationTagData litem in items)
                {
                    // ToList copies the lists so removal does not disturb the enumeration. A child
                    // whose ID is no longer in the set was removed from ContentManager.
                    foreach (LocationTagData child in litem.Children.ToList())
                    {
                        if (!items.Any(c => c.ContentItem.ID == child.ContentItem.ID))
                        {
                            litem.RemoveChild(child);
                        }
                    }

                    foreach (LocationTagData vChild in litem.VisibleChildren.ToList())
                    {
                        if (!items.Any(c => c.ContentItem.ID == vChild.ContentItem.ID))
                        {
                            // VisibleChildren is bound to the view, so changes are marshalled
                            // synchronously onto the application's UI dispatcher.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                litem.RemoveVisibleChild(vChild);
                            }));
                        }
                    }

                    // A node is linked only when its parent is also in the set; otherwise it stays
                    // unattached. A node whose ID is Guid.Empty is never linked under a parent.
                    if (tree.ContainsKey(litem.ContentItem.ParentID) &&
                        litem.ContentItem.ID != Guid.Empty)
                    {
                        LocationTagData parentNode = tree[litem.ContentItem.ParentID];
                        if (!parentNode.Children.Contains(litem))
                        {
                            parentNode.Children.Add(litem);
                        }

                        if (!parentNode.VisibleChildren.Contains(litem))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                parentNode.VisibleChildren.Add(litem);
                            }));
                        }
                    }
                }

                foreach (LocationTagData vItem in items)
                {
                    // Childless, collapsed, non-link nodes get a placeholder child so the tree
                    // shows an expander. OnExpanded removes the placeholder before the real
                    // children are synced.
                    if (vItem.IsContentItemValid && vItem.Children.Count <= 0 && !vItem.IsExpanded && !vItem.ContentItem.IsLink)
                    {
                        vItem.Children.Add(new LocationTagDataDummy { IsFiltered = true, Foreground = Brushes.Black });
                    }
                }

                Tree = tree;

                #endregion 
            }
        }

        /// <summary>
        /// A forced call or a call before initialization always rebuilds from scratch; otherwise it
        /// only adds missing visible nodes.
        /// </summary>
        private void BuildVisibleTree(bool forceRebuild = false)
        {
            LocalLogger.Instance.Debug("LP BuildVisibleTree - entry");

            if (IsInitialized && !forceRebuild)
                UpdateVisibleTree();
            else
                RebuildVisibleTree();
        }

        private void rebuildVisibleTreeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RebuildVisibleTree();
        }

        /// <summary>
        /// For example, requests at 0, 300 and 700 ms produce one rebuild at 800 ms, because the
        /// running timer is not restarted.
        /// </summary>
        private void RequestRebuildVisibleTree()
        {
            if (!_rebuildVisibleTreeTimer.Enabled)
                _rebuildVisibleTreeTimer.Start();
        }

        /// <summary>
        /// Clears and refills the visible collections on the UI dispatcher, blocking the caller
        /// until done. filterText is computed only for the log.
        /// </summary>
        private void RebuildVisibleTree() // True rebuild of the visible tree
        {
            if (Application.Current != null && m_VisibleTree != null && m_Tree != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    #region Build Visible Tree

                    Guid rootId = Guid.Empty;

                    //Root shouldn't be null but just in case
                    if (Root != null)
                        rootId = this.Root.ID;

                    string filterText = null;
                    if (MatchFilter != null && !string.IsNullOrWhiteSpace(m_SearchText))
                        filterText = m_SearchText;

                    LocalLogger.Instance.Debug("LP RebuildVisibleTree filter text = {0}", filterText);

                    var tVisible = m_VisibleTree;
                    VisibleTree = null;

                    tVisible.Clear();
                    m_visibleIndex.Clear();

                    // Sorted by name, so streams appear alphabetically at the top level, ahead of
                    // the root node.
                    List<LocationTagData> tNodes = m_Tree.Values.OrderBy(i => i.ContentItem.Name).ToList();

                    // Add streams
                    if (ShowStreams)
                    {
                        List<LocationTagData> tStreams = tNodes.FindAll(i => (i.ContentItem.IsStream));
                        foreach (LocationTagData item in tStreams)
                        {
                            // Only the first child is checked. If it is the placeholder, the
                            // stream stays collapsed, and otherwise (or with no child at all) it
                            // is shown expanded.
                            item.IsExpanded = item.Children.FirstOrDefault() is LocationTagDataDummy ? false : true;
                            tVisible.Add(item);
                            if (!m_visibleIndex.ContainsKey(item.ContentItem.ID))
                            {
                                m_visibleIndex.Add(item.ContentItem.ID, item);
                            }
                        }
                    }

                    // The root node becomes a top-level entry only when it is filtered-in or
                    // selected. Every node's VisibleChildren is then rebuilt from its Children
                    // using the same test.
                    foreach (LocationTagData item in tNodes)
                    {
                        if (item.ContentItem.ID == rootId)
                        {
                            if (item.IsFiltered || item.IsSelected)
                            {
                                tVisible.Add(item);
                                if (!m_visibleIndex.ContainsKey(item.ContentItem.ID))
                                {
                                    m_visibleIndex.Add(item.ContentItem.ID, item);
                                }
                            }
                        }

                        item.VisibleChildren.Clear();

                        foreach (LocationTagData child in item.Children)
                        {
                            if (child.IsFiltered || child.IsSelected)
                            {
                                item.VisibleChildren.Add(child);
                                if (child.ContentItem != null && !m_visibleIndex.ContainsKey(child.ContentItem.ID))
                                {
                                    m_visibleIndex.Add(child.ContentItem.ID, child);
                                }
                            }
                        }

                        // The node whose name equals the localized accounts folder name is always
                        // expanded.
                        if (item.ContentItem.Name.Equals(Strings.Folder_Accounts))
                        {
                            if (!item.IsExpanded)
                                item.IsExpanded = true;
                        }
                    }

                    VisibleTree = tVisible;

                    #endregion
                }));
            }
        }

        /// <summary>
        /// Only adds: filtered-in or selected nodes that are missing from VisibleTree or
        /// VisibleChildren are added, and nothing is removed. Nodes that were hidden stay visible
        /// until the next full rebuild.
        /// </summary>
        private void UpdateVisibleTree() // Updates what is in the visible tree and filters by search. Will not rebuild the tree.
        {
            if (Application.Current != null && m_VisibleTree != null && m_Tree != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    #region Update Visible tree

                    // update the visible tree
                    Guid rootId = Guid.Empty;

                    //Root shouldn't be null but just in case
                    if (Root != null)
                        rootId = this.Root.ID;

                    string filterText = null;
                    if (MatchFilter != null && !string.IsNullOrWhiteSpace(m_SearchText))
                        filterText = m_SearchText;

                    LocalLogger.Instance.Debug("LP UpdateVisibleTree filter text = {0}", filterText);

                    foreach (LocationTagData item in m_Tree.Values)
                    {
                        if (item.ContentItem.ID == rootId)
                        {
                            if (item.IsFiltered || item.IsSelected)
                            {
                                if (!VisibleTree.Contains(item))
                                {
                                    VisibleTree.Add(item);
                                }
                            }
                        }

                        foreach (LocationTagData child in item.Children)
                        {
                            if (child.IsFiltered || child.IsSelected)
                            {
                                if (!item.VisibleChildren.Contains(child))
                                {
                                    item.VisibleChildren.Add(child);
                                }
                            }
                        }
                    }

                    #endregion
                }));
            }
        }

        /// <summary>
        /// Clears the selection, sync tracking and search highlighting, marks every node
        /// filtered-in, and forces a full visible rebuild. m_filterOn is cleared inside the loop,
        /// so an empty m_Tree leaves it unchanged.
        /// </summary>
        private void ResetTree()
        {
            Selection = null;
            lock (m_nowSyncing)
            {
                m_nowSyncing.Clear();
            }
            SelectionPath = "";

            foreach (LocationTagData litem in m_Tree.Values)
            {
                // Only the last chosen node keeps IsSelected, which lets it stay visible even if
                // it is not filtered-in.
                litem.IsSelected = (m_lastSelectedLtd != null &&
                                      m_lastSelectedLtd == litem);
                litem.IsFiltered = true;
                litem.Background = null;
                litem.IsSyncing = false;
                m_filterOn = false;
            }

            BuildVisibleTree(true);
        }

        /// <summary>
        /// Marks a search hit filtered-in but collapsed, and marks every ancestor found in m_Tree
        /// filtered-in and expanded. For a path A/B/C with target C, C is collapsed while B and A
        /// are expanded. The walk stops at the first parent that is not in m_Tree or at the
        /// Guid.Empty node.
        /// </summary>
        private void ExpandBranch(LocationTagData litem)
        {
            LocationTagData node = litem;

            // The target one is set to not expanded
            // This is so the user can see the folders within the target
            node.IsFiltered = true;
            node.IsExpanded = false;

            if( m_Tree.ContainsKey(node.ContentItem.ParentID) )
            {
                node = m_Tree[node.ContentItem.ParentID];
                do
                {
                    // If any of the nodes parents contain the matching name
                    // or are considered filtered themselves
                    // Expand them as well
                    node.IsFiltered = true;
                    node.IsExpanded = true;
                    if( !m_Tree.ContainsKey(node.ContentItem.ParentID) )
                        break;
                    node = m_Tree[node.ContentItem.ParentID];
                } while (node.ContentItem.ID != Guid.Empty);
            }
        }

        /// <summary>
        /// Case-insensitive substring test. A one-word query matches when any space-separated word
        /// of the name contains it, so "rep" matches "Quarterly Reports". A multi-word query must
        /// appear as a whole, so "ly rep" matches but "q rep" does not.
        /// </summary>
        private bool Match(string text, string name)
        {
            string[] matchWords = text.Split(' ');
            string[] nameWords = name.Split(' ');

            bool match=false;

            if (matchWords.Length == 1)
            {
                foreach (String nameWord in nameWords)
                {
                    match |= nameWord.ToLowerInvariant().Contains(text.ToLowerInvariant());
                }
            }
            else
            {
                match = name.ToLowerInvariant().Contains(text.ToLowerInvariant());
            }

            return match;
        }

        /// <summary>
        /// Runs a search: it resets the tree, hides every node except the Guid.Empty node,
        /// highlights the matches under Root, reveals their ancestors and subtrees, rebuilds the
        /// visible tree, and then selects according to the hit count.
        /// </summary>
        private void Filter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // just in case
                return;
            }
            
            this.m_filtering = true;
            // Resetting first clears the highlight and filter flags from the previous search, so
            // the results never accumulate.
            ResetTree();

            if (m_MatchFilter == null)
            {
                m_MatchFilter = this.Match;
            }

            try
            {
                List<LocationTagData> targets = new List<LocationTagData>();

                foreach (LocationTagData litem in m_Tree.Values)
                {
                    bool isValid = m_MatchFilter.Invoke(text, (litem.ContentItem).Name) && this.IsUnderRoot(litem);

                    if (isValid)
                    {
                        targets.Add(litem);
                    }

                    litem.Background = (isValid ? SelectColor : null);
                    // Everything starts hidden here; ExpandBranch and BuildSubTree below mark the
                    // hits, their ancestors and their subtrees filtered-in again.
                    litem.IsFiltered = (litem.ContentItem.ID == Guid.Empty);

                    m_filterOn = true;
                }

                foreach (LocationTagData litem in targets)
                {
                    this.ExpandBranch(litem);
                    this.BuildSubTree(litem);
                }

                this.BuildVisibleTree(true);

                // With no hits, BuildTree discards the search view and restores the full tree with
                // nothing selected. A single hit is selected automatically, and several hits clear
                // the selection so the user chooses one.
                switch (targets.Count)
                {
                    case 0:
                        RelinkTree();
                        BuildTree();
                        Selection = null;
                        SelectItem(null);
                        break;
                    case 1:
                        this.SelectItem(targets[0]);
                        break;
                    default:
                        Selection = null;
                        break;
                }
            }
            catch (Exception err)
            {
                LocalLogger.Instance.Error(DebugTags.Default,"Exception thrown in Filter: {0}", err.ToString());
            }
            finally
            {
                this.m_filtering = false;
            }
        }

        /// <summary>
        /// Walks up through ContentManager until the parent ID is Guid.Empty. It returns true when
        /// Root is the parent at any level, or when an item with a non-empty parent is a link. With
        /// Root R and X→Y→R, the first step moves to Y, and Y's parent R gives true.
        /// </summary>
        private bool IsUnderRoot(LocationTagData litem)
        {
            if (Root == null)
            {
                return true;
            }

            IContentItem citem = litem.ContentItem;
            while (citem.ParentID != Guid.Empty)
            {
                if (citem.ParentID == Root.ID)
                {
                    return true;
                }
                else if (citem.IsLink)
                {
                    return true;
                }

                citem = ContentManager.Instance[citem.ParentID];
            }

            return false;
        }

        /// <summary>
        /// Serialized by m_lock. Reset and Move trigger a full BuildTree, while Add, Replace and
        /// Remove are applied item by item.
        /// </summary>
        void ContentManager_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            lock(m_lock)
            {
                switch (e.Action)
                {
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                        this.AddItems(e.NewItems);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                        this.ReplaceItems(e.OldItems, e.NewItems);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                        this.RemoveItems(e.OldItems);
                        break;
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                        this.ClearItems();
                        break;
                    default:
                        break;
                }
            }
        }

        private Object m_lock = new Object();

        private void ClearItems()
        {
            this.BuildTree();
        }

        /// <summary>
        /// New items are added to m_Tree, but during an active search they stay unlinked and hidden
        /// until the next relink.
        /// </summary>
        private void AddItems(System.Collections.IList list)
        {
            LocalLogger.Instance.Debug("LP AddItems - entry");

            foreach (var item in list)
            {
                var citem = item as IContentItem;
                if (!m_Tree.ContainsKey(citem.ID))
                {
                    this.AddItem(citem);
                }
            }

            if (!m_filterOn)
            {
                RelinkTree();
                this.BuildVisibleTree();
            }
        }

        /// <summary>
        /// Old and new items are paired by index. A known node keeps its state and simply points at
        /// the new content item; an unknown old ID adds the new item and requests a relink.
        /// </summary>
        private void ReplaceItems(System.Collections.IList oldItems, System.Collections.IList newItems)
        {
            bool shouldRelink = false;

            for (int i = 0; i < oldItems.Count; i++)
            {
                var oldItem = oldItems[i] as IContentItem;
                var newItem = newItems[i] as IContentItem;
                if (m_Tree.ContainsKey(oldItem.ID))
                {
                    m_Tree[oldItem.ID].ContentItem = newItem;
                }
                else
                {
                    this.AddItem(newItem);
                    shouldRelink = true;
                }
            }

            if (shouldRelink && !m_filterOn)
            {
                RelinkTree();
                this.BuildVisibleTree();
            }
        }

        /// <summary>
        /// Removed nodes leave m_Tree, and the following relink drops them from their parent's
        /// children because their IDs are no longer in the set. Exceptions during removal are
        /// swallowed.
        /// </summary>
        private void RemoveItems(System.Collections.IList list)
        {
            foreach (var item in list)
            {
                var citem = item as IContentItem;
                if (m_Tree.ContainsKey(citem.ID))
                {
                    try
                    {
                        // remove the node 
                        // we need to remove the node before we remove it from the Parents children list because the CollectionChange event is fired
                        // and we would then look at the tree and want to add the node back since the approriet child would not exist
                        LocationTagData ltd = m_Tree[citem.ID];
                        m_Tree.Remove(citem.ID);

                        // Need to do this so other references to this Content Item know it no longer exists
                        // ex) ltd.Parent -- since it was a child of parent, it's still pointing at the parent node.  Since the parent vanished (node should stay behind with a valid content item)
                        // ex) Any children will be orphaned.
                        ltd.IsContentItemValid = false;
                        ltd.IsExpanded = false;
                        ltd.IsSelected = false;
                    }
                    catch (Exception) { }
                }
            }

            if (!m_filterOn)
            {
                RelinkTree();
                this.BuildVisibleTree();
            }
        }
		
		/// <summary>
		/// Depth-first: child folders are removed before their parent. Each removal call relinks
		/// the tree and refreshes the visible tree unless a search is active.
		/// </summary>
		private void RemoveItemsRecursive(System.Collections.IList list)
        {
            foreach (var item in list)
            {
                var citem = item as IContentItem;
                if (citem != null)
                {

                    this.RemoveItemsRecursive(citem.ChildFolders);

                    var tlist = new List<IContentItem>();
                    tlist.Add(citem);

                    this.RemoveItems(tlist);
                }
            }
        }

        /// <summary>
        /// Collapsing deselects the node and forwards it through Collapsed. This is skipped while
        /// Filter is changing the flags itself.
        /// </summary>
        public void OnCollapsed(object sender, EventArgs e)
        {
            if (!m_filtering)
            {
                if (sender != null && sender is LocationTagData)
                {
                    LocationTagData ltd = sender as LocationTagData;
                  
                    ltd.IsSelected = false;

                    if (Collapsed != null)
                        Collapsed.Invoke(this, ltd);
                }
            }
        }

        /// <summary>
        /// On a user expansion, removes the placeholder child, marks the node as syncing unless it
        /// is a stream or the accounts folder, and forwards it through Expanded. The busy state is
        /// raised around this work.
        /// </summary>
        public async void OnExpanded(object sender, EventArgs e)
        {
            if (!m_filtering)
            {
                if (sender != null && sender is LocationTagData)
                {
                    BusyStateChanged?.Invoke(this, true);

                    var ltd = sender as LocationTagData;

                    LocalLogger.Instance.Debug("LP OnExpanded {0}", ltd.ContentItem.Path);

                    foreach (LocationTagData item in ltd.VisibleChildren.ToList())
                    {
                        if (item is LocationTagDataDummy)
                        {
                            ltd.Children.Remove(item);
                            ltd.VisibleChildren.Remove(item);
                        }
                    }

                    if (!ltd.ContentItem.IsStream &&
                        !ltd.ContentItem.Name.Equals(Strings.Folder_Accounts))
                    {
                       this.AddSyncingItem(ltd);
                    }

                    Expanded?.Invoke(this, ltd);
                    BusyStateChanged?.Invoke(this, false);
                }
            }
        }

        /// <summary>
        /// Any selection event clears the discovery results and reports the navigation mode, even
        /// during filtering. Only the selection logic itself is skipped while Filter runs.
        /// </summary>
        public void OnSelected(object args)
        {
            this.DiscoverySearchResults.Clear();

            this.OnPropertyChanged("IsNavBasedSelection");
            this.OnPropertyChanged("SearchedSelectionDisplay");
            if (SearchStateChanged != null)
            {
                SearchStateChanged.Invoke(this, false);
            }

            if (!m_filtering)
            {
                var e = args as System.Windows.RoutedPropertyChangedEventArgs<Object>;
                if ((e != null) &&
                        (e.NewValue != null) && e.NewValue is LocationTagData)
                {
                    LocationTagData ltd = e.NewValue as LocationTagData;

                    LocalLogger.Instance.Debug("LP OnSelected {0}", ltd.ContentItem.Path);

                    // check if selected item is the same
                    // if so don't select it again
                    // this avoid the possibility for an infinite loop
                    // wit TreeSelected
                    bool notSameItem = (Selection == null || ltd.ContentItem.ID != Selection.ID);

                    if (notSameItem)
                    {
                        if (BusyStateChanged != null)
                            BusyStateChanged(this, true);

                        // Clears the previous node's flag so only one node keeps IsSelected for
                        // the visible-tree filters.
                        if (e.OldValue is LocationTagData)
                        {
                            (e.OldValue as LocationTagData).IsSelected = false;
                        }

                        if (e.NewValue is LocationTagData)
                        {
                            this.SelectItem(ltd);
                        }

                        if (BusyStateChanged != null)
                            BusyStateChanged(this, false);
                    }
                }
            }
        }

        /// <summary>
        /// A null argument clears Selection but leaves m_lastSelectedLtd unchanged. Otherwise it
        /// flags the node, stores its content item and path, remembers it, and raises
        /// SelectionChanged.
        /// </summary>
        private void SelectItem(LocationTagData ltd)
        {
            if (ltd == null)
            {                
                Selection = null;
                SelectionChanged?.Invoke(this, null);
            }
            else
            {
                ltd.IsSelected = true;
                Selection = ltd.ContentItem;

                this.SelectionPath = this.GetLocationPath(ltd);
                m_lastSelectedLtd = ltd;

                SelectionChanged?.Invoke(this, ltd);
            }
        }

        /// <summary>
        /// Builds a slash-separated path of names from the top down, for example "Sites/Team/Docs".
        /// It walks up through m_Tree and stops when the item is gone from ContentManager, the
        /// parent node is missing, or the Guid.Empty node is reached.
        /// </summary>
        private string GetLocationPath(LocationTagData ltd)
        {
            List<string> pathSegments = new List<string>();

            LocationTagData currentNode = ltd;

            do
            {
                pathSegments.Insert(0, currentNode.ContentItem.Name);

                if (!ContentManager.Instance.Contains(currentNode.ContentItem.ID))
                {
                    break;
                }

                Guid parentID;
                var citem = ContentManager.Instance[currentNode.ContentItem.ID];

                // Links use the parent ID stored on the node's item; other items use the parent ID
                // of ContentManager's current item.
                if (currentNode.ContentItem.IsLink)
                {
                    parentID = currentNode.ContentItem.ParentID;
                }
                else
                {
                    parentID = citem.ParentID;
                }

                if (m_Tree == null || !m_Tree.ContainsKey(parentID))
                {
                    break;
                }

                currentNode = m_Tree[parentID];
            } while (currentNode.ContentItem.ID != Guid.Empty);                      
            
            return string.Join("/", pathSegments.ToArray());
        }
        
        /// <summary>
        /// Accepts a TextBox change event or a plain string. It records the text, pushes it on the
        /// queue, and moves the deadline 500 ms ahead. Typing "abc" at 0, 100 and 200 ms leaves a
        /// deadline of 700 ms, and the next tick after that filters "abc".
        /// </summary>
        private void OnSearchTextChanged(object args)
        {
            string text = "";
            if (args != null)
            {
                if (args is System.Windows.Controls.TextChangedEventArgs)
                {
                    var e = args as System.Windows.Controls.TextChangedEventArgs;
                    text = (e.Source as TextBox).Text;
                }
                else if (args is string)
                {
                    text = args as string;
                }
            }

            // perform local filtering in this window
            this.m_SearchText = text;

            lock (m_filterQueue)
            {
                m_filterQueue.Push(text);
                m_searchTimeOut = DateTime.Now.AddMilliseconds(500);
            }

        }

        private DateTime? m_searchTimeOut;

        /// <summary>
        /// Runs every 100 ms. Once the search deadline passes and no filter is running, it keeps
        /// only the newest queued text and applies it on ParentDispatcher; then it expires sync
        /// entries whose timeout has passed.
        /// </summary>
        private void m_keyTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.ParentDispatcher != null && m_searchTimeOut.HasValue && DateTime.Now > m_searchTimeOut.Value)
            {
                if (m_filterQueue.Count > 0)
                {
                    string filter = "";
                    if (!m_filtering)
                    {
                        lock (m_filterQueue)
                        {
                            filter = m_filterQueue.Pop();

                            m_filterQueue.Clear();

                            m_searchTimeOut = null;
                        }

                        this.ParentDispatcher.Invoke(new Action(
                            delegate ()
                            {
                                try
                                {
                                    // Texts longer than two characters are searched, and an empty
                                    // text restores the full tree and the last selection. One or
                                    // two characters do nothing, and because the queue was already
                                    // cleared they are dropped.
                                    if (filter.Length > 2)
                                    {
                                        BusyStateChanged?.Invoke(this, true);

                                        this.Filter(filter);

                                        BusyStateChanged?.Invoke(this, false);
                                    }
                                    else if (filter.Length == 0)
                                    {
                                        BusyStateChanged?.Invoke(this, true);

                                        // default expanded tree
                                        ResetTree();
                                        SelectItem(m_lastSelectedLtd);

                                        BusyStateChanged?.Invoke(this, false);
                                    }
                                }
                                catch (Exception)
                                {
                                    LocalLogger.Instance.Debug("LP Search crashed... {0}", this.m_SearchText);
                                }
                            }));

                    }
                }
            }

            // Entries past their SyncTimeout are collected first and removed after the loop,
            // because a dictionary cannot be changed while it is enumerated.
            lock (m_nowSyncing)
            {
                if (m_nowSyncing.Count > 0)
                {
                    DateTime currTime = System.DateTime.Now;
                    List<Guid> keysToDelete = new List<Guid>();

                    foreach (KeyValuePair<Guid, LocationTagData> item in m_nowSyncing)
                    {
                        if (currTime > item.Value.SyncTimeout)
                        {
                            // remove now syncing item

                            item.Value.IsSyncing = false;
                            LocalLogger.Instance.Debug("LP Sync Timeout {0}", item.Value.ContentItem.ID);

                            keysToDelete.Add(item.Key);
                        }
                    }

                    foreach (Guid item in keysToDelete)
                    {
                        if (m_nowSyncing.ContainsKey(item))
                            m_nowSyncing.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// A change to SearchText also queues the text for filtering. OnSearchTextChanged writes
        /// the field directly, so this does not recurse.
        /// </summary>
        protected void OnPropertyChanged(string propName)
        {
            if (propName == "SearchText")
            {
                this.OnSearchTextChanged(this.m_SearchText);
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region Comparator classes
        /// <summary>
        /// Orders tree view items by their string headers with String.Compare. If the first header
        /// is not a string, the items compare as equal.
        /// </summary>
        public class TreeNodeComparator : IComparer<System.Windows.Controls.TreeViewItem>
        {
            #region IComparer<T> Members

            public int Compare(TreeViewItem a, TreeViewItem b)
            {
                if (a.Header is String)
                {
                    String header1 = a.Header as String;
                    String header2 = b.Header as String;
                    return String.Compare(header1, header2);
                }
                else
                {
                    return 0;
                }
            }

            #endregion
        }

        public class LTDComparer : IComparer<LocationTagData>
        {
            #region IComparer<T> Members

            /// <summary>
            /// Nodes that can never be uploaded to sort first; ties are ordered by name with
            /// String.Compare. For example, a non-uploadable "Zeta" comes before an uploadable
            /// "Alpha".
            /// </summary>
            public int Compare(LocationTagData a, LocationTagData b)
            {
                if (a.EverCanUpload == b.EverCanUpload)
                {
                    return String.Compare(a.ContentItem.Name, b.ContentItem.Name);
                }
                else
                {
                    if (!a.EverCanUpload)
                        return -1;
                    else
                        return 1;
                }
            }

            #endregion
        }
        #endregion
    }
}

using Galsarel.General;
using Galsarel.General.Classes;
using Galsarel.General.Commands;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.UI.Controls;
using Galsarel.General.Utilities;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;
using Galsarel.Diagnostics.Client;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System;
using Galsarel.General.Resources;

namespace Galsarel.Outlook.UI.Upload
{
    /// <summary>
    /// The upload attachments window.
    /// </summary>
    public partial class UploadWindow : Window, INotifyPropertyChanged
    {
       
        #region Members

        private IContentItem m_Root = null;
        private bool m_IncludeRoot = false;
        private bool m_ShowStreams = true;
        private string m_WindowTitle;        
        private string m_DeselectAllLabel;
        private string m_ItemSelectLabel;        
        private UploadItemType m_UploadItemType = UploadItemType.Items;
        private IContentItem m_SelectedLocation = null;
        private bool _OkButtonEnabled;
        private bool _PinButtonEnabled;
        private bool _AddFolderButtonEnabled;
        private bool _CancelButtonEnabled;
         
        /// <summary>
        /// Created once and never replaced, since Items has no setter. Bindings keep the same
        /// collection for the window's lifetime.
        /// </summary>
        private ObservableCollection<ChecklistItem> m_Items = new ObservableCollection<ChecklistItem>();
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="root">The selection root.</param>
        public UploadWindow(IEnumerable<ChecklistItem> items, IContentItem root = null, UploadItemType itemType = UploadItemType.Items, bool includeRoot = false, bool showStreams = true)
        {
            System.Windows.Forms.Screen here = System.Windows.Forms.Screen.FromPoint(
                 new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));

             this.InitializeComponent();           
            this.DataContext = this;
            // UploadItemType must be set before SetupLabels, which switches on it. Otherwise the
            // generic item labels are shown.
            UploadItemType = itemType;
            SetupLabels();
            // OK and New Folder are not set here. They stay false until the first
            // UpdateButtonStates call.
            SetupButtons();
            CheckListItemsSetup(items);
            Root = root;
            this.IncludeRoot = includeRoot;
            this.ShowStreams = showStreams;
        }
        #endregion

        #region Properties

        #region Commands

        /// <summary>
        /// Change the OK button label to meet the specific use.
        /// </summary>
        public string OkButtonLabel { get; private set; }

        /// <summary>
        /// Change the Pin button label to meet the specific use.
        /// </summary>
        public string PinButtonLabel { get; private set; }

        /// <summary>
        /// Change the Cancel button label to meet the specific use.
        /// </summary>
        public string CancelButtonLabel { get; private set; }

         /// <summary>
        /// OK button enable or disable.
        /// </summary>
        public bool OkButtonEnabled
        {
            get { return _OkButtonEnabled; }
            set
            {
                _OkButtonEnabled = value;
                // Notifies on every assignment, even when the value is unchanged, unlike the Add
                // Folder setter.
                OnPropertyChanged("OkButtonEnabled");
            }
        }
        /// <summary>
        /// Pin button enable or disable.
        /// </summary>
        public bool PinButtonEnabled
        {
            get { return _PinButtonEnabled; }
            set
            {
                _PinButtonEnabled = value;
                OnPropertyChanged("PinButtonEnabled");
            }
        }

        /// <summary>
        /// Add Folder button enable or disable.
        /// </summary>
        public bool AddFolderButtonEnabled
        {
            get { return _AddFolderButtonEnabled; }
            set
            {
                if (_AddFolderButtonEnabled != value)
                {
                    _AddFolderButtonEnabled = value;
                    OnPropertyChanged("AddFolderButtonEnabled");
                }
            }
        }

        /// <summary>
        /// Cancel button enable or disable.
        /// </summary>
        public bool CancelButtonEnabled
        {
            get { return _CancelButtonEnabled; }
            set
            {
                _CancelButtonEnabled = value;
                OnPropertyChanged("CancelButtonEnabled");
            }
        }
        /// <summary>
        /// OK button command.
        /// </summary>
        public ICommand OkButtonCommand
        {
            // Each read creates a new command instance. A binding keeps the one it got when it was
            // evaluated.
            get { return new SimpleCommand(e => OnOK(e)); }
        }
        /// <summary>
        /// Pin button command.
        /// </summary>
        public ICommand PinButtonCommand
        {
            get { return new SimpleCommand(e => OnPin(e)); }
        }

        /// <summary>
        /// Add folder button command.
        /// </summary>
        public ICommand AddFolderButtonCommand
        {
            get { return new SimpleCommand(e => OnAddFolder(e)); }
        }

        /// <summary>
        /// Cancel button command.
        /// </summary>
        public ICommand CancelButtonCommand
        {
            get { return new SimpleCommand(e => OnCancel(e)); }
        }

        /// <summary>
        /// Item selection command.
        /// </summary>
        public ICommand OnItemSelectCommand
        {
            get { return new SimpleCommand(e => OnItemSelect(e)); }
        }


        #endregion

        #region Items

        /// <summary>
        /// Items for the checklist
        /// </summary>
        public ObservableCollection<ChecklistItem> Items
        {
            get
            {
                return m_Items;
            }
        }

        #endregion

        /// <summary>
        /// The root of the selection.
        /// </summary>
        public IContentItem Root
        {
            get
            {
                return m_Root;
            }

            set
            {
                if (m_Root != value)
                {
                    m_Root = value;
                    OnPropertyChanged("Root");
                }
            }
        }

        /// <summary>
        /// Whether to show the root node in the selection tree.
        /// </summary>
        public bool IncludeRoot
        {
            get
            {
                return m_IncludeRoot;
            }

            set
            {
                if (m_IncludeRoot != value)
                {
                    m_IncludeRoot = value;
                    OnPropertyChanged("IncludeRoot");
                }
            }
        }

        /// <summary>
        /// Whether to show streams in the selection tree.
        /// </summary>
        public bool ShowStreams
        {
            get
            {
                return m_ShowStreams;
            }

            set
            {
                if (m_ShowStreams != value)
                {
                    m_ShowStreams = value;
                    OnPropertyChanged("ShowStreams");
                }
            }
        }
        
        /// <summary>
        /// The window title.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return m_WindowTitle;
            }

            set
            {
                if (m_WindowTitle != value)
                {
                    m_WindowTitle = value;
                    OnPropertyChanged("WindowTitle");
                }
            }
        }

        /// <summary>
        /// The deselect all label.
        /// </summary>
        public string DeselectAllLabel
        {
            get
            {
                return m_DeselectAllLabel;
            }

            set
            {
                if (m_DeselectAllLabel != value)
                {
                    m_DeselectAllLabel = value;
                    OnPropertyChanged("DeselectAllLabel");
                }
            }
        }

        /// <summary>
        /// The attachment select label.
        /// </summary>
        public string ItemSelectLabel
        {
            get
            {
                return m_ItemSelectLabel;
            }

            set
            {
                if (m_ItemSelectLabel != value)
                {
                    m_ItemSelectLabel = value;
                    OnPropertyChanged("ItemSelectLabel");
                }
            }
        }

       
     
        /// <summary>
        /// The upload item type to provide the most accurate window title and add item label.
        /// </summary>
        public UploadItemType UploadItemType
        {
            get
            {
                return m_UploadItemType;
            }

            set
            {
                if (m_UploadItemType != value)
                {
                    m_UploadItemType = value;
                    OnPropertyChanged("UploadItemType");
                }
            }

        }

        /// <summary>
        /// The selected target location.
        /// </summary>
        public IContentItem SelectedLocation
        {
            get
            {
                return m_SelectedLocation;
            }

            set
            {
                if (m_SelectedLocation != value)
                {
                    m_SelectedLocation = value;
                    OnPropertyChanged("SelectedLocation");
                }
            }
        }

        /// <summary>
        /// The selected objects retuned to the caller
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                 // Returns the wrapped Item of each ticked entry, not the ChecklistItem. The list
                 // is built anew on every read.
                 List<object> selectedItems = new List<object>();                
                foreach (var item in checkListItems.SelectedItems)
                {
                    var chkitem = item as ChecklistItem;
                    selectedItems.Add(chkitem.Item);
                }
                return selectedItems;
            }
        }
        #endregion

        #region Methods

        private void SetupLabels()
        {
            // Window title and attachmentSelect label reflect upload type.
            switch (UploadItemType)
            {
                
                case UploadItemType.Emails:                 
                    WindowTitle = Strings.WindowTitle_UploadEmails;
                    ItemSelectLabel = Strings.Prompt_Choose_Emails;                   
                    break;

                case UploadItemType.Attachments:
                    WindowTitle = Strings.WindowTitle_UploadAttachments;
                    ItemSelectLabel = Strings.Prompt_Choose_Attachments;                                        
                    break;

                default:                 
                    WindowTitle = Strings.WindowTitle_UploadItems;
                    ItemSelectLabel = Strings.Prompt_Choose_Items;                   
                    break;
            }

            // Deselect all label.
            DeselectAllLabel = Strings.Deselect_All;
        }

        private void SetupButtons()
        {
            OkButtonLabel = Strings.OK_Label;
            PinButtonLabel = Strings.Label_Pin;
            PinButtonEnabled = false;
            CancelButtonLabel = Strings.Cancel_Label;
            CancelButtonEnabled = false;          
        }

        /// <summary>
        /// Items are appended synchronously on the application's dispatcher. Nothing already
        /// present is removed. A null sequence throws in the foreach.
        /// </summary>
        private void CheckListItemsSetup(IEnumerable<ChecklistItem> items)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                DeselectAllLabel = Strings.Deselect_All;
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            });
        }
       

        private void OnItemSelect(object obj)
        {
            UpdateButtonStates();
        }
        /// <summary>
        /// Acts as a toggle. Any selection, even partial, clears everything; only an empty
        /// selection selects all items.
        /// </summary>
        private void AllItemCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (checkListItems.SelectedItems.Count > 0)
            {
                checkListItems.SelectedItems.Clear();
            }
            else
            {
                foreach (ChecklistItem item in Items)
                {
                    checkListItems.SelectedItems.Add(item);
                }
            }
        }
        #region UploadWindow Events
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Restore position from last show.
            DialogUtils.LoadWindowState(this);
            // Jumps to the node saved by the last successful OK. Guid.Empty is used when nothing
            // has been saved yet.
            locationPicker.JumpToNode = LocalSettings.Value<Guid>("LastNodeLocationPicker", Guid.Empty);
        }
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            // Save position for next show.
            DialogUtils.SaveWindowState(this);
        }
        #endregion
        /// <summary>
        /// This method is to manage button state.
        /// </summary>
        /// <param name="isSearchDiscoveryMode">Whether a search result is selected.</param>
        private void UpdateButtonStates(bool? isSearchDiscoveryMode = default(bool?))
        {
            // Button state always follows the picker's current selection. This overwrites any
            // SelectedLocation set by the caller just before.
            SelectedLocation = locationPicker.Selection;
            // Does the location selected accept uploads?
            Galsarel.Hermes.TItem selectedStoreItem = SelectedLocation?.StorageItems.Exists(x => x is Galsarel.Hermes.Content.SyncEngineItem) == true ? (SelectedLocation[StorageTypes.Sync] as SyncEngineItem).StoreItem as Galsarel.Hermes.TItem : null;
            
            
            // Both parts of the consultant's answer must hold: the flag is true and the second
            // value is present. The query runs twice.
            bool canAddItems = selectedStoreItem != null &&
                HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(selectedStoreItem.Field).first == true && 
                HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(selectedStoreItem.Field).second != null;

            // Maybe the user selected a link.		
            IContentItem real = SelectedLocation?.IsLink == true ? ContentManager.Instance[SelectedLocation.ID] : null;		
            Galsarel.Hermes.TItem realStoreItem = real?.StorageItems.Exists(x => x is Galsarel.Hermes.Content.SyncEngineItem) == true ? (real[StorageTypes.Sync] as SyncEngineItem).StoreItem as Galsarel.Hermes.TItem : null;

            bool realCanAddItems = realStoreItem != null &&  realStoreItem.Field != null &&
                HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(realStoreItem.Field).first == true &&
                HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(realStoreItem.Field).second != null;

            // Get Ok button for upload status
            if (isSearchDiscoveryMode.HasValue && isSearchDiscoveryMode == true)
            {
                OkButtonEnabled = true;
            }
            else
            {
                // OK needs at least one ticked item plus an upload-capable target. That target is
                // either the selection itself (sync storage, EverCanUploadTo, add-items support)
                // or, for a link, the item the link points to.
                OkButtonEnabled = (Items.Where(selection => selection.IsSelected).Count() > 0) && ((checkListItems.SelectedItems.Count > 0 && SelectedLocation != null && SelectedLocation.Contains(StorageTypes.Sync) && SelectedLocation[StorageTypes.Sync].EverCanUploadTo && canAddItems) || (real != null && real.Contains(StorageTypes.Sync) && real[StorageTypes.Sync].EverCanUploadTo && realCanAddItems));
            }

            // Pin and New Folder share one rule: not the root, not a special folder, has sync
            // storage, not a subsite. The sync storage item is cast directly, so it must implement
            // ISyncEngineItem.
            PinButtonEnabled = SelectedLocation != null && !SelectedLocation.IsRoot && !SelectedLocation.IsSpecialFolder && SelectedLocation.Contains(StorageTypes.Sync) && ((ISyncEngineItem)SelectedLocation[StorageTypes.Sync]).IsSubSite == false;                                                                                             
            AddFolderButtonEnabled = ((SelectedLocation != null) && !SelectedLocation.IsRoot && !SelectedLocation.IsSpecialFolder && SelectedLocation.Contains(StorageTypes.Sync) && !((ISyncEngineItem)SelectedLocation[StorageTypes.Sync]).IsSubSite);
            // New Folder stays disabled unless the AddNewFolderAllowed local setting is true. It
            // defaults to false.
            AddFolderButtonEnabled &= LocalSettings.Value<bool>("AddNewFolderAllowed", false);

            // The toggle button reads "Deselect all" whenever anything is ticked. This matches the
            // behavior of AllItemCheckedChanged.
            DeselectAllLabel = checkListItems.SelectedItems.Count > 0 ? Strings.Deselect_All : Strings.Select_All;

        }

        private async void OnOK(object parameter)
        {
            if (locationPicker.m_vm != null && locationPicker.m_vm.IsNavBasedSelection == false)
            {               
                // Only the first discovery search result is used as the target, whatever else the
                // search returned.
                DiscoverySearchResult syncItem = locationPicker.m_vm.DiscoverySearchResults.FirstOrDefault();
                if (syncItem != null)
                {
                    int accountId = syncItem.AccountId;
                    IItem utilityItem = HermesManager.Instance.LoadItemById(accountId);
                    if (utilityItem != null)
                    {
                        IAccount account = utilityItem.getAccount();

                        // Generate the string from the ID.
                        string urlPath = syncItem.Url;

                        SupportsCanGetItemFromString fromString = account.supportsCanGetItemFromString();
                        if (fromString.first == true && fromString.second != null)
                        {
                            // Trim the account url from the item's url.
                            string websiteUrl = HermesManager.Instance.GetAccountWebPageUrl(account).TrimEnd(new char[] { '/' }).ToLowerInvariant();
                            // The site URL loses its trailing slash and is lowercased, then the
                            // lowercased item URL has every occurrence of it removed, leaving the
                            // path relative to the account. The result is always lowercase.
                            string checkItemStringPath = urlPath.ToLowerInvariant().Replace(websiteUrl, "");

                             HermesManager.Instance.PushNewLocationDiscoveryUrl(checkItemStringPath);

                            // Usually fails the first time we ask for it, but if we follow the mechanism for setting off discovery on an attribute we can be scarily successful.
                            fromString.second.getItemFromString(new SyncString(checkItemStringPath));

                            // Wait for the item to be resolved.
                            for (int i = 0; i < 100; i++)
                            {
                                await Task.Delay(TimeSpan.FromMilliseconds(400));
                                if (PresentationSource.FromVisual(this) == null)
                                {
                                    break;
                                }

                                IItem resolvedItem = null;
                                // Contains is checked first so the indexer below is only used for
                                // an ID ContentManager already holds.
                                if (HermesManager.Instance.IsDiscoveryItemResolved(checkItemStringPath, out resolvedItem) && ContentManager.Instance.Contains(resolvedItem.getId()))
                                {
                                    // This takes the item by ref and may replace it. The lookup
                                    // below uses whatever reference comes back.
                                    HermesManager.Instance.ClearChangeTokenIfInvalid(ref resolvedItem);
                                    IContentItem item = ContentManager.Instance[resolvedItem.getId()];
                                    if (item != null)
                                    {
                                        SelectedLocation = item;
                                        // Setting DialogResult requires the window to have been
                                        // opened with ShowDialog.
                                        DialogResult = true;
                                        Close();
                                        break;
                                    }
                                }
                            }                        
                        }
                    }
                }
            }
            else
            {
                // Without sync storage and without being a link, the dialog stays open and only
                // Pin is turned off.
                if (SelectedLocation != null && (SelectedLocation.Contains(StorageTypes.Sync) || SelectedLocation.IsLink))
                {
                    // Save settings.
                    LocalSettings.Instance.UpdateSetting("LastNodeLocationPicker", locationPicker.Selection.ID, false, false);

                    SelectedLocation = locationPicker.Selection;

                    // Maybe the user selected a link.
                    IContentItem real = ContentManager.Instance[SelectedLocation.ID];

                    // Whatever was selected, if the underlying item doesn't support uploads, 
                    // then disable Pin option since it won't work either way.
                    IStorageItem storageItem = SelectedLocation.IsLink == true ? (real.Contains(StorageTypes.Sync) ? real[StorageTypes.Sync] : null) : locationPicker.Selection[StorageTypes.Sync];
                    // Returning here leaves the dialog open with no result.
                    if (storageItem == null)
                    {
                        return;
                    }
                    // This only affects Pin. OK still continues and closes the dialog with true.
                    if (storageItem.CanUploadTo == false)
                    {
                        PinButtonEnabled = false;
                    }

                    if (SelectedLocation.IsLink == true)
                    {
                        // The link is replaced by its target, so the caller reads the real item
                        // from SelectedLocation, never the link.
                        SelectedLocation = real;
                    }
                    // Any exception while clearing the change token is discarded so the dialog
                    // still closes with true.
                    try
                    {
                        // The item that is selected in the UploadWindow picker will get released by the Picker.  This vestigial
                        // code attempted to run through the ClearChangeTokenIfInvalid task as soon as the location was selected.  Good
                        // as gold (probably) but the task is actually designed to pass a BLANK change token the second time through
                        // an action so as to cause the adapter to fetch the item fresh. Since the item that is selected in the upload 
                        // window NEVER gets cleared (it is an HermesManager cached item) two things happen:
                        // 1) the 'real' item that is being uploaded to has result errors that we see as a failure to load the FORM of
                        //    the target upload location (giving rise to the original stream versus root web in that case).
                        // 2) the interference causes some calls to see a closed StoreItem (since it has been Released by other callers)
                        //    rather than the uncached full version.
                        //
                        // However, if nothing is done with the object reference we obtain (if we're nulling it out in the end) there 
                        // might be more safety.
                        SyncEngineItem realItem = SelectedLocation[StorageTypes.Sync] as SyncEngineItem;
                        if (realItem != null)
                        {
                            TItem tItem = realItem.StoreItem as TItem;
                            if (tItem != null)
                            {
                                // Copied into a local because ClearChangeTokenIfInvalid takes it
                                // by ref. Only this local can be replaced, not the Field.
                                IItem item = tItem.Field;
                                if (item != null)
                                {
                                    HermesManager.Instance.ClearChangeTokenIfInvalid(ref item);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    DialogResult = true;
                    Close();
                }
                else
                {
                    // Can't OK, in most cases should have been caught above, but just in case.
                    PinButtonEnabled = false;
                }                
            }
        }
        #region ToolBoxCommands Events
        /// <summary>
        /// Logs the pin gesture, then leaves the pinning to whoever handles the broadcast. Does
        /// nothing with no selection.
        /// </summary>
        private void OnPin(object parameter)
        {
            if (locationPicker.Selection != null)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.Picker, EngageGestureMetric.None));

                ViewMessenger.Broadcast(ViewMessage.PinLocation, locationPicker.Selection);
            }
        }

        private void OnAddFolder(object parameter)
        {
            if (locationPicker.Selection != null)
            {
                // Creating the folder is left to the receiver of this message.
                ViewMessenger.Broadcast(ViewMessage.AddFolder, locationPicker.Selection);
            }
        }

        private void OnCancel(object parameter)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Invoke runs the update on the window's thread and blocks the raising thread until it
        /// finishes.
        /// </summary>
        private void LocationPicker_BusyStateChanged(object sender, bool e)
        {            
            this.Dispatcher.Invoke(() =>
            {
                UpdateButtonStates();
            });            
        }

        private void LocationPicker_SearchStateChanged(object sender, bool e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // The flag tells UpdateButtonStates whether search results are being shown, which
                // switches how OK is enabled.
                UpdateButtonStates(e);
            });
        }

        private void LocationPicker_FolderCollapsed(object sender, IContentItem e)
        {
        }

        private void LocationPicker_FolderExpanded(object sender, IContentItem e)
        {
            this.Dispatcher.Invoke(() =>
            {
                PopulateFolder(e);
            });                

        }

        private void LocationPicker_FolderSelected(object sender, IContentItem e)
        {
        }

        private void PopulateFolder(IContentItem e)
        {
            LocalLogger.Instance.Debug("PopulateFolder {0}", e.Path);

            SelectedLocation = e;
            // Buttons are refreshed before the loading check, so they update even while the picker
            // is still loading.
            UpdateButtonStates();

            // No child fetch is started while the picker is still loading.
            if (locationPicker.IsLoading == true)
            {
                return;
            }

            try
            {
                if (e.Contains(StorageTypes.Sync) || e.IsLink)
                {
                    // Find the SE item.
                    IContentItem real = e.IsLink == true ? ContentManager.Instance[e.ID] : null;

                    // For a link, the target's sync item is used. Anything that is not a
                    // SyncEngineItem ends the method without a fetch.
                    SyncEngineItem storageItem = (real != null ? (real.Contains(StorageTypes.Sync) ? real[StorageTypes.Sync] : null) : e[StorageTypes.Sync]) as SyncEngineItem;
                    if (storageItem == null)
                    {
                        return;
                    }
                    
                    // Expand/collapse the node.
                    TItem item = storageItem.StoreItem as TItem;
                    if (item != null && item.Field != null)
                    {
                        if (e.IsRoot == true)
                        {
                            // Refresh login status.
                            HermesManager.Instance.UndeferLogin(item.Field);
                        }

                        // The fetch is only started here. Intermediate updates let the tree fill
                        // in while results arrive.
                        HermesManager.Instance.StartGetChildItemsForParent(item.Field, sendIntermediateUpdates: true);
                    }                    
                    // Clean it up.
                    storageItem.Release();
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex, "Unable to dig into a location picker node for further nav-synching.");
            }
        }

        #endregion

        #region INotifyPropertyChanged
        /// <summary>
        /// PropertyChanged notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
        #endregion


    }
}

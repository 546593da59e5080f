/*
 * Wraps one content item as a bindable tree node that holds its children, a separately maintained
 * list of visible children, and display state such as expansion, selection, sync and upload flags,
 * brushes and icons. Every property setter funnels through OnPropertyChanged, which runs side
 * effects before notifying bindings: changing IsExpanded raises Expanded or Collapsed, and
 * changing IsSyncing starts or stops a 125 ms timer that turns SyncAnimationAngle. UpdateStatus
 * queries the provider's upload permission off the calling thread and then refreshes NodeImage
 * from IconManager. DisplayName, SortField and IsSearchIconVisible are computed from ContentItem
 * on every read.
 */
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Galsarel.General.Controls
{
    public class LocationTagData : INotifyPropertyChanged
    {
        /// <summary>
        /// Created stopped and only started or stopped from OnPropertyChanged. No
        /// SynchronizingObject is set, so Elapsed runs on a thread-pool thread, and the angle
        /// change notifications come from there.
        /// </summary>
        private System.Timers.Timer m_syncAnimTimer = new System.Timers.Timer { Interval = 125, AutoReset = true, Enabled = false };
        private IContentItem m_ContentItem;
        private bool m_IsExpanded = false;
        private bool m_IsFiltered = false;
        private bool m_IsSelected = false;
        private bool m_IsSyncing = false;
        private bool m_CanUpload = true;
        private bool m_EverCanUpload = true;
        private Brush m_Foreground = Brushes.Gray;
        private Brush m_Background = null;
        /// <summary>
        /// Kept apart from m_Children so a filtered view can be shown while the full child list
        /// stays intact.
        /// </summary>
        private ObservableCollection<LocationTagData> m_VisibleChildren = new ObservableCollection<LocationTagData>();
        private ObservableCollection<LocationTagData> m_Children = new ObservableCollection<LocationTagData>();
        private BitmapImage m_NodeImage = null;
        public EventHandler Expanded;
        public EventHandler Collapsed;
        private ImageSource m_SyncImage;
        private ImageSource m_SearchImage;
        private double m_SyncAnimationAngle;
        private DateTime m_SyncTimeout = DateTime.MinValue;

        public LocationTagData()
        {
            m_syncAnimTimer.Elapsed += m_syncAnimTimer_Elapsed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<LocationTagData> VisibleChildren
        {
            get { return m_VisibleChildren; }
            // Replaces the whole collection, so bindings need this notification to pick up the new
            // instance.
            set{ m_VisibleChildren = value; OnPropertyChanged("VisibleChildren"); }
        }

        public ObservableCollection<LocationTagData> Children
        {
            get { return m_Children; }
        }
        /// <summary>
        /// Clears both lists but raises only the Children notification, since the collection
        /// instances stay the same.
        /// </summary>
        public void RemoveAllChildren()
        {
            Children.Clear();
            VisibleChildren.Clear();
            OnPropertyChanged("Children");
        }

        public void RemoveAllVisibleChildren()
        {
            // Swaps in a fresh collection, unlike RemoveAllChildren which clears in place.
            VisibleChildren = new ObservableCollection<LocationTagData>();
            OnPropertyChanged("VisibleChildren");
        }



        public void RemoveChild(LocationTagData ltd)
        {
            Children.Remove(ltd);
            OnPropertyChanged("Children");
        }

        public void RemoveVisibleChild(LocationTagData ltd)
        {
            VisibleChildren.Remove(ltd);
            OnPropertyChanged("VisibleChildren");
        }

        public IContentItem ContentItem
        {
            get { return m_ContentItem; }
            set
            {
                if (m_ContentItem != value)
                {
                    m_ContentItem = value; 
                    OnPropertyChanged("ContentItem"); 
                }
            }
        }

        /// <summary>
        /// For a link, appends the target's path in parentheses, for example "Docs" linking to an
        /// item at "/a/b" gives "Docs (/a/b)". Any failure while resolving the target is caught and
        /// the plain name is returned.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string name = ContentItem.Name;
                if (ContentItem.IsLink)
                {
                    IContentItem item = null;
                    try { if (ContentItem.Attributes.ContainsType(AttributeTypes.Link)) {
                            LinkAttribute la = ContentItem.Attributes[AttributeTypes.Link] as LinkAttribute;
                            item = ContentManager.Instance[la.LinkID];
                        }
                    }
                    catch (Exception) { item = null; }
                    if (item != null)
                    {
                        name += string.Format(" ({0})", item.Path);
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Valid only while the item is set and ContentManager still holds its ID. Assigning any
        /// value stores nothing and only prompts bindings to read the getter again.
        /// </summary>
        public bool IsContentItemValid
        {
            get { return (m_ContentItem != null && ContentManager.Instance.Contains(m_ContentItem.ID)); }
            set { OnPropertyChanged("IsContentItemValid"); }
        }

        public bool IsFiltered
        {
            get { return m_IsFiltered; }
            set{ if (m_IsFiltered != value) { m_IsFiltered = value; OnPropertyChanged("IsFiltered");} }
        }
        public bool IsSelected
        {
            get { return m_IsSelected; }
            set { if (m_IsSelected != value) { m_IsSelected = value; OnPropertyChanged("IsSelected"); } }
        }
        public bool IsSyncing
        {
            get { return m_IsSyncing; }
            set
            {
                if (m_IsSyncing != value)
                {
                    m_IsSyncing = value;
                    OnPropertyChanged("IsSyncing");
                }
            }
        }
        public ImageSource SyncImage
        {
            get { return m_SyncImage; }
            set
            {
                if (m_SyncImage != value)
                {
                    m_SyncImage = value;
                    OnPropertyChanged("SyncImage");
                }
            }
        }
        public ImageSource SearchImage
        {
            get { return m_SearchImage; }
            set
            {
                if (m_SearchImage != value)
                {
                    m_SearchImage = value;
                    OnPropertyChanged("SearchImage");
                }
            }
        }
        public double SyncAnimationAngle
        {
            get { return m_SyncAnimationAngle; }
            set
            {
                if (m_SyncAnimationAngle != value)
                {
                    m_SyncAnimationAngle = value;
                    OnPropertyChanged("SyncAnimationAngle");
                }
            }
        }
        /// <summary>
        /// Moved one minute ahead each time IsSyncing turns true. Nothing in this class reads it
        /// back.
        /// </summary>
        public DateTime SyncTimeout { get { return m_SyncTimeout; } private set { m_SyncTimeout = value; } }

        public bool CanUpload
        {
            get { return m_CanUpload; }
            set
            {
                if (m_CanUpload != value)
                {
                    m_CanUpload = value;
                    OnPropertyChanged("CanUpload");
                }
            }
        }
        public bool EverCanUpload
        {
            get { return m_EverCanUpload; }
            set
            {
                if (m_EverCanUpload != value)
                {
                    m_EverCanUpload = value;
                    OnPropertyChanged("EverCanUpload");
                }
            }
        }
        public bool IsSearchEnabled { get; set; }

        /// <summary>
        /// Matches on the lowercased end of the provider's base image ID, so a differently cased
        /// file name such as "Provider_Icon.PNG" also shows the search icon. Returns false when
        /// search is disabled or the item has no provider storage.
        /// </summary>
        public bool IsSearchIconVisible
        {
            get
            {
                bool result = false;
                if (IsSearchEnabled && ContentItem.Contains(StorageTypes.Provider))
                {
                    string key = ContentItem[StorageTypes.Provider].BaseImageID.ToLowerInvariant();
                    result = key.EndsWith("provider_icon.png") || key.EndsWith("sub_sites.png");
                }
                return result;
            }
        }
        public BitmapImage NodeImage
        {
            get { return m_NodeImage; }
            set
            {
                if (m_NodeImage != value)
                {
                    m_NodeImage = value;
                    OnPropertyChanged("NodeImage");
                }
            }
        }

        public Brush Foreground
        {
            get
            {
                // Once EverCanUpload is true or the item is a link, the getter stores Black in the
                // field, so a later setter value only lasts until the next read under those
                // conditions.
                m_Foreground = (EverCanUpload || m_ContentItem.IsLink) ? Brushes.Black : m_Foreground;
                return m_Foreground;
            }
            set
            {
                if (m_Foreground != value)
                {
                    m_Foreground = value;
                    OnPropertyChanged("Foreground");
                }
            }
        }

        public Brush Background
        {
            get { return m_Background; }
            set
            {
                if (m_Background != value)
                {
                    m_Background = value;
                    OnPropertyChanged("Background");
                }
            }
        }

        public bool IsExpanded
        {
            get { return m_IsExpanded; }
            set
            {
                if(m_IsExpanded != value)
                {
                    m_IsExpanded = value;
                    OnPropertyChanged("IsExpanded");                
                }
            }
        }


        public string SortField
        {
            // Puts uploadable nodes after the rest in ascending order, for example "0Archive"
            // sorts before "1Docs", with names deciding within each group. A null ContentItem
            // leaves just the prefix.
            get { return (EverCanUpload ? "1" : "0") + ContentItem?.Name; }
        }

        /// <summary>
        /// Runs the CanUploadTo query on a task-pool thread so a slow provider does not block the
        /// caller. After the await, execution resumes on the captured context, where CanUpload is
        /// set and the icon is refreshed. Items without provider storage are left unchanged.
        /// </summary>
        public async void UpdateStatus() {
            if (m_ContentItem.Contains(StorageTypes.Provider)) {
                CanUpload = await Task.Factory.StartNew<bool>(() => { return m_ContentItem[StorageTypes.Provider].CanUploadTo; });
                UpdateNodeImage(); 
            }
        }
        public void UpdateNodeImage()
        {
            string id = string.Empty;
            // Stream items keep the initial id. Links look up the provider image through
            // ContentManager, and other items read their own provider storage.
            if (!ContentItem.IsStream)
            {
                if (ContentItem.IsLink)
                {
                    IContentItem item = ContentManager.Instance[ContentItem.ID];
                    if (item != null) { if (item.Contains(StorageTypes.Provider)) { id = item[StorageTypes.Provider].BaseImageID; } }
                }
                else
                {
                    id = ContentItem[StorageTypes.Provider].BaseImageID;
                }
            }
            // If IconManager has no entry for the chosen id, NodeImage is set to null instead of
            // keeping a stale icon.
            if (Resources.IconManager.Instance.Contains(id))
            {
                NodeImage = Resources.IconManager.Instance[id];
            }
            else
            {
                NodeImage = null;
            }
        }
        private void m_syncAnimTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Advances by an eighth of a turn and wraps, for example 315 + 45 = 360, which becomes
            // 0. At 125 ms per tick, that makes one full turn per second.
            SyncAnimationAngle += 45.0;
            SyncAnimationAngle %= 360.0;
        }
        private void OnPropertyChanged(string property)
        {
            // The side effects run before PropertyChanged is raised, so listeners already see the
            // events fired and the timer started or stopped.
            switch(property)
            {
                case "IsExpanded":
                    if (m_IsExpanded) { Expanded(this, new EventArgs()); }
                    else { Collapsed(this, new EventArgs()); }
                    break;
                case "IsSyncing":
                    if(IsSyncing) 
                    { 
                        // Restarting from zero makes each sync begin its spin from the same
                        // position. The assignment also raises its own SyncAnimationAngle
                        // notification.
                        SyncAnimationAngle = 0.0;
                        m_syncAnimTimer.Start(); 
                        m_SyncTimeout = DateTime.Now.AddMinutes(1);
                    }
                    else
                    {
                        m_syncAnimTimer.Stop(); 
                    }
                    break;
            }
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        }
    }
}

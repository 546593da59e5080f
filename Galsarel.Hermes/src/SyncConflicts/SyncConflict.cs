/*
 * Wraps one naming conflict from the sync layer as a bindable model. The constructor takes the
 * original and conflicting items from the conflict, looks them up in the content manager and fills
 * display fields such as site, path, names, sizes, users and dates. The chosen action lives in
 * Resolution and can be set directly, through the four boolean flags or through the four commands.
 * Each change runs UpdateResolution to adjust the action image and new-name visibility, then
 * raises StateChanged and PropertyChanged. Execute later sends the stored choice back to the
 * conflict and reports whether a call was made.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

using Galsarel.General.Utilities;
using Galsarel.General.Interfaces;
using ZenvoLin;
using Galsarel.General;
using Galsarel.General.Commands;
using Galsarel.General.Resources;

using System.Windows.Input;
using System.Windows.Media;
using ZenvoLin.Client.Extensions;

namespace Galsarel.Hermes.SyncConflicts
{
    using Galsarel.General;

    public class SyncConflict : INotifyPropertyChanged
    {
        /// <summary>
        /// The sync-layer conflict being wrapped; Execute sends the chosen action to it.
        /// </summary>
        private ISyncNamingConflict m_conflict;

        /// <summary>
        /// -5 marks an id that could not be read; the lazy getters load only when the id is above
        /// zero, so -5 never triggers a load.
        /// </summary>
        private int m_LocalItemId = -5;
        /// <summary>
        /// The sync-layer item and its content-manager counterpart; the latter stays null when the
        /// content manager does not hold that id.
        /// </summary>
        private TItem m_LocalItem;
        private IContentItem m_LocalCItem;

        /// <summary>
        /// Remote counterparts of the local fields above, following the same -5 rule.
        /// </summary>
        private int m_RemoteItemId = -5;
        private TItem m_RemoteItem;
        private IContentItem m_RemoteCItem;

        /// <summary>
        /// OldName comes from the content item or from the link display name. NewName starts as
        /// OldName plus "-1" and is the text the two rename actions send.
        /// </summary>
        private string m_OldName;
        private string m_NewName;
        private string m_DisplayName;
        private string m_Error;
        private string m_ErrorDetail;
        private string m_Info;

        private string m_Site;
        private string m_Path;

        private SyncConflictStatus m_LocalStatus;
        private SyncConflictStatus m_RemoteStatus;

        /// <summary>
        /// Of these, ActImage is the one UpdateResolution sets; it is null while the choice is
        /// pending.
        /// </summary>
        private ImageSource m_SrcImage;
        private ImageSource m_ActImage;
        private ImageSource m_DstImage;

        /// <summary>
        /// Visible only for the two rename choices, so the new-name field shows exactly when
        /// Execute would use it.
        /// </summary>
        private Visibility m_NewNameVisibility;

        /// <summary>
        /// Local and remote metadata for display. Sizes are preformatted text from FormatFileSize,
        /// and dates are converted to local time or fall back to DateTime.Now.
        /// </summary>
        private DateTime m_LclDateCrea;
        private DateTime m_LclDateMod;

        private string m_LclUserCrea;
        private string m_LclUserMod;

        private string m_LclFileSize;

        private DateTime m_RmtDateCrea;
        private DateTime m_RmtDateMod;

        private string m_RmtUserCrea;
        private string m_RmtUserMod;

        private string m_RmtFileSize;

        private ConflictResolution m_Resolution;

        /// <summary>
        /// Raised after each real change of Resolution, before the Resolution PropertyChanged;
        /// SyncConflictList subscribes to it and relays it.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// The local item's field id, or -5 when the original item or its field was null;
        /// SyncConflictList stores and removes conflicts by this value.
        /// </summary>
        public int ID { get { return m_LocalItemId; } }

        /// <summary>
        /// Order matters here. The ids are read before any lookups. Site must be set before
        /// GetFileInfo, which scans path segments for it. The detail readers run after the items
        /// are known, and UpdateResolution runs last.
        /// </summary>
        public SyncConflict(ISyncNamingConflict conflict)
        {
            m_conflict = conflict;

            // Null items pass through these casts as null; a non-null item of another type throws
            // InvalidCastException.
            m_LocalItem = (TItem)m_conflict.getOriginalItem();
            m_RemoteItem = (TItem)m_conflict.getConflictingItem();

            // Both checks are needed because either the item or its Field can be absent; in either
            // case the id stays -5.
            m_LocalItemId = (m_LocalItem != null) && (m_LocalItem.Field != null) ? m_LocalItem.Field.getId() : -5;
            m_RemoteItemId = (m_RemoteItem != null) && (m_RemoteItem.Field != null) ? m_RemoteItem.Field.getId() : -5;

            // Goes through the setter, so it only runs UpdateResolution and raises StateChanged if
            // the stored value differs from Pending. The final UpdateResolution call below sets
            // the pending visuals either way.
            Resolution = ConflictResolution.Pending;

            // With no local item the display name is empty rather than null.
            DisplayName = (m_LocalItem != null) ? m_LocalItem.DisplayName : "";
            LocalCItem = null;
            RemoteCItem = null;
            Error = "Conflict";
            ErrorDetail = Strings.Title_SyncConflict_Filename;

            if (m_LocalItem != null)
            {
                // When the content manager knows the item, Site is the first entry of its path
                // list, and Path and OldName come from the content item itself.
                if (ContentManager.Instance.Contains(m_LocalItem.Id))
                {
                    LocalCItem = ContentManager.Instance[m_LocalItem.Id];

                    if (LocalCItem != null)
                    {
                        String[] paths = LocalCItem.PathList.ToArray();

                        Site = paths[0];
                        Path = LocalCItem.Path;
                        OldName = LocalCItem.Name;
                    }
                }
                else
                {
                    // Otherwise Site is the account's display name. It is assigned before
                    // GetFileInfo because that method looks for this exact name among the path
                    // segments.
                    IAccount account = m_LocalItem.Field.getAccount();
                    Site = account.getDisplayName().std_str();
                    GetFileInfo(m_LocalItem);
                }
            }

            if (m_RemoteItem != null)
            {
                // For the remote item only the content-manager counterpart is looked up; site,
                // path and name always come from the local side.
                if (ContentManager.Instance.Contains(m_RemoteItem.Id))
                {
                    RemoteCItem = ContentManager.Instance[m_RemoteItem.Id];
                }
            }

            if (m_LocalItem != null)
            {
                // GetLocalInfo and GetRemoteInfo read the items through the LocalItem and
                // RemoteItem getters, which return the fields set above.
                GetLocalInfo();
            }

            if (m_RemoteItem != null)
            {
                GetRemoteInfo();
            }

            // Example: OldName "report.docx" gives "report.docx-1". If OldName was never set, null
            // concatenates as empty and NewName becomes "-1".
            NewName = OldName + "-1";

            UpdateResolution();
        }

        /// <summary>
        /// Loads the item by id on the first read when the field is null and the id is positive,
        /// then caches it. The setter raises no PropertyChanged.
        /// </summary>
        public TItem LocalItem
        {
            get
            {
                if ((m_LocalItem == null) && (m_LocalItemId > 0))
                {
                    m_LocalItem = (TItem)HermesManager.Instance.LoadItemById(m_LocalItemId);
                }

                return m_LocalItem;
            }
            set
            {
                if (m_LocalItem != value)
                {
                    m_LocalItem = value;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged as "OriginalItem" rather than "LocalCItem", so bindings must
        /// listen for that name.
        /// </summary>
        public IContentItem LocalCItem
        {
            get { return m_LocalCItem; }
            set
            {
                if (m_LocalCItem != value)
                {
                    m_LocalCItem = value;
                    OnPropertyChanged("OriginalItem");
                }
            }
        }

        /// <summary>
        /// Same lazy load-by-id and caching as LocalItem, using the remote id.
        /// </summary>
        public TItem RemoteItem
        {
            get
            {
                if ((m_RemoteItem == null) && (m_RemoteItemId > 0))
                {
                    m_RemoteItem = (TItem)HermesManager.Instance.LoadItemById(m_RemoteItemId);
                }

                return m_RemoteItem;
            }
            set
            {
                if (m_RemoteItem != value)
                {
                    m_RemoteItem = value;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged as "ConflictedItem" rather than "RemoteCItem".
        /// </summary>
        public IContentItem RemoteCItem
        {
            get { return m_RemoteCItem; }
            set
            {
                if (m_RemoteCItem != value)
                {
                    m_RemoteCItem = value;
                    OnPropertyChanged("ConflictedItem");
                }
            }
        }

        /// <summary>
        /// Like the plain properties that follow, the setter compares with != and raises
        /// PropertyChanged under its own name only when the value changes, so repeated equal
        /// assignments stay silent.
        /// </summary>
        public string OldName
        {
            get { return m_OldName; }
            set
            {
                if (m_OldName != value)
                {
                    m_OldName = value;
                    OnPropertyChanged("OldName");
                }
            }
        }

        public string NewName
        {
            get { return m_NewName; }
            set
            {
                if (m_NewName != value)
                {
                    m_NewName = value;
                    OnPropertyChanged("NewName");
                }
            }
        }

        public string DisplayName
        {
            get { return m_DisplayName; }
            set
            {
                if (m_DisplayName != value)
                {
                    m_DisplayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }


        public string Error
        {
            get { return m_Error; }
            set
            {
                if (m_Error != value)
                {
                    m_Error = value;
                    OnPropertyChanged("Error");
                }
            }
        }

        public string ErrorDetail
        {
            get { return m_ErrorDetail; }
            set
            {
                if (m_ErrorDetail != value)
                {
                    m_ErrorDetail = value;
                    OnPropertyChanged("ErrorDetail");
                }
            }
        }

        public string Info
        {
            get { return m_Info; }
            set
            {
                if (m_Info != value)
                {
                    m_Info = value;
                    OnPropertyChanged("Info");
                }
            }
        }

        public string Site
        {
            get { return m_Site; }
            set
            {
                if (m_Site != value)
                {
                    m_Site = value;
                    OnPropertyChanged("Site");
                }
            }
        }

        public string Path
        {
            get { return m_Path; }
            set
            {
                if (m_Path != value)
                {
                    m_Path = value;
                    OnPropertyChanged("Path");
                }
            }
        }

        public SyncConflictStatus LocalStatus
        {
            get { return m_LocalStatus; }
            set
            {
                if (m_LocalStatus != value)
                {
                    m_LocalStatus = value;
                    OnPropertyChanged("LocalStatus");
                }
            }
        }

        public SyncConflictStatus RemoteStatus
        {
            get { return m_RemoteStatus; }
            set
            {
                if (m_RemoteStatus != value)
                {
                    m_RemoteStatus = value;
                    OnPropertyChanged("RemoteStatus");
                }
            }
        }

        public ImageSource SrcImage
        {
            get { return m_SrcImage; }
            set
            {
                if (m_SrcImage != value)
                {
                    m_SrcImage = value;
                    OnPropertyChanged("SrcImage");
                }
            }
        }

        public ImageSource ActImage
        {
            get { return m_ActImage; }
            set
            {
                if (m_ActImage != value)
                {
                    m_ActImage = value;
                    OnPropertyChanged("ActImage");
                }
            }
        }

        public ImageSource DstImage
        {
            get { return m_DstImage; }
            set
            {
                if (m_DstImage != value)
                {
                    m_DstImage = value;
                    OnPropertyChanged("DstImage");
                }
            }
        }

        public Visibility NewNameVisibility
        {
            get { return m_NewNameVisibility; }
            set
            {
                if (m_NewNameVisibility != value)
                {
                    m_NewNameVisibility = value;
                    OnPropertyChanged("NewNameVisibility");
                }
            }
        }

        /// <summary>
        /// Set only by GetLocalInfo; it keeps the DateTime default when the date capability or
        /// provider is missing.
        /// </summary>
        public DateTime LclDateCrea
        {
            get { return m_LclDateCrea; }
            set
            {
                if (m_LclDateCrea != value)
                {
                    m_LclDateCrea = value;
                    OnPropertyChanged("LclDateCrea");
                }
            }
        }

        public DateTime LclDateMod
        {
            get { return m_LclDateMod; }
            set
            {
                if (m_LclDateMod != value)
                {
                    m_LclDateMod = value;
                    OnPropertyChanged("LclDateMod");
                }
            }
        }

        public string LclUserCrea
        {
            get { return m_LclUserCrea; }
            set
            {
                if (m_LclUserCrea != value)
                {
                    m_LclUserCrea = value;
                    OnPropertyChanged("LclUserCrea");
                }
            }
        }

        public string LclUserMod
        {
            get { return m_LclUserMod; }
            set
            {
                if (m_LclUserMod != value)
                {
                    m_LclUserMod = value;
                    OnPropertyChanged("LclUserMod");
                }
            }
        }

        /// <summary>
        /// Already formatted text such as "12 KB", not a byte count.
        /// </summary>
        public string LclFileSize
        {
            get { return m_LclFileSize; }
            set
            {
                if (m_LclFileSize != value)
                {
                    m_LclFileSize = value;
                    OnPropertyChanged("LclFileSize");
                }
            }
        }

        public DateTime RmtDateCrea
        {
            get { return m_RmtDateCrea; }
            set
            {
                if (m_RmtDateCrea != value)
                {
                    m_RmtDateCrea = value;
                    OnPropertyChanged("RmtDateCrea");
                }
            }
        }

        public DateTime RmtDateMod
        {
            get { return m_RmtDateMod; }
            set
            {
                if (m_RmtDateMod != value)
                {
                    m_RmtDateMod = value;
                    OnPropertyChanged("RmtDateMod");
                }
            }
        }

        public string RmtUserCrea
        {
            get { return m_RmtUserCrea; }
            set
            {
                if (m_RmtUserCrea != value)
                {
                    m_RmtUserCrea = value;
                    OnPropertyChanged("RmtUserCrea");
                }
            }
        }

        public string RmtUserMod
        {
            get { return m_RmtUserMod; }
            set
            {
                if (m_RmtUserMod != value)
                {
                    m_RmtUserMod = value;
                    OnPropertyChanged("RmtUserMod");
                }
            }
        }

        public string RmtFileSize
        {
            get { return m_RmtFileSize; }
            set
            {
                if (m_RmtFileSize != value)
                {
                    m_RmtFileSize = value;
                    OnPropertyChanged("RmtFileSize");
                }
            }
        }

        /// <summary>
        /// UpdateResolution runs first so the image, flags and visibility already match the new
        /// value when StateChanged and then PropertyChanged fire. UpdateResolution assigns true to
        /// one Is* flag. That flag's getter already reads true because m_Resolution was just
        /// stored, so the flag setter does nothing and no recursion occurs.
        /// </summary>
        public ConflictResolution Resolution
        {
            get { return m_Resolution; }
            set
            {
                if (m_Resolution != value)
                {
                    m_Resolution = value;
                    UpdateResolution();
                    if (StateChanged != null)
                    {
                        StateChanged(this, new EventArgs());
                    }

                    OnPropertyChanged("Resolution");
                }
            }
        }

        /// <summary>
        /// The written value is used only in the comparison. Writing true when not pending selects
        /// Pending. Writing false while pending leaves Resolution at Pending and only raises
        /// IsPending. Writing a value equal to the current state does nothing.
        /// </summary>
        public bool IsPending
        {
            get { return (Resolution == ConflictResolution.Pending); }
            set
            {
                if (IsPending != value)
                {
                    Resolution = ConflictResolution.Pending;
                    OnPropertyChanged("IsPending");
                }
            }
        }

        /// <summary>
        /// Same pattern as IsPending, selecting OverwriteRemoteItem on any differing write.
        /// </summary>
        public bool IsOverwriteRemote
        {
            get { return (Resolution == ConflictResolution.OverwriteRemoteItem); }
            set
            {
                if (IsOverwriteRemote != value)
                {
                    Resolution = ConflictResolution.OverwriteRemoteItem;
                    OnPropertyChanged("IsOverwriteRemote");
                }
            }
        }

        /// <summary>
        /// Same pattern as IsPending, selecting RenameLocalItem.
        /// </summary>
        public bool IsRenameLocal
        {
            get { return (Resolution == ConflictResolution.RenameLocalItem); }
            set
            {
                if (IsRenameLocal != value)
                {
                    Resolution = ConflictResolution.RenameLocalItem;
                    OnPropertyChanged("IsRenameLocal");
                }
            }
        }

        /// <summary>
        /// Same pattern as IsPending, selecting RenameRemoteItem.
        /// </summary>
        public bool IsRenameRemote
        {
            get { return (Resolution == ConflictResolution.RenameRemoteItem); }
            set
            {
                if (IsRenameRemote != value)
                {
                    Resolution = ConflictResolution.RenameRemoteItem;
                    OnPropertyChanged("IsRenameRemote");
                }
            }
        }


        /// <summary>
        /// Each read builds a new SimpleCommand whose action ignores its parameter and assigns
        /// Resolution, so it takes the same setter path as the flags.
        /// </summary>
        public ICommand PendingCommand
        {
            get
            {
                return new SimpleCommand ((e) =>
                {
                    Resolution = ConflictResolution.Pending;
                }
                );
            }
        }

        public ICommand OverwriteRemoteCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    Resolution = ConflictResolution.OverwriteRemoteItem;
                }
                );
            }
        }

        public ICommand RenameRemoteCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    Resolution = ConflictResolution.RenameRemoteItem;
                }
                );
            }
        }

        public ICommand RenameLocalCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    Resolution = ConflictResolution.RenameLocalItem;
                }
                );
            }
        }

        /// <summary>
        /// Maps the stored choice to visuals. The three action choices share the check image, and
        /// only the two renames show the new-name field. Pending clears the image and hides the
        /// field. Resolved, Cancelled and any other value leave every visual as it was.
        /// </summary>
        private void UpdateResolution()
        {
            switch (m_Resolution)
            {
                case ConflictResolution.OverwriteRemoteItem:
                    ActImage = ImageResources.Resource("Graphics/png/sync-conflict-check.png");
                    // The getter is already true at this point, so this assignment raises nothing.
                    IsOverwriteRemote = true;
                    NewNameVisibility = Visibility.Collapsed;
                    break;

                case ConflictResolution.RenameRemoteItem:
                    ActImage = ImageResources.Resource("Graphics/png/sync-conflict-check.png");
                    IsRenameRemote = true;
                    NewNameVisibility = Visibility.Visible;
                    break;

                case ConflictResolution.RenameLocalItem:
                    ActImage = ImageResources.Resource("Graphics/png/sync-conflict-check.png");
                    IsRenameLocal = true;
                    NewNameVisibility = Visibility.Visible;
                    break;

                case ConflictResolution.Pending:
                    IsPending = true;
                    ActImage = null;
                    NewNameVisibility = Visibility.Collapsed;
                    break;

                case ConflictResolution.Resolved:
                case ConflictResolution.Cancelled:
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends the chosen action to the wrapped conflict and returns true only when a call was
        /// made. Both renames need a non-empty NewName; with null or "" they call nothing and
        /// return false. Pending, Resolved and Cancelled also return false. Resolution itself is
        /// not changed here.
        /// </summary>
        public bool Execute()
        {
            bool ret = false;

            switch (Resolution)
            {
                case ConflictResolution.OverwriteRemoteItem:
                    m_conflict.overwriteOriginalItem();
                    ret = true;
                    break;

                case ConflictResolution.RenameRemoteItem:
                    if (!String.IsNullOrEmpty(m_NewName))
                    {
                        m_conflict.renameConflictingItem(new SyncString(m_NewName));
                        ret = true;
                    }
                    break;

                case ConflictResolution.RenameLocalItem:
                    if (!String.IsNullOrEmpty(m_NewName))
                    {
                        m_conflict.renameOriginalItem(new SyncString(m_NewName));
                        ret = true;
                    }
                    break;

                case ConflictResolution.Pending:
                case ConflictResolution.Resolved:
                case ConflictResolution.Cancelled:
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Fills OldName and Path for an item the content manager did not supply. The link path is
        /// split on '/'; only when it is null does the content item's path list serve instead.
        /// Segments from index 3 up to the one before last are scanned. Once a segment equals Site
        /// (invariant, case-insensitive), each later scanned segment is appended with a trailing
        /// '/'. Example: "a/b/c/d/Site/x/y/file" gives eight parts, and i runs 3 to 6. "d" is
        /// skipped, "Site" sets found, and "x" and "y" give Path "x/y/".
        /// </summary>
        private void GetFileInfo(TItem item)
        {
            string path = HermesManager.Instance.GetLinkPath(item.Field);
            OldName = HermesManager.Instance.GetLinkDisplayName(item.Field);

            String[] paths = null;

            if (path != null)
            {
                paths = path.Split('/');
            }

            // An empty-string link path still splits into one empty segment, so it skips this
            // fallback and ends with Path "".
            if ((paths == null) && ContentManager.Instance.Contains(item.getId()))
            {
                IContentItem ci = ContentManager.Instance[item.getId()];

                if (ci != null)
                {
                    paths = ci.PathList.ToArray();
                }
            }

            if ((paths != null) && (paths.Length > 0))
            {
                // Path stays "" when Site never matches or there are four or fewer segments. Each
                // append raises PropertyChanged for Path.
                Path = "";

                bool found = false;

                for (int i = 3; i < paths.Length-1; i++)
                {
                    if (!found && (String.Compare(paths[i], Site, StringComparison.InvariantCultureIgnoreCase) == 0))
                    {
                        found = true;
                    }
                    else if (found)
                    {
                        Path += paths[i] + "/";
                    }
                }
            }
            else
            {
                Path = String.Format("{0}", Strings.Error_CouldNotGetPath);
            }
        }

        /// <summary>
        /// Asks the behavior consultant about three capabilities of the local item's field: file
        /// stats, user stats and date stats. Each answer's first member says whether the capability
        /// is supported, and its second holds the provider. A null consultant, an unsupported
        /// capability or a null provider leaves the matching fields unchanged.
        /// </summary>
        private void GetLocalInfo()
        {
            IBehaviorConsultant iBC = HermesManager.Instance.BehaviorConsultant;

            if (iBC != null)
            {
                SupportsCanHaveFileStats fileStats = iBC.supportsCanHaveFileStats(LocalItem.Field);

                if ((fileStats != null) && fileStats.first)
                {
                    ICanHaveFileStats chfl = fileStats.second;

                    if (chfl != null)
                    {
                        LclFileSize = FormatFileSize(chfl.getFileSize());
                    }
                }

                SupportsCanHaveUserModificationStats userStats = iBC.supportsCanHaveUserModificationStats(LocalItem.Field);

                if ((userStats != null) && userStats.first)
                {
                    ICanHaveUserModificationStats chup = userStats.second;

                    if (chup != null)
                    {
                        IUser createdByUser = chup.getCreatedByUser();
                        IUser modifiedByUser = chup.getLastModifiedByUser();
                        // A missing user shows as an empty string.
                        LclUserCrea = (createdByUser == null) ? "" : createdByUser.getDisplayName().std_str();
                        LclUserMod = (modifiedByUser == null) ? "" : modifiedByUser.getDisplayName().std_str();
                    }
                }

                SupportsCanHaveModificationStats modStats = iBC.supportsCanHaveModificationStats(LocalItem.Field);

                if ((modStats != null) && modStats.first)
                {
                    ICanHaveModificationStats chmd = modStats.second;

                    if (chmd != null)
                    {
                        IDateTime createDate = chmd.getCreationDate();
                        IDateTime modDate = chmd.getLastModificationDate();
                        // A missing date falls back to the current time at the moment of reading;
                        // a present one is converted through ToLocalTime.
                        LclDateCrea = (createDate == null) ? (DateTime.Now) : HermesManager.Instance.ToLocalTime(createDate.ToDateTime());
                        LclDateMod = (modDate == null) ? (DateTime.Now) : HermesManager.Instance.ToLocalTime(modDate.ToDateTime());
                    }
                }
            }
        }

        /// <summary>
        /// Same three capability checks as GetLocalInfo, run on the remote item and written to the
        /// Rmt fields.
        /// </summary>
        private void GetRemoteInfo()
        {
            IBehaviorConsultant iBC = HermesManager.Instance.BehaviorConsultant;

            if (iBC != null)
            {
                SupportsCanHaveFileStats fileStats = iBC.supportsCanHaveFileStats(RemoteItem.Field);

                if ((fileStats != null) && fileStats.first)
                {
                    ICanHaveFileStats chfl = fileStats.second;

                    if (chfl != null)
                    {
                        RmtFileSize = FormatFileSize(chfl.getFileSize());
                    }
                }

                SupportsCanHaveUserModificationStats userStats = iBC.supportsCanHaveUserModificationStats(RemoteItem.Field);

                if ((userStats != null) && userStats.first)
                {
                    ICanHaveUserModificationStats chup = userStats.second;

                    if (chup != null)
                    {
                        IUser createdByUser = chup.getCreatedByUser();
                        IUser modifiedByUser = chup.getLastModifiedByUser();
                        RmtUserCrea = (createdByUser == null) ? "" : createdByUser.getDisplayName().std_str();
                        RmtUserMod = (modifiedByUser == null) ? "" : modifiedByUser.getDisplayName().std_str();
                    }
                }

                SupportsCanHaveModificationStats modStats = iBC.supportsCanHaveModificationStats(RemoteItem.Field);

                if ((modStats != null) && modStats.first)
                {
                    ICanHaveModificationStats chmd = modStats.second;

                    if (chmd != null)
                    {
                        IDateTime createDate = chmd.getCreationDate();
                        IDateTime modDate = chmd.getLastModificationDate();
                        RmtDateCrea = (createDate == null) ? (DateTime.Now) : HermesManager.Instance.ToLocalTime(createDate.ToDateTime());
                        RmtDateMod = (modDate == null) ? (DateTime.Now) : HermesManager.Instance.ToLocalTime(modDate.ToDateTime());
                    }
                }
            }
        }

        /// <summary>
        /// Divides by 1024 with integer truncation until the value is below 1024, then labels it
        /// with that unit; negative sizes give the not-available text. Example: 1,572,864 becomes
        /// 1536 and then 1, giving "1 MB". 1536 bytes gives "1 KB" because the remainder is
        /// dropped. Only sizes of 1024 PB or more reach the last unit.
        /// </summary>
        private string FormatFileSize(long size)
        {
            if (size < 0)
                return Galsarel.General.Resources.Strings.Conflict_SizeNotAvailable;

            if (size < 1024)
                return String.Format("{0} B", size);

            size /= 1024;

            if (size < 1024)
                return String.Format("{0} KB", size);

            size /= 1024;

            if (size < 1024)
                return String.Format("{0} MB", size);

            size /= 1024;

            if (size < 1024)
                return String.Format("{0} GB", size);

            size /= 1024;

            if (size < 1024)
                return String.Format("{0} TB", size);

            size /= 1024;

            if (size < 1024)
                return String.Format("{0} PB", size);

            size /= 1024;

            return String.Format("{0} XB", size);
        }

        /// <summary>
        /// Raised by every setter that changes a value; the null check skips it when nobody is
        /// subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

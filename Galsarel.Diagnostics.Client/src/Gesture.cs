/*
 * Turns an enum value that names a user action into a slash-separated path of three parts, such as
 * Upload/DragAndDropCopyToLocation/Selected00003. It finds the path at the same index in a
 * parallel string array. Every constructor leads to one private constructor, which picks the
 * entry, checks it against the enum name, and then fills or removes the optional count slot.
 * LoggingManager reads the result in two ways: it broadcasts the whole path, and it passes the
 * three parts to TrackEvent as form, category and action.
 */
namespace Galsarel.Diagnostics.Client
{
    using System;
    using System.Linq;

    /// <summary>
    /// The path is built and checked in the constructor and only read afterwards, so an instance
    /// cannot change once it exists.
    /// </summary>
    public class Gesture
    {
        /// <summary>
        /// Holds the final path, with the count digits already inserted or the {0} placeholder
        /// already removed.
        /// </summary>
        private string _gesture;

#region Private/Internal Members
        /// <summary>
        /// The default count of -1 means "no count", so a {0} slot in the entry is dropped rather
        /// than filled.
        /// </summary>
        public Gesture(EngageGesture engageGesture, int count = -1)
            : this(_gestureList, engageGesture, count)
        {
        }

        /// <summary>
        /// An EngageGesture given by its number.
        /// </summary>
        public Gesture(int engageGesture, int count)
            : this((EngageGesture)engageGesture, count)
        {
        }

        /// <summary>
        /// EngageGestureMetric.None carries no count.
        /// </summary>
        public Gesture(EngageGesture engageGesture, EngageGestureMetric metric)
            : this(engageGesture)
        {
        }

        /// <summary>
        /// Administrator gestures never carry a count, so any {0} in their entry would simply be
        /// removed.
        /// </summary>
        public Gesture(AdminGesture adminGesture)
            : this(_adminGestureList, adminGesture, -1)
        {
        }

        /// <summary>
        /// Like administrator gestures, user gestures are built with count -1 and never carry a
        /// number.
        /// </summary>
        public Gesture(UserGesture userGesture)
            : this(_userGestureList, userGesture, -1)
        {
        }

        /// <summary>
        /// The enum's numeric value is used as the index into the given list, so the list and the
        /// enum must keep the same order.
        /// </summary>
        private Gesture(string[] gestureList, Enum gesture, int count)
        {
            // Every step runs inside this try, so a bad index, a name mismatch or a format failure
            // all end as the same ApplicationException.
            try
            {
                // If the enum value is past the end of the list, this line throws
                // IndexOutOfRangeException, which the catch below turns into the setup error.
                _gesture = gestureList[Convert.ToInt32(gesture)];
                // The check removes the slashes and turns {0} into X, then compares the result
                // with the enum name character for character. For example,
                // "Upload/DragAndDropCopyToLocation/Selected{0}" becomes
                // UploadDragAndDropCopyToLocationSelectedX, and "About/Box/" becomes AboutBox. The
                // check only runs when that particular gesture is constructed.
                if (_gesture.Replace("/", "").Replace("{0}", "X") != Enum.GetName(gesture.GetType(), gesture))
                    throw new Exception();
                // A count is written only when it is zero or more and the entry has a slot for it.
                // A negative count, or an entry without {0}, leaves the count out.
                if (count >= 0 && _gesture.Contains("{0}"))
                {
                    // D5 pads the count to at least five digits: 3 becomes 00003 and 1234 becomes
                    // 01234, while 123456 stays 123456.
                    string countString = count.ToString("D5");
                    // The entry is used as a format string, so an entry holding any other braces
                    // would throw here and be reported as a setup error.
                    _gesture = string.Format(_gesture, countString);
                }
                // Strips the slot when no count was written. For example,
                // "Application/Outlook/AddInStartupTime{0}" becomes
                // "Application/Outlook/AddInStartupTime". After formatting, no slot is left, so
                // this does nothing.
                _gesture = _gesture.Replace("{0}", "");
            }
            catch(Exception)
            {
                // Any failure above lands here, including a mismatch between an enum name and its
                // list entry.
                throw new ApplicationException("The gesture being logged has not been setup correctly in code.");
            }
        }

        /// <summary>
        /// The entry at index i belongs to EngageGesture value i. Add a new gesture in both places
        /// at the same position, preferably at the end so that existing values keep their indices.
        /// Each entry needs exactly two slashes, or the GestureElement properties return empty
        /// strings for it.
        /// </summary>
        private static string[] _gestureList = new string[]
            {
                "Application/Outlook/Startup", //Must be defined as the first element in the _gestureList array
                "Application/Outlook/Shutdown", //Must be defined as the second element in the _gestureList array
                "Application/Ribbon/AboutDialog",
                "Application/Ribbon/GiveFeedback",
                "Application/Ribbon/ManualStartSyncAll",
                "Application/Ribbon/LocalSettings",

                "Upload/DragAndDropCopyToLocation/Selected{0}",
                "Upload/DragAndDropCopyToVirtual/Selected{0}",
                "Upload/DragAndDropMoveToLocation/Selected{0}",
                "Upload/DragAndDropMoveToVirtual/Selected{0}",
                "Upload/RibbonCopyDocumentInSelection/Selected{0}",
                "Upload/RibbonMoveDocumentInSelection/Selected{0}",
                "Upload/RibbonCopyAttachmentInSelection/Selected{0}",
                "Upload/RibbonSendAndFile/Selected00001",
                "Upload/RibbonSendAndFile/RequestedButBlocked",
                "Upload/UploadWindowCopySelection/Selected{0}",
                "Upload/UploadWindowMoveSelection/Selected{0}",

                "Locations/Ribbon/AddSiteSharePoint",
                "Locations/Ribbon/AddSiteDropbox",
                "Locations/Tree/AddSiteSharePoint",
                "Locations/Tree/AddSiteDropbox",
                "Locations/Tree/ViewLocation",
                "Locations/Tree/ViewLocationInBrowser",
                "Locations/Tree/ViewLocationHomePage",
                "Locations/Tree/ChangeItemView",
                "Locations/SeeAvailableItemViews/Found{0}",
                "Locations/Ribbon/ViewLocation",
                "Locations/Ribbon/ViewLocationHomePage",
                "Locations/Tree/ManualStartSyncLocation",

                "LocationView/CopyLinkToClipboard/Selected{0}",
                "LocationView/SendLinkByMail/Selected{0}",
                "LocationView/SendAttachmentByMail/Selected{0}",

                "Locations/UploadWindow/PinLocation",
                "Locations/OutlookNavigator/PinLocation",
                "Locations/Tree/PinLocation",
                "Locations/Tree/UnpinLocation",
                "Locations/Tree/TakeOffline",
                "Locations/Tree/RemoveFromLocalStorage",
                "Locations/Tree/RemoveAccount",
                "Locations/Tree/ExplcitPrepare",
                "Locations/Tree/ImplicitPrepare",

                "Application/Outlook/AddInStartupTime{0}",
                "Locations/Tree/AddNewFolder",
                "Locations/UploadWindow/AddNewFolder",
                "Locations/Tree/SearchSite",
                "Message/Ribbon/SearchForAttach",
                "Search/StartSearch/NoResults",
                "Search/StartSearch/ResultsFound",
                "Search/StartSearch/MoreResultsThanThreshold",
                "Search/StartSearch/Error",
                "SearchResult/Click/Open",
                "SearchResult/Click/AttachInMessage",
                "SearchResult/Click/LinkInMessage",
                "SearchResult/Click/SelectLocation",
                "Upload/DragAndDropItems/Selected{0}",
                "RepositoryTelemetry/ViewThreshold/Exceeded",

                // Names with fewer than three words keep three elements by leaving the last ones empty.
                "About/Box/",
                "Add/Dropbox/Site",
                "Add/SharePoint/Site",
                "Add/Site/",
                "AskToPreapre/Upload/Location",
                "Attach/FromSubscribed/Sites",
                "Attach_/Email_/Click",
                "AttemptTo/CreateNew/Folder",
                "Change/Item/View",
                "Copy/Attachments/",
                "Copy/Email/",
                "Copy/Email/AndAttachments",
                "Copy/Link/Clipboard",
                "Copy/Link/Email",
                "DataViews/Retrieved/Count",
                "Documents/Search/SuccessCount",
                "Documents/Search/SuccessCountZero",
                "Documents/Search/SuccessError",
                "Documents/Search/SuccessMaxCount",
                "DragDrop/CopyTo/Location",
                "DragDrop/MirrorTo/Location",
                "DragEmail/ToCopy/Folder",
                "DragEmail/ToCopy/Location",
                "DragEmail/ToMirror/Folder",
                "DragEmail/ToMirror/Location",
                "Drag/FromExternal/Source",
                "E11_/SendingFile/Failed",
                "E8_/SendToSP_/DialogOpen",
                "Feedback//",
                "NavigatedTo/Location/ClassicView",
                "NavigatedTo/Location/WebView",
                "Offline/To/Online",
                "Online/To/Offline",
                "PST/Folder/Publish",
                "Picker//",
                "Remove/Account/",
                "Remove_/Root/Location",
                "Remove_/Stream_/RootLocation",
                "Search/Folder/Limit",
                "Search/From/Pane",
                "Settings//",
                "SharePoint/Search/Result",
                "SharePoint/SearchResult/Full",
                "SharePoint/SearchResult/None",
                "Sync/All/Accounts",
                "Sync/Folder/",
                "Timeout/Error/",
                "View/Item/InBrowser",
            };

        /// <summary>
        /// Paired by index with AdminGesture, under the same name-matching check.
        /// </summary>
        private static string[] _adminGestureList = new string[]
            {
                "Deactivate/Home/Page",
            };

        /// <summary>
        /// Paired by index with UserGesture, under the same name-matching check.
        /// </summary>
        private static string[] _userGestureList = new string[]
            {
                "ChangeTo/Folder/View",
            };
#endregion
#region Public Members
        /// <summary>
        /// Each value is an index into _gestureList. Its name must equal the matching entry with
        /// the slashes removed and {0} written as X.
        /// </summary>
        public enum EngageGesture
        {
            /// <summary>
            /// Starting at 0 lines the values up with the array indices; the following members
            /// count up by one from here.
            /// </summary>
            ApplicationOutlookStartup = 0,
            ApplicationOutlookShutdown,
            ApplicationRibbonAboutDialog,
            ApplicationRibbonGiveFeedback,
            ApplicationRibbonManualStartSyncAll,
            ApplicationRibbonLocalSettings,

            UploadDragAndDropCopyToLocationSelectedX,
            UploadDragAndDropCopyToVirtualSelectedX,
            UploadDragAndDropMoveToLocationSelectedX,
            UploadDragAndDropMoveToVirtualSelectedX,
            UploadRibbonCopyDocumentInSelectionSelectedX,
            UploadRibbonMoveDocumentInSelectionSelectedX,
            UploadRibbonCopyAttachmentInSelectionSelectedX,
            /// <summary>
            /// The entry holds the literal digits 00001 rather than a slot, so any count passed in
            /// is ignored and the name spells those digits out.
            /// </summary>
            UploadRibbonSendAndFileSelected00001,
            UploadRibbonSendAndFileRequestedButBlocked,
            UploadUploadWindowCopySelectionSelectedX,
            UploadUploadWindowMoveSelectionSelectedX,

            LocationsRibbonAddSiteSharePoint,
            LocationsRibbonAddSiteDropbox,
            LocationsTreeAddSiteSharePoint,
            LocationsTreeAddSiteDropbox,
            LocationsTreeViewLocation,
            LocationsTreeViewLocationInBrowser,
            LocationsTreeViewLocationHomePage,
            LocationsTreeChangeItemView,
            /// <summary>
            /// The X marks the {0} slot: a count of 12 gives
            /// Locations/SeeAvailableItemViews/Found00012.
            /// </summary>
            LocationsSeeAvailableItemViewsFoundX,
            LocationsRibbonViewLocation,
            LocationsRibbonViewLocationHomePage,
            LocationsTreeManualStartSyncLocation,

            LocationViewCopyLinkToClipboardSelectedX,
            LocationViewSendLinkByMailSelectedX,
            LocationViewSendAttachmentByMailSelectedX,

            LocationsUploadWindowPinLocation,
            LocationsOutlookNavigatorPinLocation,                
            LocationsTreePinLocation,                            
            LocationsTreeUnpinLocation,
            LocationsTreeTakeOffline,
            LocationsTreeRemoveFromLocalStorage,                
            LocationsTreeRemoveAccount,
            /// <summary>
            /// The spelling has to match its entry exactly, so rename both together or construction
            /// will throw.
            /// </summary>
            LocationsTreeExplcitPrepare,
            LocationsTreeImplicitPrepare,

            /// <summary>
            /// ExecutionTimer logs this gesture with the elapsed milliseconds, so 1234 ms gives
            /// Application/Outlook/AddInStartupTime01234.
            /// </summary>
            ApplicationOutlookAddInStartupTimeX,
            LocationsTreeAddNewFolder,
            LocationsUploadWindowAddNewFolder,
            LocationsTreeSearchSite,
            MessageRibbonSearchForAttach,
            SearchStartSearchNoResults,
            SearchStartSearchResultsFound,
            SearchStartSearchMoreResultsThanThreshold,
            SearchStartSearchError,
            SearchResultClickOpen,
            SearchResultClickAttachInMessage,
            SearchResultClickLinkInMessage,
            SearchResultClickSelectLocation,
            UploadDragAndDropItemsSelectedX,
            RepositoryTelemetryViewThresholdExceeded,

            /// <summary>
            /// From here on, the entries split shorter names into three parts, filling missing
            /// parts with empty elements.
            /// </summary>
            AboutBox,
            AddDropboxSite,
            AddSharePointSite,
            AddSite,
            AskToPreapreUploadLocation,
            AttachFromSubscribedSites,
            /// <summary>
            /// The underscores also appear in the entry "Attach_/Email_/Click", which is why the
            /// stripped entry matches this name.
            /// </summary>
            Attach_Email_Click,
            AttemptToCreateNewFolder,
            ChangeItemView,
            CopyAttachments,
            CopyEmail,
            CopyEmailAndAttachments,
            CopyLinkClipboard,
            CopyLinkEmail,
            DataViewsRetrievedCount,
            DocumentsSearchSuccessCount,
            DocumentsSearchSuccessCountZero,
            DocumentsSearchSuccessError,
            DocumentsSearchSuccessMaxCount,
            DragDropCopyToLocation,
            DragDropMirrorToLocation,
            DragEmailToCopyFolder,
            DragEmailToCopyLocation,
            DragEmailToMirrorFolder,
            DragEmailToMirrorLocation,
            DragFromExternalSource,
            E11_SendingFileFailed,
            E8_SendToSP_DialogOpen,
            /// <summary>
            /// The entry "Feedback//" splits into "Feedback", "" and "", so the analytics event has
            /// an empty category and action.
            /// </summary>
            Feedback,
            NavigatedToLocationClassicView,
            NavigatedToLocationWebView,
            OfflineToOnline,
            OnlineToOffline,
            PSTFolderPublish,
            Picker,
            RemoveAccount,
            Remove_RootLocation,
            Remove_Stream_RootLocation,
            SearchFolderLimit,
            SearchFromPane,
            Settings,
            SharePointSearchResult,
            SharePointSearchResultFull,
            SharePointSearchResultNone,
            SyncAllAccounts,
            SyncFolder,
            TimeoutError,
            /// <summary>
            /// This is the last value; a new value added after it needs its entry added at the end
            /// of _gestureList.
            /// </summary>
            ViewItemInBrowser,

        };

        /// <summary>
        /// Administrator gestures, in the order of _adminGestureList; the same rule as EngageGesture.
        /// </summary>
        public enum AdminGesture
        {
            /// <summary>
            /// Index 0 of _adminGestureList, the path "Deactivate/Home/Page".
            /// </summary>
            DeactivateHomePage = 0,
        };

        /// <summary>
        /// User gestures, in the order of _userGestureList; the same rule as EngageGesture.
        /// </summary>
        public enum UserGesture
        {
            /// <summary>
            /// Index 0 of _userGestureList, the path "ChangeTo/Folder/View".
            /// </summary>
            ChangeToFolderView = 0,
        };

        /// <summary>
        /// The whole path including any count digits. LoggingManager broadcasts it as a log
        /// message.
        /// </summary>
        internal string GestureAsSingleElement
        {
            get { return _gesture;}
        }
        /// <summary>
        /// The first part of the path, which LoggingManager passes to TrackEvent as the form.
        /// </summary>
        internal string GestureElement1
        {
            get
            {
                // Each read splits the path again; no result is cached.
                string[] gestureParts = _gesture.Split("/".ToCharArray());
                // The part is returned only when there are exactly two slashes, which gives three
                // parts.
                if (gestureParts.Count() == 3)
                    return gestureParts[0];
                // A path with any other number of slashes gives empty strings for all three parts.
                return String.Empty;
            }
        }
        /// <summary>
        /// The second part, used as the analytics category; for
        /// "Upload/DragAndDropCopyToLocation/Selected00003" it is DragAndDropCopyToLocation.
        /// </summary>
        internal string GestureElement2
        {
            get
            {
                string[] gestureParts = _gesture.Split("/".ToCharArray());
                if (gestureParts.Count() == 3)
                    return gestureParts[1];
                return String.Empty;
            }
        }
        /// <summary>
        /// The third part, used as the analytics action; for the same example path it is
        /// Selected00003.
        /// </summary>
        internal string GestureElement3
        {
            get
            {
                string[] gestureParts = _gesture.Split("/".ToCharArray());
                if (gestureParts.Count() == 3)
                    return gestureParts[2];
                return String.Empty;
            }
        }
#endregion
    }
}

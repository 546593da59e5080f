/*
 * Defines the vocabulary of the view messenger: ViewTarget names the view that should act,
 * ViewMessage names what it should do, and ViewMessageEventHandler is the signature a receiver
 * attaches to get ViewMessageEventArgs. Members without an explicit value are numbered from zero
 * in declaration order, so each primary member's value is its position and inserting one moves
 * every later value. The trailing aliases reuse a primary member's value instead of adding new
 * ones, so equality tests, dictionary keys and switch cases treat an alias and its primary member
 * as the same value.
 */
using System;
using System.ComponentModel;

namespace Galsarel.General.Messenger {
	/// <summary>
	/// Delegate that must be implemented / attached to a ViewMessage rcv
	/// event to receive messages
	/// </summary>
	public delegate void ViewMessageEventHandler(Object sender, ViewMessageEventArgs e);

	/// <summary>
	/// Specifies which "View" the command should focus on for action.
	/// </summary>
	[DefaultValue(ViewTarget.None)]
	public enum ViewTarget {
        /// <summary>
        /// Unknown is 0, so default(ViewTarget) and an unset field are Unknown, not None;
        /// DefaultValueAttribute only informs designers and serializers and does not change the
        /// runtime default. Without a Flags attribute, Any (2) is a value of its own, not a
        /// combination of targets.
        /// </summary>
        Unknown,
		None,
		Any,
		SampleTarget,
		TestClassA,
		TestClassB,
		TestClassC,
		TestClassD,
		TestClassE,
		MetadataEditor,
		WebAuthNavigation,
		FeedbackNavigation,
		WebAuthBrowserLoginPane,
		Clipboard,
        Hermes,
		Recovery,
		Dialog,
		Streams,
        StreamPicker,
        OutlookPlugin,
        SyncConflict,
        SyncAction,
        OutlookRibbon,
        LocalSettings,
        AddInNotification,
        LocationPicker,
        SearchView,
        SearchSharePointDirect,
        SearchDropboxDirect,
        Attachments,
        UploadManager,
        Navigator, 
        Copilot,
        DiagnosticsController,
        GridView,
        MainDialog,
        Notifier,
        OutlookController,
        OutlookExplorer,
        PSTListView,
        RightFileListView,
        SharePointActivitiesView,
        Tile,
        /// <summary>
        /// ToastWindow is 43, the last positional value; a view added after it takes 44 and leaves
        /// existing values alone, while one added higher up renumbers every view below it.
        /// </summary>
        ToastWindow,

        // Other names of the views above: a message sent to one name reaches a client registered
        // under another name of the same view.
        AppContainer = OutlookRibbon,
        /// <summary>
        /// OutlookRibbon is 22, so AppContainer, MainRibbon and TreeView are all 22: a message
        /// addressed to TreeView passes a check for OutlookRibbon, and a switch can list only one
        /// of these four names, since duplicate constant case labels do not compile.
        /// </summary>
        MainRibbon = OutlookRibbon,
        TreeView = OutlookRibbon,
        Plugin = OutlookPlugin,
        BrowserLoginPane = WebAuthBrowserLoginPane,
        MainParentWindow = FeedbackNavigation,
        ClientView = Attachments,
        MirrorFolder = Recovery,
        SettingsUserControl = LocationPicker,
        StreamPane = StreamPicker,
        UISearch = SearchView,
        DocSearchView = SearchView,
        DropboxDocumentProvider = SearchView,
        SharePointDirect = Hermes,
        DropboxDirect = SearchDropboxDirect,
        /// <summary>
        /// Enum.ToString on a shared value may return any name that carries it, so a target of
        /// UISearch (26) can print as SearchView, DocSearchView or DropboxDocumentProvider; log
        /// text does not show which name the sender used.
        /// </summary>
        HermesDropbox = SearchDropboxDirect,
    }

	/// <summary>
	/// Spcifies what the view should do within its Target.
	/// </summary>
	[DefaultValue(ViewMessage.None)]
	public enum ViewMessage {
		/// <summary>
		/// None is 0, so here DefaultValue and default(ViewMessage) agree, unlike ViewTarget, whose
		/// zero member is Unknown.
		/// </summary>
		None,
		Any,
		TestMessage1,
		TestMessage2,
		TestMessage3,
		TestMessage4,
		TestMessage5,
		TestMessage6,
		TestWriteThreadId,
		Redo,
		Undo,
		Next,
		Previous,
		Cut,
		Copy,
		Paste,
		EditText,
		Format,
		MakeNote,
		ConvertInk,
		Crop,
		Search,
		SampleCommand,
		WebAuthenticationSuccess,
		WebAuthenticationEmailAddressHarvested,
		WebAuthenticationBrowserNavigateToUrl,
		FeedbackSuccessful,
		Starting,
		ShuttingDown,
		ShutDownComplete,
		HermesLogMessage,
		HermesLogGesture,
		NoteStatus,
		UploadModeChange,
		RibbonBump,
		Upload,
		UploadFolder,
		ShowAlertOnMoveFolder,
		ShowAlertAfterMoveFolder,
		ShowAlertOnUnauthorizedUpload,
		ContentTypeChanged,
		BeforeMetadataDialogOpen,
		BeforeNamingConflictDialogOpen,
		SyncStarted,
		SyncStatus,
		SyncDone,
		SyncCancelled,
        SyncError,
        SyncConflictNew,
        SyncConflictResolved,
        UploadStream,
		AddToStreams,
		RemoveFromStreams,
		ShowSyncIssuesDialog,
        AddItemToRecents,
        StreamAdded,
        NewHermesItemAdded,
        HermesIdFinalized,
        BeforeAddNewItems,
		SettingChanged,
        SearchForLocation,
        StartSearch,
        CancelSearch,
        NewSearchResult,
        SortSearchResults,
        GetNextSearchResults,
        AddAttachmentToEmail,
        AddAttachmentToNewEmail,
        AddLinkToEmail, 
        AddLinkToNewEmail,
        NoCECConnection,
        OpenOutlookDocument,
        DownloadAndOpenDocument,
        UploadCanceled, 
        MetadataAccepted,
        ItemSelectionChanged,
        FolderSelectionChanged,
        AccountWebIdentityChanged,
        EnabledAutoSyncPaneMode,
        CancelPrepare,
        ConfigMigrationStarted,
        ConfigMigrationDone,
        StartGetViewsForItem,
        StartRefreshWithView,
        StartRefresh,
        SortSyncStatus,
        AddDiscoveredSearchLocation,
        ShowSyncConflict,
        SelectedNoteUrgencyChanged,
        LocationPickerRefreshFiltersNode,
        FiltersChanged,
        InvalidateRibbonControl,
        BringUpTaskPane,
        BringUpTaskPaneShowRecovery,
        CloseSyncingTaskPane,
        ConflictsChanged,
        MSG_NEWSTREAM,
        MSG_ITEM_DELETED,
        MSG_RefreshConversationItems,
        SET_ID,
        CATEGORY_ITEM_COMPLETE,
        PreparingLocationForUploadCompleted,
        DiagnosticsViewAdd,
        DiagnosticsViewDestroy,
        CancelWindow,
        CloseWindow,
        AdalOAuthCodeVerifierCreated,
        ClosePreview,
        NavigationAction,
        InnerItemUncheckRootLocation,
        UncheckLocationNavigator,
        LoadFileUploadPendingFiles,
        NotifyDropHandled,
        LaunchExternalHelp,
        PreNodeChanges,
        RequestHideLoadingDialog,
        ResortColumns,
        /// <summary>
        /// UploadedFolder ends the positional run; messages added after it keep the values of
        /// existing messages, and of every alias pointing at them, unchanged.
        /// </summary>
        UploadedFolder,

        // Other names of the messages above: a message broadcast under one name reaches a
        // handler that waits for another name of the same message.
        LocalSettingsUpdated = SettingChanged,
        OpenSyncConflictManager = ShowSyncConflict,
        MSG_STREAMADDED = StreamAdded,
        /// <summary>
        /// SyncStarted is 43, so HandleSyncStart and SyncStatusStart are 43 too; a handler
        /// switching on the message sees one value whichever of the three names was sent and cannot
        /// tell them apart.
        /// </summary>
        HandleSyncStart = SyncStarted,
        SyncStatusStart = SyncStarted,
        SyncProgress = SyncStatus,
        SyncStatusUpdate = SyncStatus,
        HandleSyncEnd = SyncDone,
        SyncStatusEnd = SyncDone,
        /// <summary>
        /// Informational_SyncProgress carries SyncDone's value 45, not SyncStatus's 44, so it
        /// reaches the sync completion handlers, and SyncProgress (44) and
        /// Informational_SyncProgress never compare equal.
        /// </summary>
        Informational_SyncProgress = SyncDone,
        HandleSyncProgressEnd = SyncCancelled,
        SyncStatusCancelled = SyncCancelled,
        SyncStatusError = SyncError,
        GetChildrenErrorNotification = SyncError,
        DataMigrationStart = ConfigMigrationStarted,
        MSG_SYNCOPERATION_STATUS = ConfigMigrationStarted,
        DataMigrationEnd = ConfigMigrationDone,
        MSG_SYNCOPERATION_COMPLETE = ConfigMigrationDone,
        SyncConflictTileAdded = SyncConflictNew,
        ConflictNotification = SyncConflictNew,
        SyncConflictTileResolved = SyncConflictResolved,
        RenewConflictsDialog = SyncConflictResolved,
        PaneHighUrgencyStatus = SelectedNoteUrgencyChanged,
        UploadModeChanged = UploadModeChange,
        UploadSettingsChanged = UploadModeChange,
        SelectedUploadModeChanged = UploadModeChange,
        MobileFolderRefresh = LocationPickerRefreshFiltersNode,
        LocationPickerDefaultViewChanged = StartRefreshWithView,
        SyncFolder = StartRefreshWithView,
        PerformSearch = SearchForLocation,
        SearchForLocations = SearchForLocation,
        /// <summary>
        /// AddSearchResults, EvaluateDocuments and SearchCommand all resolve to StartSearch, so
        /// broadcasting any one of them reaches every handler waiting for the others.
        /// </summary>
        AddSearchResults = StartSearch,
        EvaluateDocuments = StartSearch,
        SearchCommand = StartSearch,
        AddSearchResultReady = NewSearchResult,
        SearchDocsResult = NewSearchResult,
        AddSearchResultsContinue = GetNextSearchResults,
        GetViewsForSP = StartGetViewsForItem,
        NoConnectionError = NoCECConnection,
        WebIdentityChanged = AccountWebIdentityChanged,
        BrowserLoginPane_AuthenticationSuccess = WebAuthenticationSuccess,
        UserName_Changed = WebAuthenticationEmailAddressHarvested,
        VIEW_MSG_LOG_MESSAGE = HermesLogMessage,
        ApplicationExited = ShutDownComplete,
        FolderSwitchedHandler = FolderSelectionChanged,
        AddFolder = UploadFolder,
        PinLocation = AddToStreams,
        MSG_ADD_SYNCENGINEITEM_TO_STREAM = AddToStreams,
        MSG_ADDITEMTORECENTS = AddItemToRecents,
        AddInItemDropFailure = ShowAlertOnUnauthorizedUpload,
        UploadFailedDueToPermissions = ShowAlertOnUnauthorizedUpload,
        DragDropPstFolderAttempt = ShowAlertOnMoveFolder,
        FoldersNeedToBeMovedBackToGalsarel = ShowAlertAfterMoveFolder,
        TempItemIdUpdate = HermesIdFinalized,
        SET_PARENT_ID = HermesIdFinalized,
        ItemSaveOfflineComplete = CATEGORY_ITEM_COMPLETE,
        CANCEL_UPLOAD_RECOVERY = UploadCanceled,
        DOWNLOAD_AND_OPEN_DOC = DownloadAndOpenDocument,
        DownloadFileFromLink = DownloadAndOpenDocument,
        DOWNLOAD_MSG_DOCUMENT = OpenOutlookDocument,
        ADD_MAILITEM_LINK = AddLinkToEmail,
        CREATE_MAILITEM_WITH_LINK = AddLinkToNewEmail,
        CREATE_MAILITEM_WITH_ATTACHMENTS = AddAttachmentToEmail,
        CREATE_MAILITEM_WITH_LINKS = AddAttachmentToNewEmail,
	}
}

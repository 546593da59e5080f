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
        /// Members have implicit values in declaration order, so inserting one in the middle shifts
        /// all later values.
        /// </summary>
        Unknown,
		/// <summary>
		/// DefaultValue names None, but a zero-initialised field is Unknown since it comes first.
		/// </summary>
		None,
		/// <summary>
		/// Any matches every view rather than naming one.
		/// </summary>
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
    }

	/// <summary>
	/// Spcifies what the view should do within its Target.
	/// </summary>
	[DefaultValue(ViewMessage.None)]
	public enum ViewMessage {
		/// <summary>
		/// None is first, so the default of a message field is None.
		/// </summary>
		None,
		/// <summary>
		/// Any stands for every message rather than one command.
		/// </summary>
		Any,
		/// <summary>
		/// Values follow declaration order; new messages go at the end to keep earlier values
		/// unchanged.
		/// </summary>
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
		/// <summary>
		/// Sync messages cover a full run from start to done, cancelled or error.
		/// </summary>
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
        /// <summary>
        /// StartSearch and CancelSearch bracket a search; results then arrive as NewSearchResult
        /// messages.
        /// </summary>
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
        /// <summary>
        /// Added last, so the values of every earlier message are unchanged.
        /// </summary>
        AddDiscoveredSearchLocation
	}
}

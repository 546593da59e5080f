using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Account added to the service
    /// </summary>
    public interface IAccountAdded : IAccountMessage
    {
        /// <summary>
        /// Accounts that were added
        /// </summary>
        IEnumerable<IAccount> AddedAccounts { get; }
    }

    /// <summary>
    /// Account Display Name message
    /// </summary>
    public interface IAccountDisplayName : IAccountMessage
    {
        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Display name
        /// </summary>
        string DisplayName { get; }
    }

    /// <summary>
    /// Account Observable
    /// </summary>
    public interface IAccountObservable : IObservable<IAccountAdded>, IObservable<IAccountRemoved>,
        IObservable<IAccountsGet>, IObservable<IAccountStatus>, IObservable<IAuthenticationChallenge>,
        IObservable<IAccountDisplayName>, IObservable<IAuthenticationSettingsGet>
    {
        /// <summary>
        /// Get display name delegate
        /// </summary>
        Func<string> GetDisplayName { get; set; }
    }

    /// <summary>
    /// Marker of the account messages
    /// </summary>
    public interface IAccountMessage
    {
    }

    /// <summary>
    /// Account removed from the service
    /// </summary>
    public interface IAccountRemoved : IAccountMessage
    {
        /// <summary>
        /// Ids of accounts removed
        /// </summary>
        IEnumerable<int> RemovedAccountIds { get; }
    }

    /// <summary>
    /// Account Status message
    /// </summary>
    public interface IAccountStatus
    {
        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Whether or not the account is authenticated
        /// </summary>
        bool IsAuthenticated { get; }
    }

    /// <summary>
    /// Get accounts message
    /// </summary>
    public interface IAccountsGet
    {
       /// <summary>
       /// Current Accounts
       /// </summary>
       IEnumerable<IAccount> CurrentAccounts { get; }
    }

    /// <summary>
    /// Authentication settings message
    /// </summary>
    public interface IAuthenticationSettingsGet
    {
        /// <summary>
        /// Account being authenticated
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Authentication content type
        /// </summary>
        IAuthContentType AuthType { get; }
    }


    /// <summary>
    /// Client initialization is complete
    /// </summary>
    public interface IInitializationComplete
    {
        /// <summary>
        /// Client application settings
        /// </summary>
        IAppSettings Settings { get;}
    }


    /// <summary>
    /// Item error message
    /// </summary>
    public interface IItemAddError : IItemMessage
    {
        /// <summary>
        /// Parent item used to add items
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Item stream
        /// </summary>
        IItemStream Stream { get; }

        /// <summary>
        /// Error message
        /// </summary>
        string ErrorMessage { get; }
        
        /// <summary>
        /// Items that failed to be added.
        /// </summary>
        IEnumerable<IItem> FailedItems { get; }
    }

    /// <summary>
    /// Items were added
    /// </summary>
    public interface IItemAdded : IItemMessage
    {
        /// <summary>
        /// Item that the added items live in
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Stream that the items were added to
        /// </summary>
        IItemStream Stream { get; }

        /// <summary>
        /// Items
        /// </summary>
        IEnumerable<IItem> Items { get; }

        /// <summary>
        /// Temporary Ids for items added
        /// </summary>
        IEnumerable<int> TempIds { get; }
    }

    /// <summary>
    /// Item conflicts message
    /// </summary>
    public interface IItemConflicts
    {
    }

    /// <summary>
    /// Get item parent message
    /// </summary>
    public interface IItemGetParent
    {
        /// <summary>
        /// Child Item
        /// </summary>
        IItem ChildItem { get; }

        /// <summary>
        /// Parent Item
        /// </summary>
        IItem ParentItem { get; }
    }


    /// <summary>
    /// Marker of the messages about items added, removed or updated under a parent
    /// </summary>
    public interface IItemMessage
    {
    }

    /// <summary>
    /// Item observable
    /// </summary>
    public interface IItemObservable : IObservable<IItemsGet>, IObservable<IItemPredefinedViewsGet>, IObservable<IItemPredefinedViewsError>
    {
    }

    /// <summary>
    /// An item has been clicked, get metadata
    /// </summary>
    public interface IItemMetadata
    {
        /// <summary>
        /// Item that was clicked
        /// </summary>
        IItem Item { get; }

        /// <summary>
        /// Content type to use to get metadata
        /// </summary>
        IContentType ContentType { get; }
    }

    /// <summary>
    /// An item metadata request was cancelled
    /// </summary>
    public interface IItemMetadataCancel
    {
        /// <summary>
        /// Items
        /// </summary>
        IEnumerable<IItem> Items { get; }
    }

    /// <summary>
    /// Item metadata error message
    /// </summary>
    public interface IItemMetadataError
    {
        /// <summary>
        /// Dictionary of items with errors.
        /// </summary>
        IDictionary<int, IItem> ErrorItems { get; }

        /// <summary>
        /// Dictionary of error messages.
        /// </summary>
        IDictionary<int, string> ErrorMessages { get; }
    }

    /// <summary>
    /// An Item download was requested
    /// </summary>
    public interface IItemOpen
    {
        /// <summary>
        /// Item to open
        /// </summary>
        IItem Item { get; }

        /// <summary>
        /// File path where to save content
        /// </summary>
        string FilePath { get; }
    }

    /// <summary>
    /// An Item download was cancelled
    /// </summary>
    public interface IItemOpenCancel
    {
        /// <summary>
        /// Item
        /// </summary>
        IItem Item { get; }
    }

    /// <summary>
    /// Item download error
    /// </summary>
    public interface IItemOpenError
    {
        /// <summary>
        /// Item
        /// </summary>
        IItem Item { get; }

        /// <summary>
        /// Error message
        /// </summary>
        string ErrorMessage { get; }
    }

    /// <summary>
    /// An Item predefined views request has an error
    /// </summary>
    public interface IItemPredefinedViewsError
    {
        /// <summary>
        /// Operation that this error belongs to, which lets a subscriber match the error to the
        /// views request it raised when several are outstanding for the same item.
        /// </summary>
        IOperation Operation { get; }
        /// <summary>
        /// Item
        /// </summary>
        IItem Item { get; }
    }

    /// <summary>
    /// Item request for Predefined views
    /// </summary>
    public interface IItemPredefinedViewsGet
    {
        /// <summary>
        /// Operation that produced this result, used in the same way as on the error message so a
        /// reply can be matched to its request.
        /// </summary>
        IOperation Operation { get; }
        /// <summary>
        /// Item
        /// </summary>
        IItem Item { get; }
        
        /// <summary>
        /// Default View
        /// </summary>
        IView DefaultView { get; }
        
        /// <summary>
        /// Views for the stream associated with the item
        /// </summary>
        IEnumerable<IView> Views { get; }
    }

    /// <summary>
    /// Prepare to upload an item cancelled
    /// </summary>
    public interface IItemPrepareUploadCancel
    {
        /// <summary>
        /// Id of the prepare-upload request that was cancelled. Only an int is carried, not the
        /// item itself, so subscribers must keep their own map from this id to the pending upload.
        /// </summary>
        int Id { get; }
    }

    /// <summary>
    /// Prepare to upload an item error
    /// </summary>
    public interface IItemPrepareUploadError
    {
        /// <summary>
        /// Id of the failed prepare-upload request, matched against the same id space as the cancel
        /// message.
        /// </summary>
        int Id { get; }
        /// <summary>
        /// Text describing why preparing the upload failed.
        /// </summary>
        string ErrorMessage { get; }
    }

    /// <summary>
    /// Items were removed
    /// </summary>
    public interface IItemRemoved : IItemMessage
    {
        /// <summary>
        /// Item that the added items live in
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Stream to update items in
        /// </summary>
        IItemStream Stream { get; }

        /// <summary>
        /// Item Ids to remove
        /// </summary>
        Int_List RemovedItemIds { get; }
    }

    /// <summary>
    /// Item stream added message
    /// </summary>
    public interface IItemStreamAdded
    {
        /// <summary>
        /// Item stream
        /// </summary>
        IItemStream ItemStream { get; }
    }

    /// <summary>
    /// Item stream observable
    /// </summary>
    public interface IItemStreamObservable : IObservable<IItemStreamsGet>, IObservable<IItemStreamAdded>,
       IObservable<IItemStreamRemoved>, IObservable<ILocationAdded>, IObservable<ItemStreamDisplayName>,
        IObservable<ILocationsGet>, IObservable<ILocationRemoved>
    {
        /// <summary>
        /// Provide display name delegate
        /// </summary>
        Func<string> GetDisplayName { get; set; }
    }

    /// <summary>
    /// Item stream removed message
    /// </summary>
    public interface IItemStreamRemoved
    {
        /// <summary>
        /// Id of the Item stream
        /// </summary>
        Int32 StreamId { get; }
    }

    /// <summary>
    /// Item Streams message
    /// </summary>
    public interface IItemStreamsGet
    {
        /// <summary>
        /// Item streams
        /// </summary>
        IEnumerable<IItemStream> ItemStreams { get; }
    }

    /// <summary>
    /// Items were updated
    /// </summary>
    public interface IItemUpdated : IItemMessage
    {
        /// <summary>
        /// Item that the added items live in
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Stream to update items in
        /// </summary>
        IItemStream Stream { get; }

        /// <summary>
        /// Items that should be updated
        /// </summary>
        IEnumerable<IItem> Items { get; }
    }

    /// <summary>
    /// Carries temporary ids for items under a parent, in the same shape as the added message but
    /// without a stream. Items and TempIds are two separate sequences, so any pairing between them
    /// depends on the order in which both are enumerated and on their counts being equal; nothing
    /// in this interface enforces that.
    /// </summary>
    public interface IItemsAddTempIds : IItemMessage
    {
        /// <summary>
        /// Item that the added items live in
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Items that should be updated
        /// </summary>
        IEnumerable<IItem> Items { get; }
        /// <summary>
        /// Temporary Ids for items added
        /// </summary>
        IEnumerable<int> TempIds{ get; }
    }
    /// <summary>
    /// Items message
    /// </summary>
    public interface IItemsGet
    {
        /// <summary>
        /// Item that the items live in
        /// </summary>
        IItem ParentItem { get; }

        /// <summary>
        /// Item stream
        /// </summary>
        IItemStream Stream { get; }

        /// <summary>
        /// Items
        /// </summary>
        IEnumerable<IItem> Items { get; }
    }

    /// <summary>
    /// Items get children Error
    /// </summary>
    public interface IItemsGetChildrenError
    {
        /// <summary>
        /// Error message
        /// </summary>
        string ErrorMessage { get; }
    }

    /// <summary>
    /// Items Message with page cursor info
    /// </summary>
    public interface IItemsPageCursorGet : IItemsGet
    {
        /// <summary>
        /// Page cursor info
        /// </summary>
        IItemsPageCursorInfo PageCursorInfo { get; }
    }

    /// <summary>
    /// Items Page cursor info
    /// </summary>
    public interface IItemsPageCursorInfo
    {
        /// <summary>
        /// Next page cursor
        /// </summary>
        IPageCursor NextPageCursor { get; }
    }

    /// <summary>
    /// Locations Added message
    /// </summary>
    public interface ILocationAdded
    {
        /// <summary>
        /// Added Locations
        /// </summary>
        IEnumerable<ILocation> Locations { get; }
    }

    /// <summary>
    /// Locations Removed message
    /// </summary>
    public interface ILocationRemoved
    {
        /// <summary>
        /// Ids of Locations removed
        /// </summary>
        Int_List LocationIds { get; }
    }

    /// <summary>
    /// Locations Message
    /// </summary>
    public interface ILocationsGet
    {
        /// <summary>
        /// Locations
        /// </summary>
        IEnumerable<ILocation> Locations { get; }
    }

    /// <summary>
    /// Sync Complete message
    /// </summary>
    public interface ISyncComplete
    {
        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }
    }

    /// <summary>
    /// Sync observable
    /// </summary>
    public interface ISyncObservable : IObservable<ISyncStart>, IObservable<ISyncProgress>, IObservable<ISyncComplete>
    {
        /// <summary>
        /// Observable with the Account Id whose sync is starting
        /// </summary>
        IObservable<int> AccountsSyncing { get; }
    }

    /// <summary>
    /// Sync Progress message
    /// </summary>
    public interface ISyncProgress
    {
        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Number of completed items.
        /// </summary>
        uint Completed { get; }

        /// <summary>
        /// Number of errors that occured
        /// </summary>
        uint Errors { get; }

        /// <summary>
        /// Estimated total number of items
        /// </summary>
        uint EstimatedTotal { get; }
    }

    /// <summary>
    /// Sync Start message
    /// </summary>
    public interface ISyncStart
    {
        /// <summary>
        /// Account
        /// </summary>
        IAccount Account { get; }
    }

    /// <summary>
    /// User has been identified
    /// </summary>
    public interface IWebUserIdentified
    {
        /// <summary>
        /// Asp net cookie.  If user was not found this is null.
        /// </summary>
        string AspNetCookie { get; }
    }

    /// <summary>
    /// Item stream display name message
    /// </summary>
    public interface ItemStreamDisplayName
    {
        /// <summary>
        /// Item Stream
        /// </summary>
        IItemStream ItemStream { get; }

        /// <summary>
        /// Provided display name
        /// </summary>
        string DisplayName { get; }
    }
}

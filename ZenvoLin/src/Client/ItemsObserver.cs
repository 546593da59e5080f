/*
 * Turns item notifications from the sync layer into typed messages for Rx subscribers, and answers
 * interactive challenges through optional delegates. The sync layer calls the handle methods. Each
 * handle method that has a body reads the notification's getters, copies the values into one of
 * the nested message classes and calls OnNext on the matching Subject field. Consumers receive
 * those messages by calling the Subscribe overload for the interface they want, and each overload
 * forwards to one Subject created in the constructor. Challenge handlers instead pass the
 * challenge to a caller-supplied delegate and then resolve or cancel it; when that delegate is
 * null they do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Each IObservable&lt;T&gt; listed here is backed by exactly one private Subject&lt;T&gt;
    /// field. A Subject multicasts each OnNext to the observers subscribed at that moment and keeps
    /// no history, so an observer that subscribes after a message was published never receives that
    /// message.
    /// </summary>
    public class ItemsObserver : IItemObserver, IItemObservable, IObservable<IItemsAddTempIds>,
                                                                 IObservable<IItemsGet>, 
                                                                 IObservable<IItemGetParent>,
                                                                 IObservable<IItemsPageCursorGet>, 
                                                                 IObservable<IItemAdded>,
                                                                 IObservable<IItemAddError>,
                                                                 IObservable<IItemRemoved>, 
                                                                 IObservable<IItemUpdated>,
                                                                 IObservable<IItemOpen>, 
                                                                 IObservable<IItemOpenCancel>,
                                                                 IObservable<IItemOpenError>,
                                                                 IObservable<IItemMetadata>,
                                                                 IObservable<IItemMetadataCancel>,
                                                                 IObservable<IItemMetadataError>,
                                                                 IObservable<IItemConflicts>,
                                                                 IObservable<IItemsGetChildrenError>,
                                                                 IObservable<IItemPrepareUploadCancel>,
                                                                 IObservable<IItemPrepareUploadError>,
                                                                 IObservable<IItemPredefinedViewsGet>,
                                                                 IObservable<IItemPredefinedViewsError>
                                                                 
    {
        // These are the stream-backing subjects. Each is assigned once in the constructor and
        // never reassigned in this class, so an observer may subscribe at any time and stays
        // attached to the same subject.
        Subject<IItemsAddTempIds> m_addTempIdsSubject;
        Subject<IItemsGet> m_getSubject;
        Subject<IItemGetParent> m_getParentSubject;
        // Paged child results get their own subject, separate from m_getSubject. As a result they
        // reach only IItemsPageCursorGet subscribers, even though the message type also implements
        // IItemsGet.
        Subject<IItemsPageCursorGet> m_getPageCursorSubject;
        
        // These three subjects carry the outcomes of an open request: success with a local file
        // path, cancellation, or an error text.
        Subject<IItemOpen> m_openSubject;
        Subject<IItemOpenCancel> m_openCancelSubject;
        Subject<IItemOpenError> m_openErrorSubject;

        Subject<IItemAdded> m_addedSubject;
        Subject<IItemRemoved> m_removedSubject;
        Subject<IItemAddError> m_addErrorSubject;

        Subject<IItemUpdated> m_updatedSubject;

        // This subject is fed from two places: each item in a metadata challenge, and the direct
        // reply to a metadata request.
        Subject<IItemMetadata> m_metadataSubject;
        Subject<IItemMetadataCancel> m_metadataCancelSubject;
        Subject<IItemMetadataError> m_metadataErrorSubject;

        Subject<IItemConflicts> m_conflictsSubject;
        Subject<IItemsGetChildrenError> m_getChildrenErrorSubject;

        // A prepare-upload cancel or error is reported only by item id, not by item object.
        Subject<IItemPrepareUploadCancel> m_prepareUploadCancelSubject;
        Subject<IItemPrepareUploadError> m_prepareUploadErrorSubject;

        Subject<IItemPredefinedViewsGet> m_predefinedViewsGetSubject;
        // This subject receives both failed and cancelled view preparations; a cancellation
        // carries a fixed error text.
        Subject<IItemPredefinedViewsError> m_predefinedViewsErrorSubject;

        // Every subject must exist before the sync layer delivers its first notification. The
        // handlers call OnNext without null checks, so a subject left unassigned here would throw
        // NullReferenceException on its first use.
        public ItemsObserver() : base()
        {
            m_addTempIdsSubject = new Subject<IItemsAddTempIds>();

            m_getSubject = new Subject<IItemsGet>();
            m_getParentSubject = new Subject<IItemGetParent>();
            m_getPageCursorSubject = new Subject<IItemsPageCursorGet>();
            
            m_openSubject = new Subject<IItemOpen>();
            m_openCancelSubject = new Subject<IItemOpenCancel>();
            m_openErrorSubject = new Subject<IItemOpenError>();

            m_addedSubject = new Subject<IItemAdded>();
            m_removedSubject = new Subject<IItemRemoved>();
            m_addErrorSubject = new Subject<IItemAddError>();

            m_updatedSubject = new Subject<IItemUpdated>();

            m_metadataSubject = new Subject<IItemMetadata>();
            m_metadataCancelSubject = new Subject<IItemMetadataCancel>();
            m_metadataErrorSubject = new Subject<IItemMetadataError>();

            m_conflictsSubject = new Subject<IItemConflicts>();
            m_getChildrenErrorSubject = new Subject<IItemsGetChildrenError>();

            m_prepareUploadCancelSubject = new Subject<IItemPrepareUploadCancel>();
            m_prepareUploadErrorSubject = new Subject<IItemPrepareUploadError>();

            m_predefinedViewsGetSubject = new Subject<IItemPredefinedViewsGet>();
            m_predefinedViewsErrorSubject = new Subject<IItemPredefinedViewsError>();

        }

        // Returns the new name for the item being renamed. A null or empty string cancels the
        // rename challenge. When the property itself is null, rename challenges are ignored: they
        // are neither resolved nor cancelled.
        public Func<IItem, string> ItemRenameHandler { get; set; }
        // Receives every item of a metadata challenge at once. Returning true resolves the
        // challenge and returning false cancels it.
        public Func<ItemMetadata_List, bool> ItemMetadataHandler { get; set; }
        // Receives the original item first and the conflicting item second. A null result cancels
        // the challenge; otherwise the result's ResultType selects rename or overwrite in
        // handleNamingConflictChallenge.
        public Func<IItem, IItem, ItemNamingResult> ItemNamingHandler { get; set; }
        // Receives the whole sync-conflict challenge message unchanged. This class never resolves
        // or cancels that challenge itself, so the handler is responsible for doing so.
        public Action<ISyncConflictsChallengeMessage> ConflictsChallengeHandler { get; set; }

        #region NotificationHandlers
        ////////////////////////////////////////////////////////////////
        /// Notification Handlers
        public override void handleGetChildrenByPageNotification(IItemsGetChildrenByPageNotification notification)
        {
            // The message carries the same parent, children and stream as a plain children result,
            // plus the cursor needed to ask for the next page.
            m_getPageCursorSubject.OnNext(
                new ItemsPageCursorGetMessage()
                {
                    ParentItem = notification.getItem(),
                    Items = notification.getChildItems(),
                    Stream = notification.getStream(),
                    PageCursorInfo = new ItemsPageCursorInfo()
                    {
                        NextPageCursor = notification.getNextPageCursor()
                    }
                }
            );
        }

        public override void handleGetChildrenNotification(IItemsGetChildrenNotification notification)
        {
            // The parent item is the one whose children were requested; the children and the
            // stream come from the same notification.
            m_getSubject.OnNext(
                new ItemsGetMessage()
                {
                    ParentItem = notification.getItem(),
                    Items = notification.getChildItems(),
                    Stream = notification.getStream()
                }
            );
        }

        public override void handleGetItemsNotification(IItemsGetItemsNotification notification)
        {
            // ParentItem is null because this result is a flat list of items with no parent
            // context. IItemsGet subscribers must therefore tolerate a null ParentItem.
            m_getSubject.OnNext(
                new ItemsGetMessage()
                {
                    ParentItem = null,
                    Items = notification.getItems(),
                    Stream = notification.getStream()
                }
            );
        }

        public override void handleRenameChallenge(IItemRenameChallengeMessage notification)
        {
            // Example: the handler returns "Report.txt", so the name is wrapped in a SyncString,
            // set on the challenge, and the challenge is resolved. If the handler returns "" or
            // null, the challenge is cancelled.
            if (ItemRenameHandler != null)
            {
                var challenge = notification.getChallenge();
                var newName = ItemRenameHandler(challenge.getItemToRename());
                if (!string.IsNullOrEmpty(newName))
                {
                    // The new name is set before resolve() so that the resolved challenge carries
                    // it.
                    challenge.setNewName(new SyncString(newName));
                    challenge.resolve();
                }
                else
                {
                    challenge.cancel();
                }
            }
        }

        public override void handleGetParentNotification(IItemsGetParentNotification notification)
        {
            m_getParentSubject.OnNext(
                new ItemGetParentMessage()
                {
                    ChildItem = notification.getItem(),
                    ParentItem = notification.getParentItem()
                }
            );
        }
        
        public override void handleItemsMetaDataChallenge(IItemsMetaDataChallengeMessage notification)
        {
            // When no handler is set, the challenge is left untouched and no metadata messages are
            // published for its items.
            if(ItemMetadataHandler != null)
            {
                var challenge = notification.getChallenge();
                var challengeItems = challenge.getChallengeItems();
                
                // The handler's single boolean answer decides the outcome for all items in the
                // challenge; there is no per-item choice.
                if(ItemMetadataHandler(challengeItems))
                {
                    challenge.resolve();
                }
                else
                {
                    challenge.cancel();
                }

                // Each challenge item is published after the challenge has been resolved or
                // cancelled, whatever the handler answered. Subscribers therefore also see items
                // whose challenge was cancelled.
                foreach(var metadata in challengeItems)
                {
                    m_metadataSubject.OnNext(
                        new ItemMetadataMessage()
                        {
                            Item = metadata.getItem(),
                            ContentType = metadata.getContentType()
                        }
                    );
                }
            }
        }

        public override void handleItemsMetaDataCancelNotification(IItemsMetaDataCancelNotification notification)
        {
            //Cancel notifications does not pass a challenge object,
            //as there is no action that can be taken
            m_metadataCancelSubject.OnNext(
                new ItemMedataCancelMessage()
                {
                    Items = notification.getItems().ToList()
                }
            );
        }
        
        public override void handleItemsMetaDataErrorNotification(IItemsMetaDataErrorNotification notification)
        {
            var errorList = notification.getMetaDataErrors();
            // Both dictionaries are keyed by the item's id, so an error's item and its message are
            // looked up with the same key.
            var errorItems = new Dictionary<int, IItem>();
            var errorMessages = new Dictionary<int, string>();

            // A repeated id overwrites the earlier entry. Example: if two errors both report item
            // 7, first with message "a" and then with "b", the published message holds a single
            // entry 7 → "b".
            foreach (var e in errorList)
            {
                var item = e.getItem();
                var id = item.getId();
                errorItems[id] = item;
                // std_str() converts the sync-layer string into a .NET string for the message.
                errorMessages[id] = e.getErrorMessage().std_str();
            }

            m_metadataErrorSubject.OnNext(
                new ItemMetadataErrorMessage() 
                { 
                    ErrorItems = errorItems, 
                    ErrorMessages = errorMessages 
                }
            );
        }

        //Return notification to respond to a "GetMeta"
        public override void handleMetaDataNotification(IItemMetaDataNotification notification)
        {
            // This method answers a direct metadata request. It publishes to the same subject as
            // challenge items, so subscribers cannot tell the two sources apart by message type.
            m_metadataSubject.OnNext(
                        new ItemMetadataMessage()
                        {
                            Item = notification.getItem(),
                            ContentType = notification.getContentType()
                        }
                    );
        }

        public override void handleOpenNotification(IItemOpenNotification notification)
        {
            // The item path is converted to a .NET string before it is stored as FilePath.
            m_openSubject.OnNext(
                new ItemOpenMessage()
                {
                    Item = notification.getItem(),
                    FilePath = notification.getItemPath().std_str()
                }
            );
        }

        public override void handleAddNotification(IItemsAddedNotification notification)
        {
            // The message carries the added child items together with the temp ids reported for
            // them, plus the parent and stream they belong to.
            m_addedSubject.OnNext(
                new ItemAddedMessage()
                {
                    ParentItem = notification.getItem(),
                    Stream = notification.getStream(),
                    Items = notification.getAddedChildItems(),
                    TempIds = notification.getTempIds()
                }
            );
        }

        public override void handleAddErrorNotification(IItemsAddErrorNotification notification)
        {
            // The message carries one error text for the whole add operation along with the list
            // of items that failed.
            m_addErrorSubject.OnNext(
                new ItemAddErrorMessage()
                {
                    ParentItem = notification.getItem(),
                    Stream = notification.getStream(),
                    ErrorMessage = notification.getErrorMessage().std_str(),
                    FailedItems = notification.getFailedItems()
                }
            );
        }

        public override void handleUpdateNotification(IItemsUpdatedNotification notification)
        {
            m_updatedSubject.OnNext(
                new ItemUpdatedMessage()
                {
                    ParentItem = notification.getItem(),
                    Stream = notification.getStream(),
                    Items = notification.getUpdatedChildItems()
                }
            );
        }

        public override void handleRemoveNotification(IItemsRemovedNotification notification)
        {
            // Removed children are reported only as an Int_List of ids, because the items
            // themselves are gone.
            m_removedSubject.OnNext(
                new ItemRemovedMessage()
                {
                    ParentItem = notification.getItem(),
                    Stream = notification.getStream(),
                    RemovedItemIds = notification.getRemovedChildIds()
                }
            );
        }
   
        public override void handleGetChildrenErrorNotification(IItemsGetChildrenErrorNotification notification)
        {
            // Only the error text is passed on; this message carries no parent item or stream.
            m_getChildrenErrorSubject.OnNext(
                new ItemGetChldrenErrorMessage()
                {
                    ErrorMessage = notification.getErrorMessage().std_str()
                }
            );
        }

        public override void handleGetParentErrorNotification(IItemsGetParentErrorNotification notification)
        {
        }

        public override void handleNamingConflictChallenge(IItemNamingConflictChallengeMessage notification)
        {
            // Example: the handler returns an ItemNamingRenameResult with NewName "Copy.txt", so
            // the conflicting item is renamed and the challenge resolved. An
            // ItemNamingOverwriteResult overwrites the original item and resolves the challenge. A
            // null result cancels the challenge.
            if (ItemNamingHandler != null)
            {
                var challenge = notification.getChallenge();
                var original = challenge.getOriginalItem();
                var conflict = challenge.getConflictingItem();
                var result = ItemNamingHandler(original, conflict);
                if (result == null)
                {
                    challenge.cancel();
                    return;
                }
                else
                {
                    switch (result.ResultType)
                    {
                        case ItemNamingResultType.Rename:
                            // The cast relies on a Rename result being an ItemNamingRenameResult,
                            // which is the only shown class whose ResultType is Rename.
                            var newName = ((ItemNamingRenameResult)result).NewName;
                            // An empty or null new name cannot be applied, so the challenge is
                            // cancelled instead of being resolved with a blank name.
                            if (!string.IsNullOrEmpty(newName))
                            {
                                challenge.renameConflictingItem(new SyncString(newName));
                                challenge.resolve();
                                return;
                            }
                            else
                            {
                                challenge.cancel();
                                return;
                            }
                        case ItemNamingResultType.Overwrite:
                            // The overwrite choice is applied first, and then the challenge is
                            // resolved so that the choice takes effect.
                            challenge.overwriteOriginalItem();
                            challenge.resolve();
                            break;

                    }
                }

            }
        }

        public override void handleRenameErrorNotification(IItemRenameErrorNotification notification)
        {
        }

        public override void handleSyncErrorNotification(IItemSyncErrorNotification notification)
        {
        }

        public override void handleGetChildrenCancelNotification(IItemsGetChildrenCancelNotification notification)
        {
        }

        public override void handleOpenCancelNotification(IItemOpenCancelNotification notification)
        {
            // Only the item whose open was cancelled is reported; the message has no path and no
            // error text.
            m_openCancelSubject.OnNext(
                new ItemOpenCancelMessage()
                {
                    Item = notification.getItem()
                }
            );
        }

        public override void handleOpenErrorNotification(IItemOpenErrorNotification notification)
        {
            // An open error carries both the item and the converted error text.
            m_openErrorSubject.OnNext(
                new ItemOpenErrorMessage()
                {
                    Item = notification.getItem(),
                    ErrorMessage = notification.getErrorMessage().std_str()
                }
            );
        }

        public override void handlePrepareAddItemsToCancelNotification(IItemsPrepareAddItemsToCancelNotification notification)
        {
            // Only the id of the target item is kept. Subscribers receive no item object and must
            // match the id to their own items.
            var id = notification.getItem().getId();

            m_prepareUploadCancelSubject.OnNext(
                new ItemPrepareUploadCancelMessage()
                {
                    Id = id
                }
            );
        }

        public override void handlePrepareAddItemsToErrorNotification(IItemsPrepareAddItemsToErrorNotification notification)
        {
            var id = notification.getItem().getId();
            // The error text is converted to a .NET string before it is published with the id.
            var errorMsg = notification.getErrorMessage().std_str();

            m_prepareUploadErrorSubject.OnNext(
                                new ItemPrepareUploadErrorMessage()
                                {
                                    Id = id,
                                    ErrorMessage = errorMsg
                                });
        }

        public override void handleSyncConflictsChallenge(ISyncConflictsChallengeMessage notification)
        {
            // The whole challenge message is passed to the handler unchanged; when no handler is
            // set, the challenge is neither resolved nor cancelled.
            if (ConflictsChallengeHandler != null)
            {
                ConflictsChallengeHandler(notification);
            }
        }

        public override void handleItemsPrepareMetaDataCompleteNotification(IItemsPrepareMetaDataCompleteNotification notification)
        {
        }

        public override void handleItemsPrepareMetaDataErrorNotification(IItemsPrepareMetaDataErrorNotification notification)
        {
        }

        public override void handleItemsPrepareMetaDataCancelNotification(IItemsPrepareMetaDataCancelNotification notification)
        {
        }

        public override void handleItemsPrepareViewsCompleteNotification(IItemsPrepareViewsCompleteNotification notification)
        {
        }

        public override void handleItemsPrepareViewsErrorNotification(IItemsPrepareViewsErrorNotification notification)
        {
            // A failed view preparation is published together with the operation it belonged to
            // and the converted error text.
            m_predefinedViewsErrorSubject.OnNext(
                new ItemPredefinedViewsErrorMessage()
                {
                    Item = notification.getItem(),
                    Operation = notification.getOperation(),
                    ErrorMessage = notification.getErrorMessage().std_str()
                }
            );
        }
        public override void handleItemsPrepareViewsCancelNotification(IItemsPrepareViewsCancelNotification notification)
        {
            // A cancellation goes to the same error subject as a failure, with the fixed text
            // "Prepare Cancelled". Subscribers can tell the two cases apart only by that text.
            m_predefinedViewsErrorSubject.OnNext(
                new ItemPredefinedViewsErrorMessage()
                {
                    Item = notification.getItem(),
                    Operation = notification.getOperation(),
                    ErrorMessage = "Prepare Cancelled"
                }
            );
        }               
        
        public override void handleViewsNotification(IItemViewsNotification notification)
        {
            // The default view and the full list of views are published together with the item and
            // operation they were prepared for.
            m_predefinedViewsGetSubject.OnNext(
                new ItemPredefinedViewsGetMessage()
                {
                    DefaultView = notification.getDefaultView(),
                    Views = notification.getViews(),
                    Item = notification.getItem(),
                    Operation = notification.getOperation()
                }
            );
        }
        #endregion

        #region IObservable implementations
        ///////////////////////////////////////////////////////////////////////
        /// IObservable implementations
        public IDisposable Subscribe(IObserver<IItemsAddTempIds> observer)
        {
            // The compiler picks the overload from the observer's static type, so an observer
            // implementing several IObserver interfaces must be cast to choose a stream. Disposing
            // the returned IDisposable detaches the observer from that subject only.
            return m_addTempIdsSubject.Subscribe(observer);
        }
        
        public IDisposable Subscribe(IObserver<IItemOpen> observer)
        {
            return m_openSubject.Subscribe(observer);
        }
        
        public IDisposable Subscribe(IObserver<IItemOpenCancel> observer)
        {
            return m_openCancelSubject.Subscribe(observer);
        }
        
        public IDisposable Subscribe(IObserver<IItemOpenError> observer)
        {
            return m_openErrorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemsGet> observer)
        {
            return m_getSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemGetParent> observer)
        {
            return m_getParentSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemsPageCursorGet> observer)
        {
            // Paged results are available only through this overload. Subscribing as
            // IObserver<IItemsGet> does not deliver them.
            return m_getPageCursorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemAdded> observer)
        {
            return m_addedSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemAddError> observer)
        {
            return m_addErrorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemRemoved> observer)
        {
            return m_removedSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemUpdated> observer)
        {
            return m_updatedSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemMetadata> observer)
        {
            // This stream delivers metadata from both challenges and direct replies.
            return m_metadataSubject.Subscribe(observer);
        }
        
        public IDisposable Subscribe(IObserver<IItemMetadataCancel> observer)
        {
            return m_metadataCancelSubject.Subscribe(observer);
        }
        
        public IDisposable Subscribe(IObserver<IItemMetadataError> observer)
        {
            return m_metadataErrorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemConflicts> observer)
        {
            return m_conflictsSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemsGetChildrenError> observer)
        {
            return m_getChildrenErrorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemPrepareUploadCancel> observer)
        {
            return m_prepareUploadCancelSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemPrepareUploadError> observer)
        {
            return m_prepareUploadErrorSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemPredefinedViewsGet> observer)
        {
            return m_predefinedViewsGetSubject.Subscribe(observer);
        }
        public IDisposable Subscribe(IObserver<IItemPredefinedViewsError> observer)
        {
            // This stream delivers both failed and cancelled view preparations.
            return m_predefinedViewsErrorSubject.Subscribe(observer);
        }
        #endregion

        #region Observer Message implementations

        /// <summary>
        /// Contains the result of an AddItems request.
        /// </summary>
        public class ItemsAddTempIdsMessage : IItemsAddTempIds, IItemMessage
        {
            /// <summary>
            /// This message pairs the items under a parent with the temporary ids assigned to them.
            /// </summary>
            public IItem ParentItem { get; set; }
            public IEnumerable<IItem> Items { get; set; }
            public IEnumerable<int> TempIds { get; set; }
        }

        /// <summary>
        /// Contains the result of a GetItems or GetChildren request.
        /// </summary>
        public class ItemsGetMessage : IItemsGet
        {
            /// <summary>
            /// This message is shared by children results, where ParentItem is the queried parent,
            /// and GetItems results, where ParentItem is null.
            /// </summary>
            public IItem ParentItem { get; set; }
            public IItemStream Stream { get; set; }
            public IEnumerable<IItem> Items { get; set; }
        }

        /// <summary>
        /// Contains the paging mechanims for handling large data retrievals.
        /// </summary>
        public class ItemsPageCursorInfo : IItemsPageCursorInfo
        {
            /// <summary>
            /// This cursor is taken from the notification and is used to request the following
            /// page.
            /// </summary>
            public IPageCursor NextPageCursor { get; set; }
        }

        /// <summary>
        /// Contains the paging mechanims for handling large data retrievals.
        /// </summary>
        public class ItemsPageCursorGetMessage : ItemsObserver.ItemsGetMessage, IItemsPageCursorGet
        {
            /// <summary>
            /// The class inherits ParentItem, Items and Stream from ItemsGetMessage and adds only
            /// the cursor information.
            /// </summary>
            public IItemsPageCursorInfo PageCursorInfo { get; set; }
        }

        /// <summary>
        /// Contains the result of a GetParent request.
        /// </summary>
        public class ItemGetParentMessage : IItemGetParent
        {
            public IItem ChildItem { get; set; }
            public IItem ParentItem { get; set; }
        }

        /// <summary>
        /// Contains information about an OpenItem request.
        /// </summary>
        public class ItemOpenMessage : IItemOpen
        {
            public IItem Item { get; set; }
            public string FilePath { get; set; }
        }

        /// <summary>
        /// Contains information about an OpenItem Cancel request.
        /// </summary>
        public class ItemOpenCancelMessage : IItemOpenCancel
        {
            public IItem Item { get; set; }
        }

        /// <summary>
        /// Contains information about an OpenItem Error message.
        /// </summary>
        public class ItemOpenErrorMessage : IItemOpenError
        {
            public IItem Item { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Contains the result of an AddItems operation.
        /// </summary>
        public class ItemAddedMessage : IItemAdded, IItemMessage
        {
            public IItem ParentItem { get; set; }
            public IItemStream Stream { get; set; }
            public IEnumerable<IItem> Items { get; set; }
            public IEnumerable<int> TempIds { get; set; }
        }

        /// <summary>
        /// Contains the result of an AddItems error operation.
        /// </summary>
        public class ItemAddErrorMessage : IItemAddError, IItemMessage
        {
            public IItem ParentItem { get; set; }
            public IItemStream Stream { get; set; }
            public string ErrorMessage { get; set; }
            public IEnumerable<IItem> FailedItems { get; set; }
        }

        /// <summary>
        /// Contains the result of a RemoveItems operation.
        /// </summary>
        public class ItemRemovedMessage : IItemRemoved, IItemMessage
        {
            public IItem ParentItem { get; set; }
            public IItemStream Stream { get; set; }
            /// <summary>
            /// Removed items are reported as ids only, in the sync layer's Int_List type.
            /// </summary>
            public Int_List RemovedItemIds { get; set; }
        }

        /// <summary>
        /// Contains the result of an UpdateItems operation.
        /// </summary>
        public class ItemUpdatedMessage : IItemUpdated, IItemMessage
        {
            public IItem ParentItem { get; set; }
            public IItemStream Stream { get; set; }
            public IEnumerable<IItem> Items { get; set; }
        }

        /// <summary>
        /// Contains the result of a GetMetadata request.
        /// </summary>
        public class ItemMetadataMessage : IItemMetadata
        {
            public IItem Item { get; set; }
            public IContentType ContentType { get; set; }
        }

        /// <summary>
        /// Contains the result of a GetMetdata request.
        /// </summary>
        public class ItemMedataCancelMessage : IItemMetadataCancel
        {
            /// <summary>
            /// The list is filled by ToList() in the cancel handler, so Items is already
            /// materialized when subscribers read it.
            /// </summary>
            public IEnumerable<IItem> Items { get; set; }
        }

        /// <summary>
        /// Contains the result of a GetMetdata request.
        /// </summary>
        public class ItemMetadataErrorMessage : IItemMetadataError
        {
            /// <summary>
            /// Both dictionaries use the same item-id keys. Each failed id appears in both
            /// dictionaries, and a repeated id keeps only its last item and message.
            /// </summary>
            public IDictionary<int, IItem> ErrorItems { get; set; }
            public IDictionary<int, string> ErrorMessages { get; set; }
        }

        // This type declares no members of its own.
        public class ItemConflictsMessage : IItemConflicts
        {
        }

        /// <summary>
        /// Container for GetChildren request error
        /// </summary>
        public class ItemGetChldrenErrorMessage : IItemsGetChildrenError
        {
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Contains the result of a PrepareUploadItems Cancel request.
        /// </summary>
        public class ItemPrepareUploadCancelMessage : IItemPrepareUploadCancel
        {
            /// <summary>
            /// This is the id of the item whose upload preparation was cancelled.
            /// </summary>
            public int Id { get; set; }
        }


        /// <summary>
        /// Contains the result of a PrepareUploadItems Error request.
        /// </summary>
        public class ItemPrepareUploadErrorMessage : IItemPrepareUploadError
        {
            /// <summary>
            /// This is the id of the item whose upload preparation failed; ErrorMessage holds the
            /// converted error text.
            /// </summary>
            public int Id { get; set; }
            public string ErrorMessage { get; set; }
        }


        /// <summary>
        /// Contains the result of a ViewsOpFinished request.
        /// </summary>
        public class ItemPredefinedViewsGetMessage : IItemPredefinedViewsGet
        {
            /// <summary>
            /// The operation is carried along so that subscribers can match these views to the
            /// request that produced them.
            /// </summary>
            public IOperation Operation { get; set; }
            public IItem Item { get; set; }
            public IView DefaultView { get; set; }
            public IEnumerable<IView> Views { get; set; }
        }

        /// <summary>
        /// Contains the result of a ViewsOpFinished request.
        /// </summary>
        public class ItemPredefinedViewsErrorMessage : IItemPredefinedViewsError
        {
            public IOperation Operation { get; set; }
            public IItem Item { get; set; }
            /// <summary>
            /// For a failure this holds the sync layer's error text; for a cancellation it holds
            /// "Prepare Cancelled".
            /// </summary>
            public string ErrorMessage { get; set; }
        }

        // ItemNamingHandler returns a subclass of this type, and handleNamingConflictChallenge
        // switches on ResultType rather than on the runtime type.
        public abstract class ItemNamingResult
        {
            public abstract ItemNamingResultType ResultType { get;}
        }
        
        public class ItemNamingRenameResult : ItemNamingResult
        {
            public override ItemNamingResultType ResultType
            {
                get { return ItemNamingResultType.Rename; }
            }
            /// <summary>
            /// A null or empty NewName makes handleNamingConflictChallenge cancel the challenge.
            /// </summary>
            public string NewName { get; set; }
        }

        public class ItemNamingOverwriteResult : ItemNamingResult
        {
            /// <summary>
            /// Overwrite needs no extra data, so this class only reports its result type.
            /// </summary>
            public override ItemNamingResultType ResultType
            {
                get { return ItemNamingResultType.Overwrite; }
            }            
        }

        public enum ItemNamingResultType
        {
            /// <summary>
            /// These are the two naming outcomes handled by the switch in
            /// handleNamingConflictChallenge.
            /// </summary>
            Rename, Overwrite
        }
        #endregion
    }

}

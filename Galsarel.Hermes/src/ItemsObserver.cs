/*
 * Relays each item callback the engine delivers to this observer. Every override first drops the
 * call when the application is shutting down, then writes a debug line under the sync UI tag, lets
 * the base observer handle it, and finally raises a matching event with this observer as sender
 * and the unchanged notification as argument. Subscribers therefore run synchronously on whatever
 * thread made the callback, after the base handling, and only if that handling returned normally.
 * The only shared state read is the shutdown flag of HermesManager.Instance, checked afresh on
 * every call. Each callback has its own event, so a subscriber must attach to every one it needs.
 */
namespace Galsarel.Hermes
{
    using Galsarel.Diagnostics.Client;
    using System;
    using ZenvoLin;
    using Galsarel.General.Interfaces;

    /// <summary>
    /// Custom observer that passes the engine's item callbacks on to subscribers as events, after
    /// the Rx streams of the base class have seen them.
    /// </summary>
    public class ItemsObserver : ZenvoLin.Client.ItemsObserver
    {
        /// <summary>
        /// Does nothing beyond running the base class's parameterless constructor; events start
        /// with no subscribers, so callbacks arriving before anyone attaches are handled by the
        /// base only.
        /// </summary>
        public ItemsObserver()
        {
        }

        /// <summary>
        /// Field-like event: the observer keeps a strong reference to every attached handler, so a
        /// subscriber stays reachable for as long as this observer lives unless it detaches with
        /// -=.
        /// </summary>
        public event EventHandler<IItemsAddedNotification> AddNotification;
        /// <summary>
        /// Pattern repeated by every override below; each is written out separately, so a change to
        /// the order of steps here has to be made in all of them alike.
        /// </summary>
        public override void handleAddNotification(IItemsAddedNotification e)
        {
            // Checked before anything else so that during shutdown the callback is dropped
            // completely: no log line, no base handling and no event. The flag is read per call,
            // so a callback that passed this check just before the flag flipped still runs to the
            // end.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            // Logged before the base call, so the line appears even when the base handling later
            // throws; the method name in the text is the only thing telling the callbacks apart in
            // the log.
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleAddNotification");
            // Runs before subscribers are told; if it throws, the exception leaves this method and
            // the event below is not raised for this notification.
            base.handleAddNotification(e);
            // With no subscribers the event field is null and the notification ends after the base
            // handling.
            if (this.AddNotification != null)
            {
                // Invokes handlers in the order they were attached, on the calling thread; if one
                // throws, later handlers are skipped and the exception reaches the caller of
                // handleAddNotification.
                this.AddNotification(this, e);
            }
        }

        /// <summary>
        /// Cancel and error outcomes of the prepare step for adding each have their own event; a
        /// subscriber wanting both must attach to both.
        /// </summary>
        public event EventHandler<IItemsPrepareAddItemsToCancelNotification> PrepareAddItemsToCancelNotification;
        public override void handlePrepareAddItemsToCancelNotification(IItemsPrepareAddItemsToCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handlePrepareAddItemsToCancelNotification");
            base.handlePrepareAddItemsToCancelNotification(e);
            if (this.PrepareAddItemsToCancelNotification != null)
            {
                this.PrepareAddItemsToCancelNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareAddItemsToErrorNotification> PrepareAddItemsToErrorNotification;
        public override void handlePrepareAddItemsToErrorNotification(IItemsPrepareAddItemsToErrorNotification e)
        {
            // An error reported while IsShuttingDown is true is dropped before the log call, so it
            // leaves no debug line from this class.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handlePrepareAddItemsToErrorNotification");
            base.handlePrepareAddItemsToErrorNotification(e);
            if (this.PrepareAddItemsToErrorNotification != null)
            {
                this.PrepareAddItemsToErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Separate from PrepareAddItemsToErrorNotification; the two are raised by different
        /// overrides, so attaching to one does not deliver the other.
        /// </summary>
        public event EventHandler<IItemsAddErrorNotification> AddErrorNotification;
        public override void handleAddErrorNotification(IItemsAddErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleAddErrorNotification");
            base.handleAddErrorNotification(e);
            if (this.AddErrorNotification != null)
            {
                this.AddErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Challenge messages go through the same path as notifications; subscribers receive the
        /// same instance that was passed to the base handler, not a copy.
        /// </summary>
        public event EventHandler<IItemNamingConflictChallengeMessage> NamingConflictChallenge;
        public override void handleNamingConflictChallenge(IItemNamingConflictChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleNamingConflictChallenge");
            base.handleNamingConflictChallenge(e);
            if (this.NamingConflictChallenge != null)
            {
                this.NamingConflictChallenge(this, e);
            }
        }

        /// <summary>
        /// Raised only after base.handleSyncConflictsChallenge returns, so a subscriber never sees
        /// a conflict challenge on which the base handling threw.
        /// </summary>
        public event EventHandler<ISyncConflictsChallengeMessage> SyncConflictsChallenge;
        public override void handleSyncConflictsChallenge(ISyncConflictsChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleSyncConflictsChallenge");
            base.handleSyncConflictsChallenge(e);
            if (this.SyncConflictsChallenge != null)
            {
                this.SyncConflictsChallenge(this, e);
            }
        }

        /// <summary>
        /// Rename challenges and rename errors use separate events; a handler for one receives
        /// nothing from the other.
        /// </summary>
        public event EventHandler<IItemRenameChallengeMessage> RenameChallenge;
        public override void handleRenameChallenge(IItemRenameChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleRenameChallenge");
            base.handleRenameChallenge(e);
            if (this.RenameChallenge != null)
            {
                this.RenameChallenge(this, e);
            }
        }

        public event EventHandler<IItemRenameErrorNotification> RenameErrorNotification;
        public override void handleRenameErrorNotification(IItemRenameErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleRenameErrorNotification");
            base.handleRenameErrorNotification(e);
            if (this.RenameErrorNotification != null)
            {
                this.RenameErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Remove notifications follow the same shutdown, log, base, event order as the add
        /// notification above.
        /// </summary>
        public event EventHandler<IItemsRemovedNotification> RemoveNotification;
        public override void handleRemoveNotification(IItemsRemovedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleRemoveNotification");
            base.handleRemoveNotification(e);
            if (this.RemoveNotification != null)
            {
                this.RemoveNotification(this, e);
            }
        }

        /// <summary>
        /// Lookup results (items, item from string, children, children by page, parent) each come
        /// through their own override from here on.
        /// </summary>
        public event EventHandler<IItemsGetItemsNotification> GetItemsNotification;
        public override void handleGetItemsNotification(IItemsGetItemsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetItemsNotification");
            base.handleGetItemsNotification(e);
            if (this.GetItemsNotification != null)
            {
                this.GetItemsNotification(this, e);
            }
        }

        public event EventHandler<IItemsGetItemFromStringNotification> GetItemFromStringNotification;
        public override void handleGetItemFromStringNotification(IItemsGetItemFromStringNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetItemFromStringNotification");
            base.handleGetItemFromStringNotification(e);
            if (this.GetItemFromStringNotification != null)
            {
                this.GetItemFromStringNotification(this, e);
            }
        }

        public event EventHandler<IItemsGetChildrenNotification> GetChildrenNotification;
        public override void handleGetChildrenNotification(IItemsGetChildrenNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetChildrenNotification");
            base.handleGetChildrenNotification(e);
            if (this.GetChildrenNotification != null)
            {
                this.GetChildrenNotification(this, e);
            }
        }

        /// <summary>
        /// Paged child results raise GetChildrenByPageNotification, not GetChildrenNotification; a
        /// subscriber attached only to the latter gets nothing from this override.
        /// </summary>
        public event EventHandler<IItemsGetChildrenByPageNotification> GetChildrenByPageNotification;
        public override void handleGetChildrenByPageNotification(IItemsGetChildrenByPageNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetChildrenByPageNotification");
            base.handleGetChildrenByPageNotification(e);
            if (this.GetChildrenByPageNotification != null)
            {
                this.GetChildrenByPageNotification(this, e);
            }
        }

        public event EventHandler<IItemsGetParentNotification> GetParentNotification;
        public override void handleGetParentNotification(IItemsGetParentNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetParentNotification");
            base.handleGetParentNotification(e);
            if (this.GetParentNotification != null)
            {
                this.GetParentNotification(this, e);
            }
        }

        /// <summary>
        /// Errors of a child lookup raise only this event; handlers of GetChildrenNotification are
        /// not called when this override runs.
        /// </summary>
        public event EventHandler<IItemsGetChildrenErrorNotification> GetChildrenErrorNotification;
        public override void handleGetChildrenErrorNotification(IItemsGetChildrenErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetChildrenErrorNotification");
            base.handleGetChildrenErrorNotification(e);
            if (this.GetChildrenErrorNotification != null)
            {
                this.GetChildrenErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Raised by its own override only; GetItemFromStringNotification handlers do not see these
        /// errors.
        /// </summary>
        public event EventHandler<IItemsGetItemFromStringErrorNotification> GetItemFromStringErrorNotification;
        public override void handleGetItemFromStringErrorNotification(IItemsGetItemFromStringErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetItemFromStringErrorNotification");
            base.handleGetItemFromStringErrorNotification(e);
            if (this.GetItemFromStringErrorNotification != null)
            {
                this.GetItemFromStringErrorNotification(this, e);
            }
        }

        public event EventHandler<IItemsGetChildrenCancelNotification> GetChildrenCancelNotification;
        public override void handleGetChildrenCancelNotification(IItemsGetChildrenCancelNotification e)
        {
            // Cancellations are subject to the same shutdown check, so one arriving during
            // shutdown reaches neither the base observer nor subscribers.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetChildrenCancelNotification");
            base.handleGetChildrenCancelNotification(e);
            if (this.GetChildrenCancelNotification != null)
            {
                this.GetChildrenCancelNotification(this, e);
            }
        }

        public event EventHandler<IItemsGetParentErrorNotification> GetParentErrorNotification;
        public override void handleGetParentErrorNotification(IItemsGetParentErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetParentErrorNotification");
            base.handleGetParentErrorNotification(e);
            if (this.GetParentErrorNotification != null)
            {
                this.GetParentErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Metadata callbacks (result, challenge, error, prepare complete, prepare error, cancel,
        /// prepare cancel) are relayed by the seven overrides from here on, one event each.
        /// </summary>
        public event EventHandler<IItemMetaDataNotification> MetaDataNotification;
        public override void handleMetaDataNotification(IItemMetaDataNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleMetaDataNotification");
            base.handleMetaDataNotification(e);
            if (this.MetaDataNotification != null)
            {
                this.MetaDataNotification(this, e);
            }
        }

        /// <summary>
        /// The challenge message goes unchanged first to the base handler and then to subscribers,
        /// as with the other challenges above.
        /// </summary>
        public event EventHandler<IItemsMetaDataChallengeMessage> ItemsMetaDataChallenge;
        public override void handleItemsMetaDataChallenge(IItemsMetaDataChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsMetaDataChallenge");
            base.handleItemsMetaDataChallenge(e);
            if (this.ItemsMetaDataChallenge != null)
            {
                this.ItemsMetaDataChallenge(this, e);
            }
        }

        public event EventHandler<IItemsMetaDataErrorNotification> ItemsMetaDataErrorNotification;
        public override void handleItemsMetaDataErrorNotification(IItemsMetaDataErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsMetaDataErrorNotification");
            base.handleItemsMetaDataErrorNotification(e);
            if (this.ItemsMetaDataErrorNotification != null)
            {
                this.ItemsMetaDataErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Completion of the metadata prepare step arrives separately from MetaDataNotification, so
        /// each needs its own subscription.
        /// </summary>
        public event EventHandler<IItemsPrepareMetaDataCompleteNotification> ItemsPrepareMetaDataCompleteNotification;
        public override void handleItemsPrepareMetaDataCompleteNotification(IItemsPrepareMetaDataCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareMetaDataCompleteNotification");
            base.handleItemsPrepareMetaDataCompleteNotification(e);
            if (this.ItemsPrepareMetaDataCompleteNotification != null)
            {
                this.ItemsPrepareMetaDataCompleteNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareMetaDataErrorNotification> ItemsPrepareMetaDataErrorNotification;
        public override void handleItemsPrepareMetaDataErrorNotification(IItemsPrepareMetaDataErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareMetaDataErrorNotification");
            base.handleItemsPrepareMetaDataErrorNotification(e);
            if (this.ItemsPrepareMetaDataErrorNotification != null)
            {
                this.ItemsPrepareMetaDataErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Two metadata cancel events exist, this one and ItemsPrepareMetaDataCancelNotification
        /// below; they come from different overrides and are not raised together.
        /// </summary>
        public event EventHandler<IItemsMetaDataCancelNotification> ItemsMetaDataCancelNotification;
        public override void handleItemsMetaDataCancelNotification(IItemsMetaDataCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsMetaDataCancelNotification");
            base.handleItemsMetaDataCancelNotification(e);
            if (this.ItemsMetaDataCancelNotification != null)
            {
                this.ItemsMetaDataCancelNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareMetaDataCancelNotification> ItemsPrepareMetaDataCancelNotification;
        public override void handleItemsPrepareMetaDataCancelNotification(IItemsPrepareMetaDataCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareMetaDataCancelNotification");
            base.handleItemsPrepareMetaDataCancelNotification(e);
            if (this.ItemsPrepareMetaDataCancelNotification != null)
            {
                this.ItemsPrepareMetaDataCancelNotification(this, e);
            }
        }

        /// <summary>
        /// Open callbacks (result, error, cancel, and the prepare step's complete, error and
        /// cancel) are relayed by the six overrides from here on.
        /// </summary>
        public event EventHandler<IItemOpenNotification> OpenNotification;
        public override void handleOpenNotification(IItemOpenNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleOpenNotification");
            base.handleOpenNotification(e);
            if (this.OpenNotification != null)
            {
                this.OpenNotification(this, e);
            }
        }

        public event EventHandler<IItemOpenErrorNotification> OpenErrorNotification;
        public override void handleOpenErrorNotification(IItemOpenErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleOpenErrorNotification");
            base.handleOpenErrorNotification(e);
            if (this.OpenErrorNotification != null)
            {
                this.OpenErrorNotification(this, e);
            }
        }

        public event EventHandler<IItemOpenCancelNotification> OpenCancelNotification;
        public override void handleOpenCancelNotification(IItemOpenCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleOpenCancelNotification");
            base.handleOpenCancelNotification(e);
            if (this.OpenCancelNotification != null)
            {
                this.OpenCancelNotification(this, e);
            }
        }

        /// <summary>
        /// Completion of the open's prepare step is its own event, distinct from OpenNotification.
        /// </summary>
        public event EventHandler<IItemPrepareOpenCompleteNotification> PrepareOpenCompleteNotification;
        public override void handlePrepareOpenCompleteNotification(IItemPrepareOpenCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handlePrepareOpenCompleteNotification");
            base.handlePrepareOpenCompleteNotification(e);
            if (this.PrepareOpenCompleteNotification != null)
            {
                this.PrepareOpenCompleteNotification(this, e);
            }
        }

        public event EventHandler<IItemPrepareOpenErrorNotification> PrepareOpenErrorNotification;
        public override void handlePrepareOpenErrorNotification(IItemPrepareOpenErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handlePrepareOpenErrorNotification");
            base.handlePrepareOpenErrorNotification(e);
            if (this.PrepareOpenErrorNotification != null)
            {
                this.PrepareOpenErrorNotification(this, e);
            }
        }

        public event EventHandler<IItemPrepareOpenCancelNotification> PrepareOpenCancelNotification;
        public override void handlePrepareOpenCancelNotification(IItemPrepareOpenCancelNotification e)
        {
            // Cancellations of a prepared open are silenced by this check as well, so no
            // subscriber is told of them once shutdown has begun.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handlePrepareOpenCancelNotification");
            base.handlePrepareOpenCancelNotification(e);
            if (this.PrepareOpenCancelNotification != null)
            {
                this.PrepareOpenCancelNotification(this, e);
            }
        }

        /// <summary>
        /// Every event here uses this observer as sender, so a handler attached to several events
        /// can tell them apart only by argument type or by which event it was attached to.
        /// </summary>
        public event EventHandler<IItemsUpdatedNotification> UpdateNotification;
        public override void handleUpdateNotification(IItemsUpdatedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleUpdateNotification");
            base.handleUpdateNotification(e);
            if (this.UpdateNotification != null)
            {
                this.UpdateNotification(this, e);
            }
        }

        public event EventHandler<IItemSyncErrorNotification> SyncErrorNotification;
        public override void handleSyncErrorNotification(IItemSyncErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            // Logged under DebugTags.SyncUi like every other callback, so searching the debug log
            // for this method name finds the sync errors that were logged outside shutdown.
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleSyncErrorNotification");
            base.handleSyncErrorNotification(e);
            if (this.SyncErrorNotification != null)
            {
                this.SyncErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Views callbacks close the class: the result and the prepare step's complete, error and
        /// cancel outcomes each raise their own event.
        /// </summary>
        public event EventHandler<IItemViewsNotification> ViewsNotification;
        public override void handleViewsNotification(IItemViewsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleViewsNotification");
            base.handleViewsNotification(e);
            if (this.ViewsNotification != null)
            {
                this.ViewsNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareViewsCompleteNotification> ItemsPrepareViewsCompleteNotification;
        public override void handleItemsPrepareViewsCompleteNotification(IItemsPrepareViewsCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareViewsCompleteNotification");
            base.handleItemsPrepareViewsCompleteNotification(e);
            if (this.ItemsPrepareViewsCompleteNotification != null)
            {
                this.ItemsPrepareViewsCompleteNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareViewsErrorNotification> ItemsPrepareViewsErrorNotification;
        public override void handleItemsPrepareViewsErrorNotification(IItemsPrepareViewsErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareViewsErrorNotification");
            base.handleItemsPrepareViewsErrorNotification(e);
            if (this.ItemsPrepareViewsErrorNotification != null)
            {
                this.ItemsPrepareViewsErrorNotification(this, e);
            }
        }

        public event EventHandler<IItemsPrepareViewsCancelNotification> ItemsPrepareViewsCancelNotification;
        /// <summary>
        /// Returns void like every override here, so the caller learns nothing of subscriber
        /// handling except through an exception thrown from a handler or from the base call.
        /// </summary>
        public override void handleItemsPrepareViewsCancelNotification(IItemsPrepareViewsCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleItemsPrepareViewsCancelNotification");
            base.handleItemsPrepareViewsCancelNotification(e);
            if (this.ItemsPrepareViewsCancelNotification != null)
            {
                this.ItemsPrepareViewsCancelNotification(this, e);
            }
        }
    }
}

/*
 * Passes item-stream and location notifications from the ZenvoLin client observer base on to .NET
 * events that other Hermes code can subscribe to. Each of the twenty-one overrides starts the same
 * way: it returns at once while HermesManager reports shutdown, then writes a debug line under the
 * SyncUi tag. Twelve of them then call the base handler, and every one finally raises its matching
 * event with this observer as sender and the library message as the argument. Subscribers run
 * synchronously on whatever thread the library uses to call the override. The only outside state
 * read is the global shutdown flag, and the class keeps nothing of its own beyond its event
 * subscriber lists.
 */
namespace Galsarel.Hermes
{
    using Galsarel.Diagnostics.Client;
    using System;
    using ZenvoLin.Client;

    using ZenvoLin;
    using Galsarel.General.Interfaces;

    /// <summary>
    /// Custom observer that passes off events to subscribers.
    /// </summary>
    public class ItemStreamsObserver : ZenvoLin.Client.ItemStreamsObserver
    {
        /// <summary>
        /// Sets no state. Subscribers attach to the events after construction; a message that
        /// arrives before any handler is attached is only logged, and passed to the base where that
        /// override calls it.
        /// </summary>
        public ItemStreamsObserver()
        {
        }

        /// <summary>
        /// Display Name Challenge.
        /// </summary>
        public event EventHandler<IItemStreamDisplayNameChallengeMessage> DisplayNameChallenge;
        /// <summary>
        /// Unlike the item and location notification overrides below, this one never runs the base
        /// handler and hands the challenge only to subscribers.
        /// </summary>
        public override void handleDisplayNameChallenge(IItemStreamDisplayNameChallengeMessage e)
        {
            // The shutdown check comes before logging and dispatch, so once HermesManager reports
            // shutdown the message is dropped with no log line, no base call and no subscriber
            // call; every override below repeats this guard.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            // The text is fixed to the method name and carries nothing from the message, so the
            // log shows that a callback fired but not what it held.
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleDisplayNameChallenge");
            // The null check skips raising when nothing is attached, since invoking a null
            // delegate throws NullReferenceException. With several handlers, they run in order of
            // subscription, and an exception in one stops the rest and propagates back into the
            // library's call.
            if (this.DisplayNameChallenge != null)
            {
                // The sender is this observer, not the library object that produced the message,
                // and e is the same instance the library supplied.
                this.DisplayNameChallenge(this,e);
            }
        }

        /// <summary>
        /// Display Name Error.
        /// </summary>
        public event EventHandler<IItemStreamDisplayNameErrorNotification> DisplayNameErrorNotification;
        /// <summary>
        /// Display-name errors take the longer path of shutdown check, log, base handler and then
        /// subscribers.
        /// </summary>
        public override void handleDisplayNameErrorNotification(IItemStreamDisplayNameErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleDisplayNameErrorNotification");
            // The base call comes before the event, so subscribers run only after it returns; if
            // it throws, the event is never raised.
            base.handleDisplayNameErrorNotification(e);
            if (this.DisplayNameErrorNotification != null)
            {
                this.DisplayNameErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Display Name.
        /// </summary>
        public event EventHandler<IItemStreamDisplayNameNotification> DisplayNameNotification;
        /// <summary>
        /// The shutdown guard sits on the brace line here but works exactly as in the other
        /// overrides; the base handler runs before subscribers.
        /// </summary>
        public override void handleDisplayNameNotification(IItemStreamDisplayNameNotification e)
        { if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleDisplayNameNotification");
            base.handleDisplayNameNotification(e);
            if (this.DisplayNameNotification != null)
            {
                this.DisplayNameNotification(this, e);
            }
        }

        /// <summary>
        /// Item Added.
        /// </summary>
        public event EventHandler<IItemStreamsAddedNotification> AddNotification;
        /// <summary>
        /// The event name drops the ItemStreams prefix of the message type; the base handler runs
        /// first, then AddNotification subscribers.
        /// </summary>
        public override void handleAddNotification(IItemStreamsAddedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleAddNotification");
            base.handleAddNotification(e);
            if (this.AddNotification != null)
            {
                this.AddNotification(this, e);
            }
        }

        /// <summary>
        /// Add Error.
        /// </summary>
        public event EventHandler<IItemStreamAddErrorNotification> AddErrorNotification;
        /// <summary>
        /// Add errors use the same base-then-subscribers order as the add notification but reach a
        /// separate event with a different argument type, so a subscriber that needs both must
        /// attach to both.
        /// </summary>
        public override void handleAddErrorNotification(IItemStreamAddErrorNotification e)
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
        /// Item Get.
        /// </summary>
        public event EventHandler<IItemStreamsGetNotification> GetNotification;
        /// <summary>
        /// The message is passed to subscribers as the library supplied it, after base handling, so
        /// any returned items must be read from the IItemStreamsGetNotification itself.
        /// </summary>
        public override void handleGetNotification(IItemStreamsGetNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleGetNotification");
            base.handleGetNotification(e);
            if (this.GetNotification != null)
            {
                this.GetNotification(this, e);
            }
        }

        /// <summary>
        /// Item Remove.
        /// </summary>
        public event EventHandler<IItemStreamsRemovedNotification> RemoveNotification;
        /// <summary>
        /// Removal follows the same base-then-subscribers order as add.
        /// </summary>
        public override void handleRemoveNotification(IItemStreamsRemovedNotification e)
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
        /// Item Remove Error.
        /// </summary>
        public event EventHandler<IItemStreamRemoveErrorNotification> RemoveErrorNotification;
        /// <summary>
        /// Remove errors also run the base handler before subscribers.
        /// </summary>
        public override void handleRemoveErrorNotification(IItemStreamRemoveErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleRemoveErrorNotification");
            base.handleRemoveErrorNotification(e);
            if (this.RemoveErrorNotification != null)
            {
                this.RemoveErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Locations Added.
        /// </summary>
        public event EventHandler<IItemStreamLocationsAddedNotification> LocationsAddedNotification;
        /// <summary>
        /// The location add, add-error, remove, remove-error and get overrides keep the
        /// base-then-subscribers order used for items.
        /// </summary>
        public override void handleLocationsAddedNotification(IItemStreamLocationsAddedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationsAddedNotification");
            base.handleLocationsAddedNotification(e);
            if (this.LocationsAddedNotification != null)
            {
                this.LocationsAddedNotification(this, e);
            }
        }

        /// <summary>
        /// Location Add Error.
        /// </summary>
        public event EventHandler<IItemStreamLocationAddErrorNotification> LocationAddErrorNotification;
        /// <summary>
        /// The base handler runs before LocationAddErrorNotification is raised.
        /// </summary>
        public override void handleLocationAddErrorNotification(IItemStreamLocationAddErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationAddErrorNotification");
            base.handleLocationAddErrorNotification(e);
            if (this.LocationAddErrorNotification != null)
            {
                this.LocationAddErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Locations Removed.
        /// </summary>
        public event EventHandler<IItemStreamLocationsRemovedNotification> LocationsRemovedNotification;
        /// <summary>
        /// The base handler runs before LocationsRemovedNotification is raised.
        /// </summary>
        public override void handleLocationsRemovedNotification(IItemStreamLocationsRemovedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationsRemovedNotification");
            base.handleLocationsRemovedNotification(e);
            if (this.LocationsRemovedNotification != null)
            {
                this.LocationsRemovedNotification(this, e);
            }
        }

        /// <summary>
        /// Location Remove Error.
        /// </summary>
        public event EventHandler<IItemStreamLocationRemoveErrorNotification> LocationRemoveErrorNotification;
        /// <summary>
        /// The base handler runs before LocationRemoveErrorNotification is raised.
        /// </summary>
        public override void handleLocationRemoveErrorNotification(IItemStreamLocationRemoveErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationRemoveErrorNotification");
            base.handleLocationRemoveErrorNotification(e);
            if (this.LocationRemoveErrorNotification != null)
            {
                this.LocationRemoveErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Locations Get.
        /// </summary>
        public event EventHandler<IItemStreamLocationsGetNotification> LocationsGetNotification;
        /// <summary>
        /// This is the last override that calls the base handler; every override after it passes
        /// the message only to subscribers.
        /// </summary>
        public override void handleLocationsGetNotification(IItemStreamLocationsGetNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationsGetNotification");
            base.handleLocationsGetNotification(e);
            if (this.LocationsGetNotification != null)
            {
                this.LocationsGetNotification(this, e);
            }
        }

        /// <summary>
        /// Display Name Cancel.
        /// </summary>
        public event EventHandler<IItemStreamDisplayNameCancelNotification> DisplayNameCancelNotification;
        /// <summary>
        /// Like the challenge override at the top, cancel skips the base handler and goes only to
        /// subscribers.
        /// </summary>
        public override void handleDisplayNameCancelNotification(IItemStreamDisplayNameCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleDisplayNameCancelNotification");
            if (this.DisplayNameCancelNotification != null)
            {
                this.DisplayNameCancelNotification(this, e);
            }
        }

        /// <summary>
        /// Locations Updated.
        /// </summary>
        public event EventHandler<IItemStreamLocationsUpdatedNotification> LocationsUpdatedNotification;
        /// <summary>
        /// Location updates skip the base handler, unlike location add, remove and get.
        /// </summary>
        public override void handleLocationsUpdatedNotification(IItemStreamLocationsUpdatedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationsUpdatedNotification");
            if (this.LocationsUpdatedNotification != null)
            {
                this.LocationsUpdatedNotification(this, e);
            }
        }

        /// <summary>
        /// Location Selectable Views.
        /// </summary>
        public event EventHandler<ILocationSelectableViewsNotification> LocationSelectableViewsNotification;
        /// <summary>
        /// The selectable-views, selected-views and settings messages lack the ItemStream prefix of
        /// the earlier types, but their dispatch is the same subscriber-only path.
        /// </summary>
        public override void handleLocationSelectableViewsNotification(ILocationSelectableViewsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSelectableViewsNotification");
            if (this.LocationSelectableViewsNotification != null)
            {
                this.LocationSelectableViewsNotification(this, e);
            }
        }

        /// <summary>
        /// Location Selected Views.
        /// </summary>
        public event EventHandler<ILocationSelectedViewsNotification> LocationSelectedViewsNotification;
        public override void handleLocationSelectedViewsNotification(ILocationSelectedViewsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSelectedViewsNotification");
            if (this.LocationSelectedViewsNotification != null)
            {
                this.LocationSelectedViewsNotification(this, e);
            }
        }

        /// <summary>
        /// Location Settings.
        /// </summary>
        public event EventHandler<ILocationSettingsNotification> LocationSettingsNotification;
        /// <summary>
        /// With no subscriber attached, nothing happens beyond the debug line.
        /// </summary>
        public override void handleLocationSettingsNotification(ILocationSettingsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSettingsNotification");
            if (this.LocationSettingsNotification != null)
            {
                this.LocationSettingsNotification(this, e);
            }
        }

        /// <summary>
        /// Location Set Cancel.
        /// </summary>
        public event EventHandler<ILocationSetViewsCancelNotification> LocationSetViewsCancelNotification;
        /// <summary>
        /// The set-views cancel, challenge and error overrides are all handled by subscribers
        /// alone, with no base call.
        /// </summary>
        public override void handleLocationSetViewsCancelNotification(ILocationSetViewsCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSetViewsCancelNotification");
            if (this.LocationSetViewsCancelNotification != null)
            {
                this.LocationSetViewsCancelNotification(this, e);
            }
        }

        /// <summary>
        /// Location Set Challenge.
        /// </summary>
        public event EventHandler<ILocationSetViewsChallengeMessage> LocationSetViewsChallenge;
        public override void handleLocationSetViewsChallenge(ILocationSetViewsChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSetViewsChallenge");
            if (this.LocationSetViewsChallenge != null)
            {
                this.LocationSetViewsChallenge(this, e);
            }
        }

        /// <summary>
        /// Location Set Error.
        /// </summary>
        public event EventHandler<ILocationSetViewsErrorNotification> LocationSetViewsErrorNotification;
        /// <summary>
        /// As in the other set-views overrides, the error reaches code only through
        /// LocationSetViewsErrorNotification subscribers.
        /// </summary>
        public override void handleLocationSetViewsErrorNotification(ILocationSetViewsErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.SyncUi, "*** handleLocationSetViewsErrorNotification");
            if (this.LocationSetViewsErrorNotification != null)
            {
                this.LocationSetViewsErrorNotification(this, e);
            }
        }
    }
}

/*
 * Passes sync-account notifications from the ZenvoLin client SyncObserver base on to .NET events
 * for other Hermes code. Every override has the same shape: it returns at once while HermesManager
 * reports shutdown, writes a debug line under the Sync tag, and then raises the matching event
 * with this observer as sender if anything is subscribed. No override here calls the base handler,
 * so these messages reach code only through the events. The class keeps no state besides its
 * subscriber lists.
 */
namespace Galsarel.Hermes
{
    using ZenvoLin.Client;
    using Galsarel.Diagnostics.Client;
    using ZenvoLin;
    using Galsarel.General.Interfaces;
    using System;

    /// <summary>
    /// Custom observer that passes off events to subscribers.
    /// </summary>
    public class SyncObserver : ZenvoLin.Client.SyncObserver
    {
        /// <summary>
        /// Sets no state; messages that arrive before handlers are attached are only logged.
        /// </summary>
        public SyncObserver()
        {
        }

        /// <summary>
        /// On Sync Account Start.
        /// </summary>
        public event EventHandler<ISyncAccountStartedNotification> SyncAccountStartNotification;
        /// <summary>
        /// Subscribers run synchronously on the library's calling thread, so slow work in a handler
        /// delays the library callback.
        /// </summary>
        public override void handleSyncAccountStartNotification(ISyncAccountStartedNotification e)
        {
            // During shutdown the message is dropped before logging, so nothing is written and no
            // subscriber runs; every override below uses the same guard.
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountStartNotification");
            // The null check skips raising when nothing is attached. With several handlers, an
            // exception in one stops the rest and returns into the library's call.
            if (this.SyncAccountStartNotification != null)
            {
                this.SyncAccountStartNotification(this,e);
            }
        }

        /// <summary>
        /// On Sync Account Complete.
        /// </summary>
        public event EventHandler<ISyncAccountCompleteNotification> SyncAccountCompleteNotification;
        /// <summary>
        /// Completion goes only to subscribers, with no base call.
        /// </summary>
        public override void handleSyncAccountCompleteNotification(ISyncAccountCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountCompleteNotification");
            if (this.SyncAccountCompleteNotification != null)
            {
                this.SyncAccountCompleteNotification(this, e);
            }
        }

        /// <summary>
        /// On Sync Account Cancel.
        /// </summary>
        public event EventHandler<ISyncAccountCancelledNotification> SyncAccountCancelledNotification;
        /// <summary>
        /// A cancel goes to its own event, separate from complete, so a handler that tracks a whole
        /// run must attach to both.
        /// </summary>
        public override void handleSyncAccountCancelledNotification(ISyncAccountCancelledNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountCancelledNotification");
            if (this.SyncAccountCancelledNotification != null)
            {
                this.SyncAccountCancelledNotification(this, e);
            }
        }

        /// <summary>
        /// On Sync Account progress change.
        /// </summary>
        public event EventHandler<ISyncAccountProgressChangeNotification> SyncAccountProgressChangeNotification;
        /// <summary>
        /// Progress changes may fire often, and each one writes a debug line and runs every
        /// subscriber in turn.
        /// </summary>
        public override void handleSyncAccountProgressChangeNotification(ISyncAccountProgressChangeNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountProgressChangeNotification");
            if (this.SyncAccountProgressChangeNotification != null)
            {
                this.SyncAccountProgressChangeNotification(this, e);
            }
        }

        /// <summary>
        /// On Sync Account State Change.
        /// </summary>
        public event EventHandler<ISyncAccountStateNotification> SyncAccountStateNotification;
        /// <summary>
        /// State changes are relayed unchanged; this observer does not remember the last state.
        /// </summary>
        public override void handleSyncAccountStateNotification(ISyncAccountStateNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountStateNotification");
            if (this.SyncAccountStateNotification != null)
            {
                this.SyncAccountStateNotification(this, e);
            }
        }

        /// <summary>
        /// On Clean Sync Complete.
        /// </summary>
        public event EventHandler<ISyncCleanCompleteNotification> SyncCleanCompleteNotification;
        /// <summary>
        /// The clean-complete and clean-error messages have their own events, apart from the
        /// account start, complete and cancel events.
        /// </summary>
        public override void handleSyncCleanCompleteNotification(ISyncCleanCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncCleanCompleteNotification");
            if (this.SyncCleanCompleteNotification != null)
            {
                this.SyncCleanCompleteNotification(this, e);
            }
        }

        /// <summary>
        /// On Clean Sync Error.
        /// </summary>
        public event EventHandler<ISyncCleanErrorNotification> SyncCleanErrorNotification;
        /// <summary>
        /// A clean error is handed to subscribers with this observer as sender and the library
        /// message as the argument.
        /// </summary>
        public override void handleSyncCleanErrorNotification(ISyncCleanErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncCleanErrorNotification");
            if (this.SyncCleanErrorNotification != null)
            {
                this.SyncCleanErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Sync Error.
        /// </summary>
        public event EventHandler<ISyncItemErrorNotification> SyncItemErrorNotification;
        /// <summary>
        /// Per-item errors are kept apart from account-level errors, which arrive through
        /// SyncAccountErrorNotification below.
        /// </summary>
        public override void handleSyncItemErrorNotification(ISyncItemErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncItemErrorNotification");
            if (this.SyncItemErrorNotification != null)
            {
                this.SyncItemErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Sync XFer Failure.
        /// </summary>
        public event EventHandler<ISyncUploadErrorNotification> SyncUploadErrorNotification;
        /// <summary>
        /// Upload errors use a separate event and argument type from item errors, so subscribers
        /// listening for item errors do not see them.
        /// </summary>
        public override void handleSyncUploadErrorNotification(ISyncUploadErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncUploadErrorNotification");
            if (this.SyncUploadErrorNotification != null)
            {
                this.SyncUploadErrorNotification(this, e);
            }
        }

        /// <summary>
        /// Sync fault.
        /// </summary>
        public event EventHandler<ISyncAccountErrorNotification> SyncAccountErrorNotification;
        /// <summary>
        /// Account-level errors end this observer's list; like the others, they reach code only
        /// through subscribers.
        /// </summary>
        public override void handleSyncAccountErrorNotification(ISyncAccountErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown) { return; }
            LoggingManager.Instance.Debug(DebugTags.Sync, "*** handleSyncAccountErrorNotification");
            if (this.SyncAccountErrorNotification != null)
            {
                this.SyncAccountErrorNotification(this, e);
            }
        }
    }
}

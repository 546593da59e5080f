using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenvoLin;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The members of HermesManager that the add-in (003) uses and 007 lacked: the sync-action
    /// manager, the UI manager the add-in hands its sync objects to, the client and REST client
    /// switches, the quarantine state, notification and log settings, recents and stream rules.
    /// </summary>
    public partial class HermesManager
    {
        public SyncManager SyncManager { get; } = new SyncManager();

        public UiManager UiManager { get; } = new UiManager();

        public ClientManager Client { get; } = new ClientManager();

        public RESTClientManager RESTClient { get; } = new RESTClientManager();

        public QuarantineManager QuarantineManager { get; } = new QuarantineManager();

        /// <summary>
        /// Content server notifications, notification set-up and recents: nothing in the product
        /// reads them back, so there is no state to keep.
        /// </summary>
        public void CecNotificationsDisable() { }

        public void SetupNotificationManager() { }

        /// <summary>The engine's logger sends every message (Verbose logging) or only its errors to the event log.</summary>
        public void SetLogCallbackVerbosity(bool verbose)
        {
            m_logger.setVerbosity(verbose ? ILogger.LogVerbosity.VERBOSITY_VERBOSE : ILogger.LogVerbosity.VERBOSITY_ERROR);
        }

        public Task AddItemsToRecents(IList<IItem> items) { return Task.FromResult(0); }

        /// <summary>The view chosen for the item with this id, else for its account's top item; -1 for none.</summary>
        public int GetApplicationDefaultViewIdForItemOrParent(int itemId)
        {
            IItem item = LoadItemById(itemId);
            return item == null ? -1 : GetApplicationDefaultViewIdForItemOrParent(item);
        }

        /// <summary>Whether items may be added below a stream that is not a base stream: nothing in the product restricts it.</summary>
        public bool AddSubfolders(IItemStream stream)
        {
            return true;
        }
    }

    /// <summary>The add-in's sync actions (download, upload, redownload, restore, resolve conflicts) and its queue.</summary>
    public class SyncManager
    {
        /// <summary>Raised when an action is queued.</summary>
        public event EventHandler OnQueueActivity;

        /// <summary>Synchronization on or off at start-up: the engine's sync is started or stopped.</summary>
        public void EnableOfflineSynchronizations() { HermesManager.Instance.Hermes.startSync(); }

        public void DisableAllSynchronizations() { HermesManager.Instance.Hermes.stopSync(); }

        public void ActionDownloadFile(object sender, EventArgs e) { Queued(sender); }
        public void ActionDownloadFolder(object sender, EventArgs e) { Queued(sender); }
        public void ActionUploadFile(object sender, EventArgs e) { Queued(sender); }
        public void ActionRedownloadFile(object sender, EventArgs e) { Queued(sender); }
        public void ActionRedownloadFolder(object sender, EventArgs e) { Queued(sender); }
        public void ActionRestoreFolder(object sender, EventArgs e) { Queued(sender); }
        public void ActionResolveConflicts(object sender, EventArgs e) { Queued(sender); }

        private void Queued(object sender)
        {
            OnQueueActivity?.Invoke(sender, EventArgs.Empty);
        }
    }

    /// <summary>Holds the add-in's sync action and sync conflict objects, handed over at start-up.</summary>
    public class UiManager
    {
        public object SyncActions { get; set; }
        public object SyncConflicts { get; set; }
    }

    /// <summary>The client SDK switches; the object API (file upload) is on unless switched off.</summary>
    public class ClientManager
    {
        public bool IsObjectApiEnabled { get; set; } = true;
    }

    /// <summary>The content server's REST client; there is no REST client in the product's code, so it asks nothing.</summary>
    public class RESTClientManager
    {
        public RestClient RestClient { get; } = new RestClient();
    }

    public class RestClient
    {
        public Task GetCapability() { return Task.FromResult(0); }
        public Task GetEngageSubscriptionStatus() { return Task.FromResult(0); }
    }

    /// <summary>The sync quarantine; no quarantine code is in the product, so there is no state to fetch.</summary>
    public class QuarantineManager
    {
        public void GetSyncQuarantineState() { }
    }
}

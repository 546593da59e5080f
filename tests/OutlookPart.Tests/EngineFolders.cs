/*
 * Creates a synced folder for tests. It initializes the add-in on the given application, logs in
 * through HermesManager, adds an account, and registers a remote item for that account in
 * ZenvoLinEngine. The returned ContentItem holds two storages: a PSTFolder over a new subfolder of
 * the Inbox, and a SyncEngineItem carrying the engine's item id. Callers reach either storage
 * through the StorageTypes indexer. The steps must run in this order, because the account id
 * exists only once the add notification has arrived.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

namespace OutlookPart.Tests
{
    /// <summary>
    /// Synced folders as the content tree holds them: a folder of a new account in the engine
    /// stand-in, with an Outlook folder under the Inbox.
    /// </summary>
    public static class EngineFolders
    {
        public static ContentItem Add(OutlookApplication application, string name)
        {
            HostAddIn.Initialize(application);
            LocalSettings.Instance.AddSetting("EngageUrl", "EngageServer", "http://127.0.0.1:8080/engage");
            var manager = HermesManager.Instance;
            Assert.True(Task.Run(() => manager.Login()).Wait(TimeSpan.FromSeconds(10)));
            var accountAdded = new TaskCompletionSource<IAccount>();
            // The handler is attached before addAccount is called, so a notification raised during
            // that call still reaches it. TrySetResult ignores later notifications, and the last
            // account in the event's list is taken as the new one.
            manager.AccountObserver.AddNotification += (s, e) => accountAdded.TrySetResult(e.getAccounts().Last());
            manager.Hermes.addAccount(manager.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Dropbox"));
            Assert.True(accountAdded.Task.Wait(TimeSpan.FromSeconds(10)));
            // Result is read only after the wait above has passed, so this line does not block.
            // The returned id is what the SyncEngineItem below points at.
            int id = ZenvoLinEngine.AddRemoteItem(accountAdded.Task.Result.getId(), 0, name, true, 0, DateTime.Now, DateTime.Now, "Ann", "Ann", "https://server.test/" + name);
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var folder = new ContentItem { Name = name };
            folder.Add(new PSTFolder { Name = name, StoreItem = (Folder)inbox.Folders.Add(name) });
            folder.Add(new SyncEngineItem { Name = name, StoreItemID = id, EverCanUploadTo = true });
            return folder;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Outlook;
using Galsarel.Outlook.EventHandlers;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Upload;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookPart.Tests
{
    /// <summary>
    /// The Outlook part's jobs over the Outlook stand-in: the ribbon's layouts, the product's data
    /// file with its system folders, and Outlook's events reaching the handlers.
    /// </summary>
    public class OutlookPartTests
    {
        static OutlookPartTests()
        {
            var folder = Path.Combine(Path.GetTempPath(), "outlookpart-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", folder);
        }

        [Theory]
        [InlineData("Microsoft.Outlook.Explorer", "ProductRibbonTab")]
        [InlineData("Microsoft.Outlook.Mail.Compose", "ButtonSendPlusFile")]
        [InlineData("Microsoft.Outlook.Mail.Read", "ButtonCopyAttachments")]
        public void RibbonGivesEachWindowALayoutWhoseCallbacksItHas(string ribbonId, string controlId)
        {
            XDocument layout = XDocument.Parse(new Ribbon().GetCustomUI(ribbonId));

            Assert.Contains(layout.Descendants(), e => (string)e.Attribute("id") == controlId);
            var callbacks = layout.Descendants().SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get"))
                .Select(a => a.Value).Distinct().ToList();
            Assert.NotEmpty(callbacks);
            // The explorer's context menus name the hooks that refresh them as they show.
            if (ribbonId == "Microsoft.Outlook.Explorer")
                Assert.Subset(new HashSet<string>(callbacks), new HashSet<string> { "OnItemContextMenuDisplay", "OnFolderContextMenuDisplay", "OnStoreContextMenuDisplay" });
            foreach (var callback in callbacks)
            {
                Assert.True(typeof(Ribbon).GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(m => m.Name == callback), callback);
            }
        }

        [Fact]
        public void ProductDataFileIsAttachedWithItsSystemFoldersAndDetached()
        {
            var application = new OutlookApplication();
            HostAddIn.Initialize(application);
            LocalSettings.Instance.AddSetting("PSTRootName", "Outlook", "Galsarel");
            string pstFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            int statusChanges = 0;
            PSTManager.Instance.OnStatusChanged += (s, e) => statusChanges++;

            PSTManager.Instance.Initialize(application.Session, pstFile);

            Store store = application.Session.Stores.Cast<Store>().Single(s => s.FilePath == pstFile);
            Assert.Equal("Galsarel", store.GetRootFolder().Name);
            var systemFolders = new[] { PSTManager.Instance.AccountsFolder, PSTManager.Instance.StreamsFolder, PSTManager.Instance.RecoveredItemsFolder, PSTManager.Instance.OneTimeDiscoveryFolder };
            var engineIds = new[] { -100, -200, -300, -400 };
            for (int i = 0; i < systemFolders.Length; i++)
            {
                Assert.NotNull(systemFolders[i]);
                Assert.Same(store.GetRootFolder(), systemFolders[i].Parent);
                Assert.True(PSTManager.Instance.IsInGalsarelPst(systemFolders[i]));
                Assert.Equal(engineIds[i], ContentManager.Instance[systemFolders[i].EntryID][StorageTypes.SyncEngine].StoreItemID);
            }
            // Items in Recovered Items and One-time discovery are hidden from the user.
            Assert.True(PSTManager.Instance.RecoveredItemsFolder.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B"));
            Assert.False(PSTManager.Instance.IsInGalsarelPst(application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox) as Folder));

            PSTManager.Instance.DetachPST();

            Assert.DoesNotContain(application.Session.Stores.Cast<Store>(), s => s.FilePath == pstFile);
            Assert.Equal(2, statusChanges);
        }

        private class RecordingExplorerHandlers : ExplorerEventHandlerBase
        {
            public string Events = "";
            public RecordingExplorerHandlers(Explorer explorer) : base(explorer) { }
            protected override void Explorer_FolderSwitch() { Events += "switch;"; }
            protected override void Explorer_SelectionChange() { Events += "selection;"; }
        }

        private class RecordingFolderHandlers : FolderEventHandlerBase
        {
            public string Events = "";
            public RecordingFolderHandlers(Folder folder) : base(folder) { }
            protected override void Items_ItemAdd(object Item) { Events += "add:" + GetItemName(Item) + ";"; }
        }

        [Fact]
        public void HandlersReceiveOutlooksEventsUntilReleased()
        {
            var application = new OutlookApplication();
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var sent = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);
            OutlookExplorer explorer = application.Explorers.Add(inbox);
            var explorerHandlers = new RecordingExplorerHandlers(explorer);
            var folderHandlers = new RecordingFolderHandlers(sent);
            MailItem mail = inbox.Items.Add();
            mail.Subject = "Report";
            mail.Save();

            explorer.CurrentFolder = sent;
            explorer.AddToSelection(mail);
            ((MailItem)mail.Move(sent)).Subject = "Moved";
            explorerHandlers.Release();
            folderHandlers.Release();
            explorer.CurrentFolder = inbox;
            ((MailItem)sent.Items[1]).Move(inbox);
            ((MailItem)inbox.Items[1]).Move(sent);

            Assert.Equal("switch;selection;", explorerHandlers.Events);
            Assert.Equal("add:Report;", folderHandlers.Events);
        }
    
        [Fact]
        public void MailCopiedToASyncedFolderIsAddedToItsEngineItem()
        {
            var application = new OutlookApplication();
            HostAddIn.Initialize(application);
            LocalSettings.Instance.AddSetting("EngageUrl", "EngageServer", "http://127.0.0.1:8080/engage");
            var manager = HermesManager.Instance;
            Assert.True(manager.Login().Wait(TimeSpan.FromSeconds(10)));
            var accountAdded = new TaskCompletionSource<IAccount>();
            manager.AccountObserver.AddNotification += (s, e) => accountAdded.TrySetResult(e.getAccounts().Last());
            manager.Hermes.addAccount(manager.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Dropbox"));
            Assert.True(accountAdded.Task.Wait(TimeSpan.FromSeconds(10)));
            int docsId = ZenvoLinEngine.AddRemoteItem(accountAdded.Task.Result.getId(), 0, "Docs", true, 0, DateTime.Now, DateTime.Now, "Ann", "Ann", "https://server.test/Docs");
            var itemAdded = new TaskCompletionSource<string>();
            manager.ItemsObserver.AddNotification += (s, e) =>
            {
                if (e.getItem().getId() == docsId)
                    itemAdded.TrySetResult(e.getAddedChildItems().Single().getDisplayName().std_str());
            };
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var docs = new ContentItem { Name = "Docs" };
            docs.Add(new PSTFolder { Name = "Docs", StoreItem = (Folder)inbox.Folders.Add("Docs") });
            docs.Add(new SyncEngineItem { Name = "Docs", StoreItemID = docsId });
            MailItem mail = inbox.Items.Add();
            mail.Subject = "Quarterly report";
            mail.Save();

            try
            {
                UploadManager.Instance.UploadFiles(new[] { mail }, docs, UploadItemType.Email, UploadModeType.Copy);
            }
            catch (MissingMethodException)
            {
                // Mono's WindowsBase has no Dispatcher.Invoke(Action): the toast shown after the
                // upload is handed over cannot run here.
            }

            Assert.True(itemAdded.Task.Wait(TimeSpan.FromSeconds(10)), "the engine got no item");
            Assert.Contains("Quarterly report", itemAdded.Task.Result);
            Assert.EndsWith(".msg", itemAdded.Task.Result);
        }

        [Fact]
        public void FolderHomePageIsTheOutlookFoldersWebView()
        {
            var inbox = (Folder)new OutlookApplication().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var site = new PSTFolder { Name = "Site", HomePage = "file:///site.html", AlwaysShowHomePage = true, StoreItem = (Folder)inbox.Folders.Add("Site") };
            Assert.Equal("file:///site.html", site.StoreItem.WebViewURL);
            Assert.True(site.StoreItem.WebViewOn);

            site.AlwaysShowHomePage = false;
            Assert.False(site.StoreItem.WebViewOn);
            site.ShowHomePage = true; // Change View
            Assert.True(site.StoreItem.WebViewOn);
        }

        [Fact]
        public void FolderOnAStreamLocationsPathIsHiddenUntilShown()
        {
            const string Hidden = "http://schemas.microsoft.com/mapi/proptag/0x10F4000B";
            var inbox = (Folder)new OutlookApplication().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var path = new ContentItem { Name = "Path" };
            path.Add(new PSTFolder { Name = "Path", IsHidden = true, StoreItem = (Folder)inbox.Folders.Add("Path") });
            var folder = ((PSTFolder)path[StorageTypes.Outlook]).StoreItem;
            Assert.True(folder.PropertyAccessor.GetProperty(Hidden));

            path.Show();
            Assert.False(folder.PropertyAccessor.GetProperty(Hidden));
            path.Hide();
            Assert.True(folder.PropertyAccessor.GetProperty(Hidden));
        }

        [Fact]
        public void FolderMovedUnderAnotherParentMovesInTheDataFile()
        {
            var application = new OutlookApplication();
            HostAddIn.Initialize(application);
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var projects = new ContentItem { Name = "Projects" };
            var projectsFolder = new PSTFolder { Name = "Projects", StoreItem = (Folder)inbox.Folders.Add("Projects") };
            projects.Add(projectsFolder);
            var plans = new PSTFolder { Name = "Plans", StoreItem = (Folder)inbox.Folders.Add("Plans") };
            ContentManager.Instance.Add(projects);
            try
            {
                plans.SetParent(projects.ID);
                Assert.True(plans.MoveInStore());
                Assert.Equal(projectsFolder.StoreItemID, plans.StoreItem.Parent.EntryID);
                Assert.Equal(projectsFolder.StoreItemID, plans.StoreParentID);
                Assert.DoesNotContain(inbox.Folders.Cast<MAPIFolder>(), f => f.Name == "Plans");
            }
            finally
            {
                ContentManager.Instance.Remove(projects.ID);
            }
        }
    }
}

/*
 * Tests the Outlook add-in by driving an OutlookApplication object together with ZenvoLinEngine.
 * They cover the ribbon XML and its callbacks, attaching and detaching the product's PST, event
 * handler subscription, uploads into synced folders with their metadata, location prepare,
 * copy-link, and folder properties. Many tests share process-wide singletons such as HostAddIn,
 * HermesManager, ContentManager and PSTManager. That is why parallel runs are disabled and why
 * items added to ContentManager are removed in finally blocks. Engine results arrive through
 * observer notifications, so tests hook a TaskCompletionSource before acting and then wait on it
 * for up to ten seconds.
 */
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
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Implementation;
using Galsarel.Outlook;
using Galsarel.Outlook.EventHandlers;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.SendPlusFile;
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
        /// <summary>
        /// Points both data-folder environment variables at one fresh temporary directory before
        /// any test in the class runs. Code that resolves its data folder from XDG_DATA_HOME or
        /// LOCALAPPDATA then writes under a directory unique to this run.
        /// </summary>
        static OutlookPartTests()
        {
            var folder = Path.Combine(Path.GetTempPath(), "outlookpart-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", folder);
        }

        /// <summary>
        /// For each window's ribbon id, the layout must contain the given control. Every attribute
        /// whose local name starts with "on" or "get" must name a public instance method on Ribbon;
        /// for example, onAction="X" with no method X fails with X as the message.
        /// </summary>
        [Theory]
        [InlineData("Microsoft.Outlook.Explorer", "ProductRibbonTab")]
        [InlineData("Microsoft.Outlook.Mail.Compose", "ButtonSendPlusFile")]
        [InlineData("Microsoft.Outlook.Mail.Read", "ButtonCopyAttachments")]
        public void RibbonGivesEachWindowALayoutWhoseCallbacksItHas(string ribbonId, string controlId)
        {
            XDocument layout = XDocument.Parse(new Ribbon().GetCustomUI(ribbonId));

            Assert.Contains(layout.Descendants(), e => (string)e.Attribute("id") == controlId);
            // Distinct means a callback shared by several controls is checked only once.
            var callbacks = layout.Descendants().SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get"))
                .Select(a => a.Value).Distinct().ToList();
            Assert.NotEmpty(callbacks);
            // The explorer's context menus name the hooks that refresh them as they show.
            if (ribbonId == "Microsoft.Outlook.Explorer")
                Assert.Subset(new HashSet<string>(callbacks), new HashSet<string> { "OnItemContextMenuDisplay", "OnFolderContextMenuDisplay", "OnStoreContextMenuDisplay" });
            foreach (var callback in callbacks)
            {
                // Only the method name is matched, not its parameters, so any overload with that
                // name passes.
                Assert.True(typeof(Ribbon).GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(m => m.Name == callback), callback);
            }
        }

        /// <summary>
        /// Send & File on Exchange: a new mail is filed once sent to Sent Items, where the add-in watches, so the mail
        /// may be sent and filed. (The check's caller asks for the location in the WPF upload window first.)
        /// </summary>
        [Fact]
        public void SendAndFileOnExchangeFindsTheMailsSentItemsFolderWatched()
        {
            var application = new OutlookApplication();
            HostAddIn.Initialize(application);
            ((OutlookSession)application.Session).ExchangeConnectionMode = OlExchangeConnectionMode.olOnline;
            // The monitor is started before the check, so Sent Items is already being watched when
            // CanSendWithFileNow looks for it.
            SendPlusFileManager.Instance.InitializeSentItemsMonitor();
            var mail = (MailItem)application.CreateItem(OlItemType.olMailItem);
            // The private method takes three arguments, and the third is read back as a bool after
            // the call. Reflection copies out and ref results back into this array.
            var check = new object[] { mail, null, null };

            bool canSend = (bool)typeof(SendPlusFileManager).GetMethod("CanSendWithFileNow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SendPlusFileManager.Instance, check);

            // Comparing one tuple asserts both results at once, and a failure reports the two
            // values together.
            Assert.Equal((true, false), (canSend, (bool)check[2]));
        }

        [Fact]
        public void ProductDataFileIsAttachedWithItsSystemFoldersAndDetached()
        {
            var application = new OutlookApplication();
            HostAddIn.Initialize(application);
            // This setting's value is the name the new store's root folder is checked against
            // below.
            LocalSettings.Instance.AddSetting("PSTRootName", "Outlook", "Galsarel");
            string pstFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            int statusChanges = 0;
            // Counts every OnStatusChanged raise; attaching and then detaching are expected to
            // give exactly two.
            PSTManager.Instance.OnStatusChanged += (s, e) => statusChanges++;

            PSTManager.Instance.Initialize(application.Session, pstFile);

            // Single fails if the file is attached more than once or not at all.
            Store store = application.Session.Stores.Cast<Store>().Single(s => s.FilePath == pstFile);
            Assert.Equal("Galsarel", store.GetRootFolder().Name);
            var systemFolders = new[] { PSTManager.Instance.AccountsFolder, PSTManager.Instance.StreamsFolder, PSTManager.Instance.RecoveredItemsFolder, PSTManager.Instance.OneTimeDiscoveryFolder };
            // Paired by index with systemFolders, so AccountsFolder must carry -100 and
            // OneTimeDiscoveryFolder -400 on its SyncEngine storage.
            var engineIds = new[] { -100, -200, -300, -400 };
            for (int i = 0; i < systemFolders.Length; i++)
            {
                Assert.NotNull(systemFolders[i]);
                // Assert.Same compares references, so Parent must return the very object
                // GetRootFolder returns.
                Assert.Same(store.GetRootFolder(), systemFolders[i].Parent);
                Assert.True(PSTManager.Instance.IsInGalsarelPst(systemFolders[i]));
                // The content tree is indexed by EntryID, so each system folder must already be
                // registered there once Initialize returns.
                Assert.Equal(engineIds[i], ContentManager.Instance[systemFolders[i].EntryID][StorageTypes.SyncEngine].StoreItemID);
            }
            // Items in Recovered Items and One-time discovery are hidden from the user.
            Assert.True(PSTManager.Instance.RecoveredItemsFolder.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x10F4000B"));
            // The session's default Inbox is the negative case: a folder outside the product's
            // PST.
            Assert.False(PSTManager.Instance.IsInGalsarelPst(application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox) as Folder));

            // After detaching, the store must be gone from the session, and the second status
            // change must have been raised.
            PSTManager.Instance.DetachPST();

            Assert.DoesNotContain(application.Session.Stores.Cast<Store>(), s => s.FilePath == pstFile);
            Assert.Equal(2, statusChanges);
        }

        /// <summary>
        /// Appends one token per overridden event, so a test can assert in a single string both
        /// which events fired and in what order.
        /// </summary>
        private class RecordingExplorerHandlers : ExplorerEventHandlerBase
        {
            public string Events = "";
            public RecordingExplorerHandlers(Explorer explorer) : base(explorer) { }
            protected override void Explorer_FolderSwitch() { Events += "switch;"; }
            protected override void Explorer_SelectionChange() { Events += "selection;"; }
        }

        /// <summary>
        /// Records only ItemAdd, naming the item through the base class's GetItemName.
        /// </summary>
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
            // Both handler objects subscribe in their constructors, before any of the actions
            // below.
            var explorerHandlers = new RecordingExplorerHandlers(explorer);
            var folderHandlers = new RecordingFolderHandlers(sent);
            MailItem mail = inbox.Items.Add();
            mail.Subject = "Report";
            mail.Save();

            // The folder switch comes before the selection, which gives the expected
            // "switch;selection;".
            explorer.CurrentFolder = sent;
            explorer.AddToSelection(mail);
            ((MailItem)mail.Move(sent)).Subject = "Moved";
            // Release is expected to unhook both handlers, so the folder switch and the two moves
            // that follow must add nothing.
            explorerHandlers.Release();
            folderHandlers.Release();
            explorer.CurrentFolder = inbox;
            ((MailItem)sent.Items[1]).Move(inbox);
            ((MailItem)inbox.Items[1]).Move(sent);

            Assert.Equal("switch;selection;", explorerHandlers.Events);
            // Only the first move into Sent Items is recorded. The recorded name "Report" shows
            // the add event was seen before the subject was changed on Move's result.
            Assert.Equal("add:Report;", folderHandlers.Events);
        }
    
        [Fact]
        public void MailCopiedToASyncedFolderIsAddedToItsEngineItem()
        {
            var application = new OutlookApplication();
            var docs = EngineFolders.Add(application, "Docs");
            int docsId = (int)docs[StorageTypes.SyncEngine].StoreItemID;
            var itemAdded = new TaskCompletionSource<string>();
            // Only notifications for the Docs item complete the source; other additions reported
            // by the shared observer are ignored.
            HermesManager.Instance.ItemsObserver.AddNotification += (s, e) =>
            {
                if (e.getItem().getId() == docsId)
                    itemAdded.TrySetResult(e.getAddedChildItems().Single().getDisplayName().std_str());
            };
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem mail = inbox.Items.Add();
            mail.Subject = "Quarterly report";
            mail.Save();
            // Passed by ref to AddUpload, which receives the chance to set it.
            bool cancel = false;

            // What Copy to a synced folder does (UploadManager.BeginUploadSequence) before its toast, a WPF window.
            new UploadHelper().AddUpload(new[] { mail }, null, docs, UploadModeType.Copy, false, ref cancel);

            // The message names the failure when the engine never reports the added child within
            // the limit.
            Assert.True(itemAdded.Task.Wait(TimeSpan.FromSeconds(10)), "the engine got no item");
            Assert.Contains("Quarterly report", itemAdded.Task.Result);
            // The engine's name for the mail is built from its subject with a .msg extension, so
            // the test checks containment and the suffix rather than an exact name.
            Assert.EndsWith(".msg", itemAdded.Task.Result);
        }

        /// <summary>
        /// Uploads a file of this name into the synced folder, with its document and the editor
        /// the engine's metadata challenge is answered with; the outcome, once the engine has it.
        /// </summary>
        private static SyncEngineItem.Either<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError> Upload(ContentItem folder, string fileName, ContentItem document, Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> editMetadata)
        {
            // Each upload gets its own random directory, so the file keeps the exact name asked
            // for without clashing with earlier runs.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The content is just the name; only the file's existence and name matter here.
            File.WriteAllText(path, fileName);
            // A fresh BatchID puts this single item in a batch of its own.
            var upload = new UploadItem { FilePath = path, Document = document, BatchID = Guid.NewGuid() };
            var outcome = ((SyncEngineItem)folder[StorageTypes.SyncEngine]).AddItemsWithResult(new UploadItems { upload }, editMetadata);
            Assert.True(outcome.Wait(TimeSpan.FromSeconds(10)), "the engine did not report the upload");
            // Single holds because exactly one UploadItem was sent.
            return outcome.Result.Single();
        }

        /// <summary>
        /// Turns an outcome into its added item. An error outcome fails the test with the engine's
        /// error message, so the null start value is never returned on that path.
        /// </summary>
        private static IItem Added(SyncEngineItem.Either<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError> outcome)
        {
            IItem item = null;
            outcome.DoEither<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError>(added => item = added.item, error => Assert.True(false, error.error.Message));
            return item;
        }

        [Fact]
        public void MailCopiedToALibraryGetsItsFromAndSubjectAsFieldsAndEndsWhenTheEngineAddsIt()
        {
            var application = new OutlookApplication();
            var library = EngineFolders.Add(application, "Library");
            // Gives the library a content type whose From, From-Address and Subject fields the
            // upload's metadata must fill.
            ZenvoLinEngine.AddRemoteContentType((int)library[StorageTypes.SyncEngine].StoreItemID, "Email", "From", "From-Address", "Subject");
            MailItem mail = ((Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox)).Items.Add();
            mail.Subject = "Quarterly report";
            mail.Sender = new OutlookRecipient("Ann", "ann@example.com");
            ((OutlookMailItem)mail).SenderName = "Ann";
            // The sender's SMTP address comes first; the receiver's, read after it, is not the sender's.
            mail.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x5D01001F", "ann@example.com");
            mail.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x5D09001F", "me@example.com");
            // The document UploadHelper makes for the mail, with the mail's metadata defaults.
            var document = new ContentItem { Name = "Quarterly report.msg" };
            var mailDocument = new PSTDocument { Name = document.Name };
            // The defaults are read from the mail before the PSTDocument joins the ContentItem, so
            // the editor is offered a document that already holds them.
            mailDocument.GetMetadataDefaults(mail);
            document.Add(mailDocument);
            List<IContentItem> edited = null;

            // The editor records the items it is offered and returns true, which accepts the edit.
            IItem item = Added(Upload(library, document.Name, document, (items, editable, isNew, requiredOnly) => { edited = items.ToList(); return true; }));

            // The document passed in is itself the item offered for editing.
            Assert.Same(document, edited.Single());
            Assert.Equal("Quarterly report.msg", item.getDisplayName().std_str());
            // Registered after the upload; the notification it waits for is only triggered by the
            // getMetaData call below.
            var metadata = new TaskCompletionSource<TContentType>();
            HermesManager.Instance.ItemsObserver.MetaDataNotification += (s, e) =>
            {
                if (e.getItem().getId() == item.getId())
                    metadata.TrySetResult((TContentType)e.getContentType());
            };
            // getMetaData starts a fetch whose result arrives asynchronously through
            // MetaDataNotification. That is why the handler above is attached first.
            HermesManager.Instance.BehaviorConsultant.supportsHaveMetaData(item).second.getMetaData();
            Assert.True(metadata.Task.Wait(TimeSpan.FromSeconds(10)));
            // Every field is cast to TStringField, so a field of another type throws here.
            var fields = metadata.Task.Result.Fields.ToDictionary(f => f.Key, f => ((TStringField)f.Value).Value);
            Assert.Equal("Ann", fields["From"]);
            Assert.Equal("ann@example.com", fields["From-Address"]);
            Assert.Equal("Quarterly report", fields["Subject"]);
        }

        [Fact]
        public void ACancelledMetadataEditAddsNothing()
        {
            var application = new OutlookApplication();
            var library = EngineFolders.Add(application, "Contracts");
            var sync = (SyncEngineItem)library[StorageTypes.SyncEngine];
            // A content type with a Title field brings the metadata editor into the upload; the
            // editor below answers false.
            ZenvoLinEngine.AddRemoteContentType((int)sync.StoreItemID, "Document", "Title");

            var outcome = Upload(library, "Draft.txt", new ContentItem { Name = "Draft.txt" }, (items, editable, isNew, requiredOnly) => false);

            // A cancelled edit is reported as an error naming the file, and the success branch
            // fails the test.
            outcome.DoEither<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError>(added => Assert.True(false, "added"), error => Assert.Contains("Draft.txt", error.error.Message));
            IItem folder = sync.StoreItem.Field;
            // Lists the folder's children from the engine itself, to prove nothing was stored
            // beyond the error result.
            var children = folder.getAccount().getDefaultItemStream().getChildren(folder, HermesManager.Instance.BehaviorConsultant, HermesManager.Instance.ItemsObserver);
            Assert.True(children.Wait(TimeSpan.FromSeconds(10)));
            Assert.Empty(children.Result);
        }

        /// <summary>
        /// The end of a prepare, whether the engine completes it or it fails, ends the "preparing"
        /// tile; only a completed one leaves the location taking items.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ThePrepareOfALocationIsBroadcastWhenItEnds(bool fails)
        {
            // A different name per case gives each run its own folder in the shared engine.
            var library = EngineFolders.Add(new OutlookApplication(), fails ? "Refused" : "Shared");
            IItem folder = ((SyncEngineItem)library[StorageTypes.SyncEngine]).StoreItem.Field;
            // NeedsPrepare makes this folder require a prepare; PrepareFails additionally makes
            // that prepare end in failure.
            ZenvoLinEngine.NeedsPrepare(folder.getId());
            if (fails)
                ZenvoLinEngine.PrepareFails(folder.getId());
            var prepared = new TaskCompletionSource<bool>();
            // The handler reads supportsCanAddItemsTo when the completed message arrives, so the
            // value reflects the state after the prepare ended.
            ViewMessenger.Register((s, e) => prepared.TrySetResult(HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(folder).first), null, ViewMessage.PreparingLocationForUploadCompleted);

            HermesManager.Instance.StartPrepareLocationForUpload(folder, false);

            Assert.True(prepared.Task.Wait(TimeSpan.FromSeconds(10)), "no end of the prepare");
            // A completed prepare must leave the location accepting items (true), and a failed one
            // must not (false).
            Assert.Equal(!fails, prepared.Task.Result);
        }

        /// <summary>
        /// A minimal IRibbonControl for calling click handlers directly; Context carries the
        /// explorer whose selection the handler reads.
        /// </summary>
        private class MenuControl : IRibbonControl
        {
            public string Id { get; set; }
            public string Tag { get; set; }
            public dynamic Context { get; set; }
        }

        [Fact]
        public void CopyLinkSkipsASelectedItemTheContentTreeDoesNotHold()
        {
            var application = new OutlookApplication();
            var docs = EngineFolders.Add(application, "Links");
            IItem folder = ((SyncEngineItem)docs[StorageTypes.SyncEngine]).StoreItem.Field;
            // A remote file under the Links folder; its id is the only one the copied link list
            // may contain.
            int planId = ZenvoLinEngine.AddRemoteItem(folder.getAccount().getId(), folder.getId(), "Plan.docx", false, 1, DateTime.Now, DateTime.Now, "Ann", "Ann", "https://server.test/Links/Plan.docx");
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem synced = inbox.Items.Add();
            synced.Save();
            MailItem unknown = inbox.Items.Add();
            unknown.Save();
            var plan = new ContentItem { Name = "Plan.docx" };
            // Only the synced mail's EntryID is tied to the engine item, so the other mail has no
            // entry in the content tree.
            plan.Add(new PSTDocument { Name = "Plan.docx", StoreItemID = synced.EntryID });
            plan.Add(new SyncEngineItem { Name = "Plan.docx", StoreItemID = planId });
            ContentManager.Instance.Add(plan);
            OutlookExplorer explorer = application.Explorers.Add(inbox);
            // The unknown mail is selected first, so skipping it is shown not to stop the walk
            // over the items after it.
            explorer.AddToSelection(unknown);
            explorer.AddToSelection(synced);
            var ribbon = new Ribbon();
            List<IItem> linked = null;
            ribbon.CopyLinkToClipboardOnClick += (s, e) => linked = (List<IItem>)e.SyncEntity;
            // The finally removes plan from the shared ContentManager, so later tests do not find
            // it.
            try
            {
                ribbon.CopyLinkToClipboardClick(new MenuControl { Id = "ButtonCopyLinkToClipboard", Context = explorer });

                // Exactly one id is expected: the unknown mail contributes nothing.
                Assert.Equal(new[] { planId }, linked.Select(i => i.getId()));
            }
            finally
            {
                ContentManager.Instance.Remove(plan.ID);
            }
        }

        [Fact]
        public void FolderHomePageIsTheOutlookFoldersWebView()
        {
            var inbox = (Folder)new OutlookApplication().Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            // The initializer sets HomePage and AlwaysShowHomePage before StoreItem. For the
            // assertions below to pass, the web view settings must therefore be applied when
            // StoreItem is assigned.
            var site = new PSTFolder { Name = "Site", HomePage = "file:///site.html", AlwaysShowHomePage = true, StoreItem = (Folder)inbox.Folders.Add("Site") };
            Assert.Equal("file:///site.html", site.StoreItem.WebViewURL);
            Assert.True(site.StoreItem.WebViewOn);

            // Turning AlwaysShowHomePage off switches the web view off; ShowHomePage can then turn
            // it back on by itself.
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
            // IsHidden is set before StoreItem, so the assertion below shows the flag is written
            // to the folder when it is attached.
            path.Add(new PSTFolder { Name = "Path", IsHidden = true, StoreItem = (Folder)inbox.Folders.Add("Path") });
            var folder = ((PSTFolder)path[StorageTypes.Outlook]).StoreItem;
            Assert.True(folder.PropertyAccessor.GetProperty(Hidden));

            // Show and Hide on the ContentItem reach the PSTFolder's folder property in both
            // directions.
            path.Show();
            Assert.False(folder.PropertyAccessor.GetProperty(Hidden));
            path.Hide();
            Assert.True(folder.PropertyAccessor.GetProperty(Hidden));
        }

        [Fact]
        public void FolderMovedUnderAnotherParentMovesInTheDataFile()
        {
            var application = new OutlookApplication();
            // The add-in is initialized before the move, on the same application whose Inbox holds
            // both folders.
            HostAddIn.Initialize(application);
            var inbox = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var projects = new ContentItem { Name = "Projects" };
            var projectsFolder = new PSTFolder { Name = "Projects", StoreItem = (Folder)inbox.Folders.Add("Projects") };
            projects.Add(projectsFolder);
            var plans = new PSTFolder { Name = "Plans", StoreItem = (Folder)inbox.Folders.Add("Plans") };
            // projects must be in ContentManager, so that SetParent can resolve projects.ID to its
            // PSTFolder.
            ContentManager.Instance.Add(projects);
            try
            {
                // SetParent is followed by MoveInStore, which performs the move in the store and
                // returns true on success.
                plans.SetParent(projects.ID);
                Assert.True(plans.MoveInStore());
                Assert.Equal(projectsFolder.StoreItemID, plans.StoreItem.Parent.EntryID);
                // StoreParentID must follow the move as well, not only the Outlook folder's actual
                // parent.
                Assert.Equal(projectsFolder.StoreItemID, plans.StoreParentID);
                // The Inbox no longer holds Plans, so the move left no copy behind.
                Assert.DoesNotContain(inbox.Folders.Cast<MAPIFolder>(), f => f.Name == "Plans");
            }
            finally
            {
                // Removing projects keeps the shared content tree as it was for the tests that
                // follow.
                ContentManager.Instance.Remove(projects.ID);
            }
        }
    }
}

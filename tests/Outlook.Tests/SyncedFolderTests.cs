using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Direct.Tests;
using Galsarel.AddIn;
using Galsarel.Direct.Hermes;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Outlook;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.EventHandlers;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.PST;
using Galsarel.Outlook.Upload;
using Galsarel.Stubs.OutlookHost;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

namespace Outlook.Tests
{
    /// <summary>
    /// Outlook with the product's data file attached, the engine signed in and the add-in's engine
    /// handlers connected, as the add-in's start leaves them; the explorer's window is the sign-in's
    /// owner, and the user answers each site's sign-in with the web sign-in.
    /// </summary>
    public class SyncedFolderFixture : IDisposable
    {
        public readonly Fixture Folder = new Fixture(Fixture.Schema);
        public readonly OutlookApplication Application = new OutlookApplication();

        public SyncedFolderFixture()
        {
            LocalSettings.Instance.AddSetting("EngageUrl", "EngageServer", Folder.Server.Url + "/engage");
            new AddInLocalSettings().SetupLocalSettings();
            HostAddIn.Initialize(Application);
            PSTManager.Instance.Initialize(Application.Session, Path.Combine(AppSettings.WorkingFolder, "Galsarel.pst"));
            Assert.True(HermesManager.Instance.Login().Wait(TimeSpan.FromSeconds(10)));
            SyncEngineManager.Instance.Connect();
            HermesManager.Instance.ParentWindowHandle = new IntPtr(1);
            HermesManager.Instance.AccountObserver.AuthenticationChallenge += (s, e) =>
            {
                var challenge = e.getChallenge();
                challenge.setAuthContentType(challenge.getAuthContentTypes().Last());
                challenge.resolve();
            };
        }

        public void Dispose()
        {
            SyncEngineManager.Instance.Shutdown();
            PSTManager.Instance.DetachPST();
            Folder.Dispose();
        }
    }

    /// <summary>
    /// Synced folders in Outlook, built as the add-in builds them from the engine's stand-in: what
    /// they fill with, and what the ribbon and the folder menu offer there.
    /// </summary>
    public class SyncedFolderTests : IClassFixture<SyncedFolderFixture>
    {
        private readonly SyncedFolderFixture _outlook;

        public SyncedFolderTests(SyncedFolderFixture outlook)
        {
            _outlook = outlook;
            HostAddIn.Initialize(outlook.Application);
        }

        private static void Until(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)), "timed out");
        }

        private static int Remote(IAccount account, int parent, string name, bool folder)
        {
            return ZenvoLinEngine.AddRemoteItem(account.getId(), parent, name, folder, 5, DateTime.Now, DateTime.Now, "Ann", "Ann", "http://127.0.0.1:9/" + name);
        }

        /// <summary>A site under Accounts: the top level the add-in reads when a site is added by its address, once signed in.</summary>
        private static IContentItem Site(out IAccount account)
        {
            var added = new TaskCompletionSource<IAccount>();
            HermesManager.Instance.AccountObserver.AddNotification += (s, e) => added.TrySetResult(e.getAccounts().Last());
            HermesManager.Instance.AddAccountByUrl("http://127.0.0.1:9/sites/" + Guid.NewGuid().ToString("N"));
            Assert.True(added.Task.Wait(TimeSpan.FromSeconds(10)));
            account = added.Task.Result;
            int site = HermesManager.Instance.GetRootItemForAccount(account).getId();
            Until(() => ContentManager.Instance.Contains(site));
            return ContentManager.Instance[site];
        }

        private static Folder OutlookFolder(IContentItem item)
        {
            return ((PSTFolder)item[StorageTypes.Outlook]).StoreItem;
        }

        /// <summary>A folder of a site, as the add-in adds it when the site's children arrive.</summary>
        private static IContentItem SiteFolder(IContentItem site, IAccount account, string name)
        {
            int id = Remote(account, (int)site[StorageTypes.SyncEngine].StoreItemID, name, true);
            var folder = new ContentItem { Name = name, ParentID = site.ID };
            folder.Add(new SyncEngineItem { Name = name, StoreItemID = id, StoreParentID = site[StorageTypes.SyncEngine].StoreItemID });
            folder.Add(new PSTFolder { Name = name, Prefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder) });
            return ContentManager.Instance.Add(folder);
        }

        /// <summary>An explorer showing the folder, which listens for its documents as the folder switch leaves it.</summary>
        private OutlookExplorer Explorer(IContentItem shown)
        {
            var explorer = _outlook.Application.Explorers.Add(OutlookFolder(shown));
            ((PSTFolder)shown[StorageTypes.Outlook]).IsListeningForChildDocuments = true;
            return explorer;
        }

        /// <summary>Change Item View on the tab: the explorer's folder is shown in the last view its menu lists.</summary>
        private static void ShowInLastView(Ribbon ribbon, OutlookExplorer explorer)
        {
            var views = XElement.Parse(ribbon.GetAvailableItemViews(new RibbonControl { Id = "ChangeItemView2", Context = explorer }));
            ribbon.OnChangeItemViewClick(new RibbonControl { Id = (string)views.Elements().Last().Attribute("id"), Context = explorer });
        }

        /// <summary>Get Next on the tab, clicked: whether its menu enabled it.</summary>
        private static string ClickGetNext(Ribbon ribbon, OutlookExplorer explorer)
        {
            var getNext = XElement.Parse(ribbon.GetGetNextMenuItems(new RibbonControl { Id = "ButtonGetNextGalsarelTab", Context = explorer })).Elements()
                .First(e => ((string)e.Attribute("id")).EndsWith("-GetNextX"));
            ribbon.GetNextXClick(new RibbonControl { Id = (string)getNext.Attribute("id"), Context = explorer });
            return (string)getNext.Attribute("enabled");
        }

        // The folder switch itself (ExplorerEventHandlers.Explorer_FolderSwitch) can't load under
        // Mono: its state machine holds the WPF navigator window. Refresh Contents and Change Item
        // View start the same read of the folder's children.
        [Fact]
        public void ChildrenOfAShownSyncedFolderReachTheDataFileOnRefresh()
        {
            var site = Site(out IAccount account);
            int siteId = (int)site[StorageTypes.SyncEngine].StoreItemID;
            Remote(account, siteId, "Plans", true);
            Folder folder = OutlookFolder(site);
            var ribbon = new AddInRibbon();

            ((Ribbon)ribbon.Ribbon).RefreshContents(new RibbonControl { Id = "RefreshContents", Context = Explorer(site).CurrentFolder });

            Until(() => folder.Folders.Cast<MAPIFolder>().Any(f => f.Name == AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder) + "Plans"));
        }

        [Fact]
        public void GetNextBringsTheNextPageOfAFolderShownInAView()
        {
            var site = Site(out IAccount account);
            int siteId = (int)site[StorageTypes.SyncEngine].StoreItemID;
            ZenvoLinEngine.AddRemoteView(siteId, "All Documents");
            // A page holds 100 children: the folder listed after the documents comes on the second.
            for (int i = 1; i <= 100; i++)
                Remote(account, siteId, string.Format("doc{0:000}.txt", i), false);
            Remote(account, siteId, "Scans", true);
            Folder folder = OutlookFolder(site);
            Func<bool> scansLanded = () => folder.Folders.Cast<MAPIFolder>().Any(f => f.Name.EndsWith("Scans"));
            var explorer = Explorer(site);
            var ribbon = (Ribbon)new AddInRibbon().Ribbon;

            ShowInLastView(ribbon, explorer);
            Until(() => HermesManager.Instance.CurrentView is KeyValuePair<int, IView> shown && HermesManager.Instance.AreMorePagesAvailableInViewSession(siteId, shown.Value.getId()));
            Assert.False(scansLanded());

            Assert.Equal("true", ClickGetNext(ribbon, explorer));
            Until(scansLanded);
        }

        /// <summary>The tags the add-in gives a document it adds to the content tree (AddNewItemsToContentManager).</summary>
        private class DocumentTags : ItemsObserverEventHandlers
        {
            public TagCollection Of(IItem document, int folderId) { return GetTagCollectionOfFileProperties(document, folderId); }
        }

        /// <summary>
        /// A document of a folder shown in a view gets the columns the view shows and its file name, which opening it on
        /// selection (its preview) needs. (Adding it to the content tree stops under Mono: PSTDocument calls
        /// Dispatcher.Invoke(Action), which Mono's WindowsBase lacks.)
        /// </summary>
        [Fact]
        public void ADocumentOfAFolderShownInAViewIsTaggedWithTheViewsColumnsAndItsFileName()
        {
            var site = Site(out IAccount account);
            int siteId = (int)site[StorageTypes.SyncEngine].StoreItemID;
            ZenvoLinEngine.AddRemoteView(siteId, "All Documents", "Name", "Modified By");
            int report = Remote(account, siteId, "report.docx", false);
            ShowInLastView((Ribbon)new AddInRibbon().Ribbon, Explorer(site));
            Until(() => HermesManager.Instance.CurrentView?.Key == siteId);

            var tags = new DocumentTags().Of(HermesManager.Instance.LoadItemById(report), siteId);

            Assert.Equal(new object[] { "report.docx", "report.docx", "Ann" }, new[] { "Name", GeneralProperties.TagFileName, "ModifiedBy" }.Select(t => tags[t]?.Data));
        }

        [Fact]
        public void GetNextBringsTheNextPageOfAFolderWithoutViewsOpenedFromItsSitesView()
        {
            var site = Site(out IAccount account);
            int siteId = (int)site[StorageTypes.SyncEngine].StoreItemID;
            ZenvoLinEngine.AddRemoteView(siteId, "All Documents");
            int scansId = Remote(account, siteId, "Scans", true);
            for (int i = 1; i <= 100; i++)
                Remote(account, scansId, string.Format("scan{0:000}.pdf", i), false);
            Remote(account, scansId, "Old", true);
            var ribbon = (Ribbon)new AddInRibbon().Ribbon;
            ShowInLastView(ribbon, Explorer(site));
            Until(() => HermesManager.Instance.CurrentView?.Key == siteId && ContentManager.Instance.Contains(scansId));
            Folder folder = OutlookFolder(ContentManager.Instance[scansId]);
            Func<bool> oldLanded = () => folder.Folders.Cast<MAPIFolder>().Any(f => f.Name.EndsWith("Old"));
            var explorer = Explorer(ContentManager.Instance[scansId]);

            // Its first page is read without a view of its own: the session is kept under the view shown.
            ribbon.RefreshContents(new RibbonControl { Id = "RefreshContents", Context = explorer.CurrentFolder });
            Until(() => HermesManager.Instance.AreMorePagesAvailableInViewSession(scansId, HermesManager.Instance.CurrentView.Value.Value.getId()));
            Assert.False(oldLanded());

            Assert.Equal("true", ClickGetNext(ribbon, explorer));
            Until(oldLanded);
        }

        [Fact]
        public void ChangeItemViewMenuOfAFolderWithoutViewsOpensEachTime()
        {
            var site = Site(out IAccount account);
            var ribbon = new Ribbon();
            var control = new RibbonControl { Id = "ChangeItemView", Context = OutlookFolder(site) };

            for (int opened = 0; opened < 2; opened++)
                Assert.Equal("menu", XElement.Parse(ribbon.GetAvailableItemViews(control)).Name.LocalName);
        }

        /// <summary>
        /// A copy with no place in its store yet (ContentItem.Sync): a folder's goes into its parent's folder; a
        /// document's is left to the add's handler (ContentManagerEventHandlers, on WPF's dispatcher: not on Mono),
        /// which files it where it is viewed, in the link folder of a stream too.
        /// </summary>
        [Fact]
        public void AFoldersCopyWithoutAPlaceGoesIntoItsParentsFolderADocumentsIsLeftToTheAddsHandler()
        {
            var site = Site(out IAccount account);
            var minutes = new ContentItem { Name = "Minutes", ParentID = site.ID };
            var folder = new PSTFolder { Name = "Minutes" };
            minutes.Add(folder);
            var notes = new ContentItem { Name = "minutes.txt", ParentID = site.ID };
            var document = new PSTDocument { Name = "minutes.txt" };
            notes.Add(document);

            ContentManager.Instance.Add(minutes);
            ContentManager.Instance.Add(notes);

            Assert.Equal(OutlookFolder(site).EntryID, folder.StoreParentID);
            Assert.Equal(OutlookFolder(site).EntryID, folder.StoreItem.Parent.EntryID);
            Assert.Null(document.StoreParentID);
            Assert.Empty(OutlookFolder(site).Items);
        }

        [Fact]
        public void AFolderNamedLikeAPrefixKeepsItsNameInOutlookAndInItsDocumentsPath()
        {
            var site = Site(out IAccount account);
            var notes = SiteFolder(site, account, "Folder Notes");

            Assert.Equal(AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder) + "Folder Notes", OutlookFolder(notes).Name);
            Assert.Equal("Folder Notes", new PSTDocument { StoreParentID = OutlookFolder(notes).EntryID }.PathList.Last());
        }

        [Fact]
        public void AFolderRenamedInTheEngineIsRenamedInOutlookAndSearchedAtItsNewPath()
        {
            var site = Site(out IAccount account);
            var sketches = SiteFolder(site, account, "Sketches");

            // What the replace's handler (ContentManagerEventHandlers, on WPF's dispatcher: not on Mono) does with the
            // folder that a refresh renamed (RefreshContentsRenamesAPinnedChildFolderRenamedOnItsServer).
            var folder = (PSTFolder)sketches[StorageTypes.Outlook];
            folder.Name = "Drawings";
            Assert.True(folder.ReplaceInStore());

            Assert.Equal(AppStrings.SelectByWindowsVersion(Strings.Prefix_Folder) + "Drawings", OutlookFolder(sketches).Name);
            Assert.Equal(new[] { site.Name, "Drawings" }, folder.PathList);
        }

        [Fact]
        public void TheEndOfASyncIsToldOnlyForAnAccountInTheContentTree()
        {
            Site(out IAccount removed);
            Site(out IAccount kept);
            ContentManager.Instance.Remove(removed.getId());
            var ends = new List<string>();
            ViewMessenger.Register(ViewTarget.TestClassA, (s, e) => { lock (ends) ends.Add(((SyncStatusMessage)e.Data).StreamID); }, ViewMessage.SyncDone);
            try
            {
                HermesManager.Instance.Hermes.getSyncManager().startSync(removed);
                HermesManager.Instance.Hermes.getSyncManager().startSync(kept);

                // The engine tells the two ends in turn; the add-in's handler broadcasts what it tells of each then, which
                // a receiver without a dispatcher takes on the thread pool (ViewMessenger: Task.Run), in that order.
                Until(() => { lock (ends) return ends.Contains(kept.getId().ToString()); });
                lock (ends)
                    Assert.DoesNotContain(removed.getId().ToString(), ends);
            }
            finally
            {
                ViewMessenger.Deregister(ViewTarget.TestClassA);
            }
        }

        [Fact]
        public void OpenInSharePointShowsForTheProductsDocumentsAsItsSettingSays()
        {
            var ribbon = new Ribbon();
            string rule = (string)XDocument.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer")).Descendants()
                .Single(e => (string)e.Attribute("id") == "ButtonOpenInSharePoint").Attribute("getVisible");
            Func<Explorer, bool> visible = shown => (bool)typeof(Ribbon).GetMethod(rule).Invoke(ribbon, new object[] { new RibbonControl { Id = "ButtonOpenInSharePoint", Context = shown.Selection } });
            var inbox = _outlook.Application.Explorers.Add(_outlook.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            MailItem mail = _outlook.Application.CreateItem(OlItemType.olMailItem);
            mail.Save();
            inbox.AddToSelection(mail);
            var site = Site(out IAccount account);
            DocumentItem document = OutlookFolder(site).Items.Add("IPM.Document");
            document.Save();
            var explorer = Explorer(site);
            explorer.AddToSelection(document);

            LocalSettings.Instance.UpdateSetting("EnableOfficeDocEditingInSharePoint", true);
            try
            {
                Assert.False(visible(inbox));
                Assert.True(visible(explorer));
            }
            finally
            {
                LocalSettings.Instance.UpdateSetting("EnableOfficeDocEditingInSharePoint", false);
            }
        }

        /// <summary>An explorer on the Inbox with the add-in's handlers (021 ExplorerEventHandlers, as the add-in's start gives them).</summary>
        private OutlookExplorer Inbox()
        {
            var inbox = _outlook.Application.Explorers.Add(_outlook.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
            new ExplorerEventHandlers(inbox);
            return inbox;
        }

        /// <summary>A saved mail, selected in the explorer.</summary>
        private void SelectMail(OutlookExplorer explorer)
        {
            MailItem mail = _outlook.Application.CreateItem(OlItemType.olMailItem);
            mail.Save();
            explorer.AddToSelection(mail);
        }

        /// <summary>A selection change is broadcast to the add-in, whose ribbon then asks again for its copy buttons.</summary>
        [Fact]
        public void ASelectionChangeInAnExplorerIsBroadcast()
        {
            var changed = new ManualResetEventSlim();
            ViewMessenger.Register(ViewTarget.TestClassB, (s, e) => changed.Set(), ViewMessage.ItemSelectionChanged);
            try
            {
                SelectMail(Inbox());

                Assert.True(changed.Wait(TimeSpan.FromSeconds(10)), "the selection change was not broadcast");
            }
            finally
            {
                ViewMessenger.Deregister(ViewTarget.TestClassB);
            }
        }

        [Fact]
        public void TheCopyButtonIsEnabledForASelectedMailAndDisabledWithNothingSelected()
        {
            var inbox = Inbox();
            var copy = new RibbonControl { Id = "ButtonCopyFileMailTab", Context = inbox };
            var ribbon = new Ribbon();

            Assert.False(ribbon.GetControlEnabled(copy));
            SelectMail(inbox);
            Assert.True(ribbon.GetControlEnabled(copy));
        }

        [Fact]
        public void ASiteIsARootWhoseFolderOffersRemoveAccountAndNoPin()
        {
            var site = Site(out IAccount account);
            var ribbon = new Ribbon();
            Folder folder = OutlookFolder(site);

            Assert.True(site.IsRoot);
            Assert.Same(site, ContentManager.Instance.FindRoot(SiteFolder(site, account, "Leads")));
            Assert.True(ribbon.IsFolderContextMenuItemVisible(new RibbonControl { Id = "RemoveAccount", Context = folder }));
            Assert.False(ribbon.IsFolderContextMenuItemVisible(new RibbonControl { Id = "PinOrUnpinLocation", Context = folder }));
        }

        [Fact]
        public void ChangeItemViewIsOfferedOnTheFoldersOfASite()
        {
            var site = Site(out IAccount account);
            var plans = SiteFolder(site, account, "Plans");
            var ribbon = new Ribbon();

            Assert.True(ribbon.IsFolderContextMenuItemVisible(new RibbonControl { Id = "ChangeItemView", Context = OutlookFolder(plans) }));
            Assert.False(ribbon.IsFolderContextMenuItemVisible(new RibbonControl { Id = "ChangeItemView", Context = OutlookFolder(site) }));
        }

        [Fact]
        public void SwitchOfflineResyncsTheEngineItemOfTheFolder()
        {
            var site = Site(out IAccount account);
            var reports = SiteFolder(site, account, "Reports");
            var ribbon = new Ribbon();
            var resynced = new TaskCompletionSource<object>();
            ribbon.SyncItemOnClick += (s, e) => resynced.TrySetResult(e.SyncEntity);

            ribbon.SwitchOfflinePropertyContextClick(new RibbonControl { Id = "SwitchOfflineProperty", Context = OutlookFolder(reports) });

            Assert.True(resynced.Task.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(reports[StorageTypes.SyncEngine].StoreItemID, (resynced.Task.Result as IItem)?.getId());
        }

        /// <summary>An explorer on the site with a synced document of it selected: the engine's item and the data file's copy.</summary>
        private OutlookExplorer SelectedDocument(IContentItem site, IAccount account, string name, out int itemId)
        {
            itemId = Remote(account, (int)site[StorageTypes.SyncEngine].StoreItemID, name, false);
            DocumentItem item = OutlookFolder(site).Items.Add("IPM.Document");
            item.Subject = name;
            item.Save();
            var document = new ContentItem { Name = name, ParentID = site.ID };
            document.Add(new SyncEngineItem { Name = name, StoreItemID = itemId });
            document.Add(new PSTDocument { StoreItem = item });
            ContentManager.Instance.Add(document);
            var explorer = Explorer(site);
            explorer.AddToSelection(item);
            return explorer;
        }

        [Fact]
        public void OpenInSharePointOpensTheSelectedDocument()
        {
            var site = Site(out IAccount account);
            var explorer = SelectedDocument(site, account, "contract.docx", out int contractId);
            var ribbon = new Ribbon();
            var opened = new List<int>();
            ribbon.ViewInBrowserOnClick += (s, e) => opened.Add(((IItem)e.SyncEntity).getId());

            ribbon.OpenInSharePointClick(new RibbonControl { Id = "ButtonOpenInSharePoint", Context = explorer });

            Assert.Equal(new[] { contractId }, opened);
        }

        /// <summary>Send as Attachment: the engine opens the selected document, and a new mail carries its local copy.</summary>
        [Fact]
        public void SendAsAttachmentMailsTheLocalCopyOfTheSelectedDocument()
        {
            var site = Site(out IAccount account);
            var explorer = SelectedDocument(site, account, "agenda.docx", out int agendaId);
            // A selected document the content tree doesn't hold is skipped, and the mail still goes out.
            explorer.AddToSelection(OutlookFolder(site).Items.Add("IPM.Document"));
            Func<MailItem> mail = () => _outlook.Application.Inspectors.Cast<Inspector>().Select(i => i.CurrentItem).OfType<MailItem>().FirstOrDefault(m => m.Attachments.Count > 0);

            new Ribbon().SendAttachmentByMailClick(new RibbonControl { Id = "ButtonSendAttachmentByMail", Context = explorer });

            Until(() => mail() != null);
            Attachment attachment = mail().Attachments[1];
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            attachment.SaveAsFile(saved);
            Assert.Equal(("agenda.docx", 5L), (attachment.FileName, new FileInfo(saved).Length));
            File.Delete(saved);
        }

        [Fact]
        public void ChangeItemViewOnTheTabFollowsTheExplorersFolder()
        {
            var site = Site(out IAccount account);
            var explorer = Explorer(site);
            var control = new RibbonControl { Id = "ChangeItemView2", Context = explorer };
            var ribbon = new Ribbon();

            Assert.True(ribbon.GetControlEnabled(control));
            // The data file's system folders never offer it.
            explorer.CurrentFolder = PSTManager.Instance.AccountsFolder;
            Assert.False(ribbon.GetControlEnabled(control));
        }

        [Fact]
        public void UnpinRemovesTheLocationFromItsStreamInTheEngine()
        {
            var site = Site(out IAccount account);
            var specs = SiteFolder(site, account, "Specs");
            IItem specsItem = ((SyncEngineItem)specs[StorageTypes.SyncEngine]).StoreItem.Field;
            IItemStream stream = HermesManager.Instance.AddStream("Pinned").Result;
            Until(() => ContentManager.Instance.Items.Any(i => i.IsStream && i.Name == "Pinned"));
            var consultant = HermesManager.Instance.BehaviorConsultant;
            var canAdd = consultant.supportsCanAddLocationsTo(stream);
            canAdd.second.add(new LocationAddOperation_List { canAdd.second.canAdd(consultant.supportsCanBeLocation(specsItem).second.getLocation()) });
            stream.getAllLocations();
            Func<IContentItem> link = () => ContentManager.Instance.Items.FirstOrDefault(i => i.IsLink && ((LinkAttribute)i.Attributes[AttributeTypes.Link]).LinkID == specs.ID);
            Until(() => link() != null);

            new Ribbon().PinOrUnpinLocationContextClick(new RibbonControl { Id = "PinOrUnpinLocation", Context = OutlookFolder(specs) });

            Until(() => link() == null);
            // The engine tells in order: what it tells of the stream's locations from here comes after the removal.
            var locations = new List<int>();
            HermesManager.Instance.ItemStreamsObserver.LocationsGetNotification += (s, e) => { if (e.getStream().getId() == stream.getId()) locations.Add(e.getLocations().Count); };
            stream.getAllLocations();
            Until(() => locations.Count > 0);
            Assert.Equal(0, locations.Last());
            Assert.Empty(ContentManager.Instance.PendingRemovedLocations);
        }

        /// <summary>
        /// A mail moved to a synced location goes to Recovered Items while it uploads, a copied one gets the Uploaded
        /// category; when the metadata editor is cancelled (WPF: its Cancel answers the engine's challenge with false),
        /// the engine adds nothing: the moved mail comes back to its folder, the copied one loses its category, and no
        /// upload is left pending.
        /// </summary>
        [Fact]
        public void AMoveOrCopyWhoseMetadataEditIsCancelledLeavesTheMailAsItWas()
        {
            var site = Site(out IAccount account);
            var library = SiteFolder(site, account, "Legal");
            ZenvoLinEngine.AddRemoteContentType((int)library[StorageTypes.SyncEngine].StoreItemID, "Email", "Subject");
            var inbox = (Folder)_outlook.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem moved = inbox.Items.Add();
            moved.Subject = "Draft contract";
            moved.Save();
            MailItem copied = inbox.Items.Add();
            copied.Subject = "Draft offer";
            copied.Save();
            bool back = false;
            inbox.Items.ItemAdd += item => back |= item == moved;
            var items = HermesManager.Instance.ItemsObserver;
            var editMetadata = items.ItemMetadataHandler;
            items.ItemMetadataHandler = challengeItems => false;
            try
            {
                bool cancel = false;
                // What Move and Copy to a synced folder do (UploadManager.BeginUploadSequence) before their toast, a WPF window.
                new UploadHelper().AddUpload(new[] { moved }, null, library, UploadModeType.Move, false, ref cancel);
                new UploadHelper().AddUpload(new[] { copied }, null, library, UploadModeType.Copy, false, ref cancel);

                Until(() => back && UploadManager.Instance.PendingUploads.Count == 0);
                Assert.Same(inbox, moved.Parent);
                Assert.DoesNotContain(OutlookCategories.UploadedCategory, copied.Categories ?? "");
            }
            finally
            {
                items.ItemMetadataHandler = editMetadata;
            }
        }

        /// <summary>
        /// Each context menu's display hook asks Office again for Outlook's own commands in it, which carry the
        /// menu's visibility rule: they show outside the data file and hide in its synced folders, where the store
        /// menu keeps the data file's properties.
        /// </summary>
        [Fact]
        public void OutlooksOwnCommandsInTheContextMenusShowOutsideTheDataFileAndHideInItsSyncedFolders()
        {
            var site = Site(out IAccount account);
            var ribbon = new Ribbon();
            var ui = new RibbonUI();
            ribbon.Ribbon_Load(ui);
            XDocument layout = XDocument.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            var inbox = (Folder)_outlook.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            Folder synced = OutlookFolder(site);
            var mails = _outlook.Application.Explorers.Add(inbox);
            foreach (var subject in new[] { "One", "Two" })
            {
                MailItem mail = _outlook.Application.CreateItem(OlItemType.olMailItem);
                mail.Subject = subject;
                mail.Save();
                mails.AddToSelection(mail);
            }
            var documents = SelectedDocument(site, account, "memo.docx", out int memoId);
            documents.AddToSelection(OutlookFolder(site).Items.Add("IPM.Document"));
            Func<string, string, object, bool> visible = (menu, command, context) => Visible(ribbon, ui, layout, menu, command, context);

            Assert.Equal((true, false), (visible("ContextMenuFolder", "NewFolder", inbox), visible("ContextMenuFolder", "NewFolder", synced)));
            Assert.Equal((true, false), (visible("ContextMenuStore", "NewFolder", inbox.Store), visible("ContextMenuStore", "NewFolder", synced.Store)));
            Assert.True(visible("ContextMenuStore", "DataFileProperties", synced.Store));
            Assert.Equal((true, false), (visible("ContextMenuMultipleItems", "Copy", mails.Selection), visible("ContextMenuMultipleItems", "Copy", documents.Selection)));
        }

        /// <summary>
        /// Shows the menu as Office does (its display hook asks again for the command) and calls the visibility
        /// rule the menu gives the command, with the context Office hands it.
        /// </summary>
        private static bool Visible(Ribbon ribbon, RibbonUI ui, XDocument layout, string menu, string command, object context)
        {
            var controls = layout.Descendants().Single(e => (string)e.Attribute("idMso") == menu).Elements().ToList();
            ui.Invalidated.Clear();
            typeof(Ribbon).GetMethod((string)controls.First().Attribute("getVisible")).Invoke(ribbon, new object[] { new RibbonControl { Context = context } });
            Assert.Contains(command, ui.Invalidated);
            string rule = (string)controls.Single(c => (string)c.Attribute("idMso") == command).Attribute("getVisible");
            return (bool)typeof(Ribbon).GetMethod(rule).Invoke(ribbon, new object[] { new RibbonControl { Id = command, Context = context } });
        }

        /// <summary>
        /// Refresh Contents on a folder whose pinned child folder was renamed on its server: the refresh keeps the child
        /// (on a stream location's path it is hidden, not removed, and the read of the folder's children leaves it be);
        /// the engine's update of the folder's children (ItemsObserverEventHandlers.UpdateItemsInContentManager) finds
        /// its parent unchanged and puts a copy of it, named as the server names it, holding its Outlook folder, in its
        /// place in the content tree. The replace's handler, which renames the Outlook folder
        /// (ContentManagerEventHandlers), runs on WPF's dispatcher: not on Mono.
        /// </summary>
        [Fact]
        public void RefreshContentsRenamesAPinnedChildFolderRenamedOnItsServer()
        {
            var site = Site(out IAccount account);
            var projects = SiteFolder(site, account, "Projects");
            var blueprints = SiteFolder(projects, account, "Blueprints");
            int id = (int)blueprints[StorageTypes.SyncEngine].StoreItemID;
            Assert.True(SyncEngineManager.Instance.AddItemToStream(HermesManager.Instance.LoadItemById(id), "Folders").Wait(TimeSpan.FromSeconds(10)));
            Until(() => HermesDirect.Instance.IsItemInThePathOfAStreamLocation(id));
            var replaced = new TaskCompletionSource<IContentItem>();
            ContentManager.Instance.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Replace && e.OldItems[0] == blueprints)
                    replaced.TrySetResult((IContentItem)e.NewItems[0]);
            };
            ZenvoLinEngine.RenameRemoteItem(id, "Elevations");

            ((Ribbon)new AddInRibbon().Ribbon).RefreshContents(new RibbonControl { Id = "RefreshContents", Context = Explorer(projects).CurrentFolder });

            Assert.True(replaced.Task.Wait(TimeSpan.FromSeconds(10)), "no replace");
            var renamed = replaced.Task.Result;
            Assert.Same(renamed, ContentManager.Instance[id]);
            Assert.Equal((blueprints.ID, projects.ID, "Elevations"), (renamed.ID, renamed.ParentID, renamed.Name));
            Assert.Same(OutlookFolder(blueprints), OutlookFolder(renamed));
        }
    }
}

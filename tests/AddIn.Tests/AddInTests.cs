using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using Galsarel.AddIn;
using Galsarel.AddIn.Configuration;
using Galsarel.AddIn.Migration;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;
using Galsarel.Metadata;
using Galsarel.Outlook.Upload;
using General.Tests;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

namespace AddIn.Tests
{
    /// <summary>A working folder of its own: %LOCALAPPDATA% and AppSettings.WorkingFolder follow XDG_DATA_HOME under Mono.</summary>
    public class AddInFolder : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "addin-tests-" + Guid.NewGuid().ToString("N"));

        public AddInFolder()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Directory.CreateDirectory(AppSettings.WorkingFolder);
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// The add-in's engine jobs on the engine stand-in. The engine keeps its data.db in the document folder the
    /// manager's first use in this process gave it; the add-in reads data.db from its working folder, which follows
    /// XDG_DATA_HOME: the test works in that folder, with the add-in's settings registered as its start registers
    /// them and the content tree's Accounts folder (-100). Connect joins
    /// the add-in's account, item, stream, sync and configuration handlers; the accounts added meanwhile are removed at
    /// the end. SignInAsTheUser answers the sign-ins as the user does in the web sign-in, once Outlook's explorer is up.
    /// </summary>
    public sealed class EngineWork : IDisposable
    {
        private readonly List<IContentItem> m_before = ContentManager.Instance.Items.ToList();
        private readonly List<int> m_accounts = new List<int>();
        private readonly ObserverEventHandlers[] m_handlers = { new AccountObserverEventHandlers(), new ItemsObserverEventHandlers(), new ItemStreamsObserverEventHandlers(),
            new SyncObserverEventHandlers(), new ConfigurationObserverEventHandlers() };

        public EngineWork()
        {
            string engineFolder = Path.GetDirectoryName(Path.GetDirectoryName(HermesManager.Instance.AppObserver.DocPath));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", engineFolder);
            Directory.CreateDirectory(AppSettings.WorkingFolder);
            LocalSettings.Instance.Clear();
            new AddInLocalSettings().SetupLocalSettings();
            var accounts = new TestItem { Name = "Accounts" };
            accounts.Add(new SyncEngineItem { Name = "Accounts", StoreItemID = -100 });
            ContentManager.Instance.Add(accounts);
            HermesManager.Instance.AccountObserver.AddNotification += Added;
        }

        private void Added(object sender, IAccountsAddedNotification e)
        {
            lock (m_accounts) m_accounts.AddRange(e.getAccounts().Select(a => a.getId()));
        }

        public void Connect()
        {
            foreach (var handlers in m_handlers) handlers.Connect();
        }

        public void SignInAsTheUser()
        {
            HermesManager.Instance.ParentWindowHandle = new IntPtr(1);
            HermesManager.Instance.AccountObserver.AuthenticationChallenge += SignIn;
        }

        private static void SignIn(object sender, IAuthenticationChallengeMessage e)
        {
            var challenge = e.getChallenge();
            challenge.setAuthContentType(challenge.getAuthContentTypes().Last());
            challenge.resolve();
        }

        /// <summary>The next account added, as the engine tells it.</summary>
        public static IAccount NextAccount(Action add)
        {
            var added = new System.Threading.Tasks.TaskCompletionSource<IAccount>();
            EventHandler<IAccountsAddedNotification> handler = (s, e) => added.TrySetResult(e.getAccounts().Single());
            HermesManager.Instance.AccountObserver.AddNotification += handler;
            add();
            Assert.True(added.Task.Wait(10000), "no account added");
            HermesManager.Instance.AccountObserver.AddNotification -= handler;
            return added.Task.Result;
        }

        public void Dispose()
        {
            HermesManager.Instance.AccountObserver.AddNotification -= Added;
            HermesManager.Instance.AccountObserver.AuthenticationChallenge -= SignIn;
            foreach (var handlers in m_handlers) handlers.Disconnect();
            lock (m_accounts) m_accounts.ForEach(id => HermesManager.Instance.Hermes.removeAccount(id));
            foreach (var item in ContentManager.Instance.Items.Except(m_before).ToList())
                ContentManager.Instance.Remove(item.ID);
            LocalSettings.Instance.Clear();
        }
    }

    [Collection("working folder")]
    public class AddInTests
    {
        private const string Sites = "<QuasadexSites><Site><Url>http://127.0.0.1/sites/a/</Url><Title>A</Title></Site><Site><Url>http://127.0.0.1/sites/b</Url></Site></QuasadexSites>";

        [Fact]
        public void SetupLocalSettingsRegistersDefaultsAndUpgradesTheFolderBlacklistOnce()
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                try
                {
                    // A version 1 store with a blacklist of its own: the upgrade appends the later entries.
                    LocalSettings.Instance.AddSetting("FolderBlacklist", "Settings", "Site Assets;Pages", "");
                    LocalSettings.Instance.AddSetting("LocalSettingsVersion", "Settings", 1, 1, "");
                    LocalSettings.Instance.SaveSettings();
                    LocalSettings.Instance.Clear();

                    var settings = new AddInLocalSettings();
                    settings.SetupLocalSettings();
                    settings.SetupLocalSettings();

                    Assert.Equal("Site Assets;Pages;Preservation Hold Library;Images;Site Collection Documents;Site Collection Images;Teams Wiki Data", LocalSettings.Value<string>("FolderBlacklist", null));
                    Assert.Equal(3, LocalSettings.Value<int>("LocalSettingsVersion", 0));
                    Assert.Equal("Copy", LocalSettings.Value<string>("UploadMode", null));
                    Assert.Equal(1800, LocalSettings.Value<int>("SyncInterval", 0));
                    Assert.Equal("{0}_{1:ddMMMyy HH.mm.ss}_{2}", LocalSettings.Value<string>("MsgFilenameFormat", null));
                }
                finally
                {
                    LocalSettings.Instance.Clear();
                }
            }
        }

        /// <summary>
        /// Add Site hands the add-in's settings handler the site's address for the engine's settings challenge; Export
        /// Sites writes the added account, named after its site, with the address the engine keeps in data.db, and
        /// leaves out the content server's account, known as "Engage Server".
        /// </summary>
        [Fact]
        public void ExportSitesWritesTheAddedSitesAddressFromTheEngineDatabase()
        {
            using (var folder = new AddInFolder())
            using (var work = new EngineWork())
            {
                work.Connect();
                var server = HermesManager.Instance.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Galsarel Content Server");
                var accounts = new[] { EngineWork.NextAccount(() => HermesManager.Instance.Hermes.addAccount(server)),
                    EngineWork.NextAccount(() => HermesManager.Instance.AddAccountByUrl("http://127.0.0.1/sites/team")) };
                Assert.True(SpinWait.SpinUntil(() => accounts.All(a => ContentManager.Instance.Contains(a.getId())), 10000));

                string path = Path.Combine(folder.Folder, "out", "Sites.xml");
                typeof(XmlSiteConfig).Assembly.GetType("Galsarel.AddIn.Configuration.SiteExport").GetMethod("ExportSites").Invoke(null, new object[] { path });

                var written = XmlSiteConfig.Read(path).Sites.Single();
                Assert.Equal(("http://127.0.0.1/sites/team", "http://127.0.0.1/sites/team"), (written.Title, written.Url));
            }
        }

        /// <summary>
        /// At the start the engine's accounts are got: the add-in asks each whether it is signed in and for its web
        /// identity, then for its top-level items: its site, which becomes a root of the content tree under Accounts,
        /// named after the account, that takes no uploads: a location the search offers.
        /// </summary>
        [Fact]
        public void AnAccountsSiteReachesTheContentTreeAsARoot()
        {
            using (new AddInFolder())
            using (var work = new EngineWork())
            {
                var dropbox = HermesManager.Instance.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Dropbox");
                var account = EngineWork.NextAccount(() => HermesManager.Instance.Hermes.addAccount(dropbox));
                int site = HermesManager.Instance.GetRootItemForAccount(account).getId();
                work.Connect();

                SyncEngineManager.Instance.GetAccounts();

                Assert.True(SpinWait.SpinUntil(() => ContentManager.Instance.Contains(site), 10000), "the site did not reach the content tree");
                var root = ContentManager.Instance[site];
                Assert.Equal(("Dropbox", ContentManager.Instance[-100].ID, true), (root.Name, root.ParentID, root.IsRoot));
                Assert.False(((SyncEngineItem)root[StorageTypes.SyncEngine]).EverCanUploadTo);
            }
        }

        /// <summary>
        /// Migration of an earlier version's folder location: the folder at its address is found in the site's account,
        /// added to the "Folders" stream as a location, and its link under the stream waits for the folder.
        /// </summary>
        [Fact]
        public void MigrationAddsAFolderLocationToTheFoldersStream()
        {
            using (new AddInFolder())
            using (var work = new EngineWork())
            {
                work.Connect();
                work.SignInAsTheUser();
                var account = EngineWork.NextAccount(() => HermesManager.Instance.AddAccountByUrl("http://127.0.0.1/sites/moved"));
                int plans = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Plans", true, 0, DateTime.Now, DateTime.Now, "Ann", "Ann", "http://127.0.0.1/sites/moved/Plans");
                var configuration = new MigratableConfiguration();
                configuration.AddFolderLocation("http://127.0.0.1/sites/moved/plans");

                MigrationUtil.StartMigration(configuration);

                Assert.True(SpinWait.SpinUntil(() => { lock (ContentManager.Instance.UnlinkedStreamItems) return ContentManager.Instance.UnlinkedStreamItems.ContainsKey(plans); }, 10000));
                var folders = SyncEngineManager.Instance.GetStreamByName("Folders").Result;
                Assert.True(SyncEngineManager.Instance.isItemAlreadyInStream(HermesManager.Instance.LoadItemById(plans), folders).Result);
            }
        }

        /// <summary>
        /// A log slow to write, as the event log may be: the engine writes it as it works, on the caller's thread, whose
        /// call it keeps until a sync's start has been heard or half a second has passed.
        /// </summary>
        private class SlowLog : ILoggerCallback
        {
            public readonly ManualResetEventSlim StartHeard = new ManualResetEventSlim();
            public Thread Caller;

            public override void messageLogged(IDateTime timestamp, ILogger.LogVerbosity verbosity, SyncString message)
            {
                if (Thread.CurrentThread == Caller)
                    StartHeard.Wait(500);
            }
        }

        /// <summary>
        /// Sync on an account: the engine's sync start reaches the add-in after StartSyncingAccount has noted the
        /// operation to track, where the sync pane finds it by its id (AddInNotifications.HandleSyncStart), though the
        /// engine's call returns late (Verbose logging, a slow log); for each account synced.
        /// </summary>
        [Fact]
        public void AnAccountsSyncIsNotedBeforeItsStartReachesTheAddIn()
        {
            using (new AddInFolder())
            using (var work = new EngineWork())
            {
                work.Connect();
                var dropbox = HermesManager.Instance.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Dropbox");
                var accounts = Enumerable.Range(0, 3).Select(i => EngineWork.NextAccount(() => HermesManager.Instance.Hermes.addAccount(dropbox)).getId()).ToList();
                // The process's first sync: its noting, compiled as it first runs, would come after the stand-in's start.
                SyncEngineManager.Instance.StartSyncingAccount(HermesManager.Instance.LoadAccountById(accounts[0]).Result);
                accounts.RemoveAt(0);
                var matched = new System.Collections.Concurrent.ConcurrentDictionary<int, bool>();
                var log = new SlowLog { Caller = Thread.CurrentThread };
                EventHandler<ISyncAccountStartedNotification> started = (s, e) =>
                {
                    int operationId = e.getOperation().getId();
                    if (!accounts.Contains(e.getAccount().getId()))
                        return;
                    matched[e.getAccount().getId()] = HermesManager.Instance.SyncOperationsToTrack.FindAll(operation => operation.getId() == operationId).Count > 0;
                    log.StartHeard.Set();
                };
                HermesManager.Instance.SyncObserver.SyncAccountStartNotification += started;
                HermesManager.Instance.Hermes.getLogger().registerCallback(log);
                HermesManager.Instance.SetLogCallbackVerbosity(true);
                try
                {
                    foreach (int id in accounts)
                        SyncEngineManager.Instance.StartSyncingAccount(HermesManager.Instance.LoadAccountById(id).Result, true);

                    Assert.True(SpinWait.SpinUntil(() => matched.Count == accounts.Count, 10000));
                    Assert.DoesNotContain(false, matched.Values);
                }
                finally
                {
                    log.Caller = null;
                    HermesManager.Instance.SetLogCallbackVerbosity(false);
                    HermesManager.Instance.SyncObserver.SyncAccountStartNotification -= started;
                }
            }
        }

        /// <summary>
        /// The content server's account is signed out when added: its sync first asks the user to sign in, and the
        /// add-in then knows the content server is signed in.
        /// </summary>
        [Fact]
        public void TheContentServersSyncSignsItInFirst()
        {
            using (new AddInFolder())
            using (var work = new EngineWork())
            {
                LocalSettings.Instance.AddSetting("EngageUrl", "EngageServer", "http://127.0.0.1:9/engage");
                work.Connect();
                work.SignInAsTheUser();
                HermesManager.Instance.IsCECLoggedIn = false;
                var server = HermesManager.Instance.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Galsarel Content Server");
                var account = EngineWork.NextAccount(() => HermesManager.Instance.Hermes.addAccount(server));
                var synced = new System.Threading.Tasks.TaskCompletionSource<bool>();
                HermesManager.Instance.SyncObserver.SyncAccountCompleteNotification += (s, e) => { if (e.getAccount().getId() == account.getId()) synced.TrySetResult(true); };

                SyncEngineManager.Instance.StartSyncingAccount(account);

                Assert.True(synced.Task.Wait(10000));
                Assert.True(HermesManager.Instance.IsCECLoggedIn);
            }
        }

        /// <summary>
        /// At the first start the engine's configuration transform leads the add-in to migrate: with the migration
        /// behavior "1" the sites of an XML configuration in the import folder are added, with their addresses. The
        /// start adds no account: the content server's is one the engine holds (added here, its settings answered by
        /// the account observer, which asks for the transform), and the start's user settings bring the transform.
        /// </summary>
        [Fact]
        public void MigrationRunsAtTheFirstStart()
        {
            using (new AddInFolder())
            using (var work = new EngineWork())
            {
                LocalSettings.Instance.AddSetting("MigrationBehavior", "Migration", "1", "");
                var type = typeof(MigratableConfiguration).Assembly.GetType("Galsarel.AddIn.Migration.MaitakeXmlConfigManager");
                object xml = type.GetProperty("Instance").GetValue(null);
                type.GetMethod("CreateImportFolder").Invoke(xml, null);
                File.WriteAllText(Path.Combine((string)type.GetField("ConfigImportPath").GetValue(xml), "Sites.xml"),
                    "<QuasadexSites><Site><Url>http://127.0.0.1/sites/migrated</Url></Site></QuasadexSites>");
                work.Connect();
                var server = HermesManager.Instance.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Galsarel Content Server");
                EngineWork.NextAccount(() => HermesManager.Instance.Hermes.addAccount(server));

                var account = EngineWork.NextAccount(() => HermesManager.Instance.SetSettings());

                Assert.True(LocalSettings.Value<bool>("ConfigurationMigrationComplete", false));
                Assert.Equal("http://127.0.0.1/sites/migrated", HermesManager.Instance.GetAccountWebPageUrl(account));
            }
        }

        [Fact]
        public void LegacyRegistryExportGivesTheSitesAndTheirFolderLocations()
        {
            using (var folder = new AddInFolder())
            {
                string reg = Path.Combine(folder.Folder, "legacy.reg");
                File.WriteAllText(reg, "Windows Registry Editor Version 5.00\r\n\r\n"
                    + "[HKEY_CURRENT_USER\\SOFTWARE\\Galsarel\\Engage\\EmailManager\\Configuration]\r\n"
                    + "\"ABC\"=\"<ClientItem url=\\\"http://127.0.0.1/sites/a\\\" />\"\r\n\"Size\"=dword:00000001\r\n\r\n"
                    + "[HKEY_CURRENT_USER\\SOFTWARE\\Galsarel\\Engage\\EmailManager\\NavigationFolders]\r\n"
                    + "\"1\"=\"<ClientItem RootItemId=\\\"{abc}\\\" Path=\\\"/Shared Documents/Plans/\\\" />\"\r\n");

                Assert.Equal(new[] { "http://127.0.0.1/sites/a" }, MaitakeRegistryManager.Instance.GetAccountUrls(reg));
                var folders = MaitakeRegistryManager.Instance.GetFolderStreamLocationUrls(reg);
                Assert.Equal(new[] { "http://127.0.0.1/sites/a/shared documents/plans" }, folders);

                // A configuration of folder locations alone is migrated.
                var configuration = new MigratableConfiguration();
                folders.ForEach(configuration.AddFolderLocation);
                Assert.False(configuration.IsEmpty());
            }
        }

        [Fact]
        public void XmlConfigurationDroppedInTheImportFolderIsReadThenMovedToHistory()
        {
            using (var folder = new AddInFolder())
            {
                // MaitakeXmlConfigManager is internal to the add-in: its public members are reached by name.
                var type = typeof(MigratableConfiguration).Assembly.GetType("Galsarel.AddIn.Migration.MaitakeXmlConfigManager");
                object xml = type.GetProperty("Instance").GetValue(null);
                Func<string, object> call = name => type.GetMethod(name).Invoke(xml, name == "CreateImportFolder" ? null : new object[] { null });
                string import = (string)type.GetField("ConfigImportPath").GetValue(xml);
                call("CreateImportFolder");
                File.WriteAllText(Path.Combine(import, "Sites.xml"), Sites);

                Assert.True((bool)call("HasImportsPending"));
                Assert.Equal(new[] { "http://127.0.0.1/sites/a/", "http://127.0.0.1/sites/b" }, call("GetAccountUrls"));
                Assert.Equal(1, call("MoveXmlToHistory"));

                Assert.False((bool)call("HasImportsPending"));
                Assert.Single(Directory.GetFiles(Path.Combine(import, "History"), "Sites.xml", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void UploadsAreFoundByTheirEngineNameAndABatchsRememberedConflictChoiceEndsWithItsLastUpload()
        {
            var handlers = new UploadManagerEventHandlers();
            handlers.Connect();
            Guid batchId = Guid.NewGuid();
            PendingUploads pending = UploadManager.Instance.PendingUploads;
            try
            {
                string folder = Path.Combine(Path.GetTempPath(), batchId.ToString());
                pending.Add(new UploadItems
                {
                    new UploadItem { BatchID = batchId, FilePath = Path.Combine(folder, "Plans.msg") },
                    new UploadItem { BatchID = batchId, FilePath = Path.Combine(folder, "Notes.msg") },
                });
                SyncEngineManager.Instance.SavedNameConflictActions[batchId] = NameConflictEditor.EditAction.SaveWithName;

                // The name conflict editor renamed one upload: it finishes under the new name.
                Assert.True(pending.UpdateItem("Plans.msg", "Plans(1).msg"));
                Assert.False(pending.UpdateItem("Plans.msg"));
                Assert.True(pending.Remove("Plans(1).msg"));
                Assert.True(SyncEngineManager.Instance.SavedNameConflictActions.ContainsKey(batchId));

                Assert.True(pending.Remove("Notes.msg"));
                Assert.False(SyncEngineManager.Instance.SavedNameConflictActions.ContainsKey(batchId));
                Assert.Empty(pending);
            }
            finally
            {
                handlers.Disconnect();
                pending.Clear();
            }
        }
    }
}

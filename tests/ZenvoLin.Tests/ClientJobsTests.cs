/*
 * Exercises a client's account, item-stream, item and sync calls against an engine brought up
 * fresh for each test. The constructor initializes the engine with an app observer and then
 * registers one account, stream, item and sync observer. Each test subscribes to the notification
 * it expects before making the call that causes it, then blocks on the resulting task through
 * Wait. AddAccount and AddTree give each test one account with a small remote tree whose ids are
 * checked against what the engine returns. Dispose shuts the engine down and releases it so the
 * next test can create its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;
using ZenvoLin.Client.Extensions;

namespace ZenvoLin.Tests
{
    /// <summary>
    /// The jobs of 011 through its own calls, on the engine's stand-in (one engine per process, so
    /// the tests of this class run one after another, each on a fresh engine).
    /// </summary>
    public class ClientJobsTests : IDisposable
    {
        /// <summary>
        /// Keeps the first remove-error message and the first sign-in cancel as tasks a test can
        /// wait on.
        /// </summary>
        private class RecordingAccountObserver : AccountObserver
        {
            public readonly TaskCompletionSource<string> RemoveError = new TaskCompletionSource<string>();
            public readonly TaskCompletionSource<int> SignInCancelled = new TaskCompletionSource<int>();
            public RecordingAccountObserver(Func<IEnumerable<IAuthContentType>, string, IMetaLink, IAuthContentType> signIn) : base(null, signIn) { }
            public override void handleRemoveErrorNotification(IAccountRemoveErrorNotification notification)
            {
                // TrySetResult keeps only the first notification; later ones are ignored. The "id:
                // message" form is what the error-notification test matches with StartsWith.
                RemoveError.TrySetResult(notification.getAccountId() + ": " + notification.getErrorMessage().std_str());
            }
            public override void handleAuthenticationCancelNotification(IAuthenticationCancelNotification notification)
            {
                SignInCancelled.TrySetResult(0);
            }
        }

        /// <summary>Answers an account's settings as the add-in does for a site it adds: its address in the URL field.</summary>
        private class AddressSetter : IFieldVisitor
        {
            /// <summary>
            /// Read each time a field is visited, so a test can set it after the constructor has
            /// wired this visitor into the settings challenge.
            /// </summary>
            public string Address;
            /// <summary>
            /// Only string fields are overridden, so every string field this visitor is handed gets
            /// Address and other field kinds are left as they are.
            /// </summary>
            public override void visitStringField(IStringField field) { field.getRWField().setValue(new SyncString(Address)); }
        }

        /// <summary>Notes the engine stand-in's warning that an observer kept its thread (where a real engine hangs).</summary>
        private class EngineKeptListener : TraceListener
        {
            public bool Kept;
            /// <summary>
            /// The or-assignment makes the flag sticky: once a matching message is written, later
            /// messages cannot clear it.
            /// </summary>
            public override void Write(string message) { Kept |= message.Contains("keeps the engine's thread"); }
            /// <summary>
            /// Routes whole lines through Write so both kinds of trace output are checked.
            /// </summary>
            public override void WriteLine(string message) { Write(message); }
        }

        /// <summary>
        /// A unique folder per test instance keeps one test's engine data from being seen by
        /// another.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "zenvolin-tests-" + Guid.NewGuid().ToString("N"));
        private readonly IHermes m_hermes;
        private readonly AppObserver m_app;
        private readonly RecordingAccountObserver m_accounts;
        private readonly AddressSetter m_address = new AddressSetter { Address = "" };
        /// <summary>
        /// Not set here: each sign-in test assigns it before the engine first asks for a sign-in.
        /// </summary>
        private Func<IEnumerable<IAuthContentType>, string, IMetaLink, IAuthContentType> m_signIn;
        private readonly ItemStreamsObserver m_streams = new ItemStreamsObserver();
        private readonly ItemsObserver m_items = new ItemsObserver();
        private readonly SyncObserver m_sync = new SyncObserver();

        public ClientJobsTests()
        {
            Directory.CreateDirectory(m_folder);
            // The lambda reads m_signIn when the engine calls it, not when the observer is built,
            // so tests can swap the answer later.
            m_accounts = new RecordingAccountObserver((types, name, icon) => m_signIn(types, name, icon));
            // Fills the account's settings through m_address and hands the same settings object
            // back as the answer.
            m_accounts.SettingsChallengeHandler = settings => { settings.visitFields(m_address); return settings; };
            m_hermes = HermesFactory.instance();
            m_app = new AppObserver("Tests", "1.0", "Galsarel Engage", "1.0", m_folder, "Linux", "6.1",
                "machine-id", "machine", IAppSettings.eOSBitness.eOSTarget64Bit, -1);
            // Subscribed before initialize so the first notification cannot arrive before anyone
            // is listening.
            var initialized = m_app.Take(1).ToTask();
            m_hermes.initialize(m_app);
            // The app name given to the observer must come back in the initialized settings, which
            // confirms the engine answered this observer.
            Assert.Equal("Tests", Wait(initialized).Settings.getAppName().std_str());
            // Observers are registered only after initialization has been confirmed.
            m_hermes.registerAccountObserver(m_accounts);
            m_hermes.registerItemStreamObserver(m_streams);
            m_hermes.registerItemObserver(m_items);
            m_hermes.registerSyncObserver(m_sync);
        }

        public void Dispose()
        {
            // Shutdown comes before release, and the folder is deleted only after the engine has
            // stopped using it.
            m_hermes.shutdown();
            HermesFactory.release();
            if (Directory.Exists(m_folder))
                Directory.Delete(m_folder, true);
        }

        private static T Wait<T>(Task<T> task)
        {
            // Fails the test after ten seconds instead of hanging. Result then rethrows, wrapped,
            // if the task faulted.
            Assert.True(task.Wait(TimeSpan.FromSeconds(10)), "no reply from the engine");
            return task.Result;
        }

        private IAccount AddAccount()
        {
            // First throws if no provider has this display name, so a renamed provider fails every
            // test that adds an account.
            var provider = m_hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "Galsarel Content Server");
            // Listens for the added notification before the call. Single on the added list then
            // requires exactly one new account.
            var added = m_accounts.Take<IAccountAdded>(1).ToTask();
            m_hermes.addAccount(provider);
            return Wait(added).AddedAccounts.Single();
        }

        /// <summary>Docs/{a.txt, Sub/{b.pdf}}, Notes.txt on the account's remote side.</summary>
        private Dictionary<string, int> AddTree(IAccount account)
        {
            var created = new DateTime(2020, 3, 15, 9, 5, 7);
            var ids = new Dictionary<string, int>();
            // A parent id of 0 places an item at the top of the account's remote side. Here that
            // is Docs and Notes.txt, which later show up as the site's children.
            ids["Docs"] = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Docs", true, 0, created, created, "Ann", "Ann", "https://server.test/Docs");
            // The modified date is one day after the created date, and ItemFacts checks for
            // exactly that.
            ids["a.txt"] = ZenvoLinEngine.AddRemoteItem(account.getId(), ids["Docs"], "a.txt", false, 12, created, created.AddDays(1), "Ann", "Bob", "https://server.test/Docs/a.txt");
            ids["Sub"] = ZenvoLinEngine.AddRemoteItem(account.getId(), ids["Docs"], "Sub", true, 0, created, created, "Ann", "Ann", "https://server.test/Docs/Sub");
            ids["b.pdf"] = ZenvoLinEngine.AddRemoteItem(account.getId(), ids["Sub"], "b.pdf", false, 2048, created, created, "Bob", "Bob", "https://server.test/Docs/Sub/b.pdf");
            ids["Notes.txt"] = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Notes.txt", false, 5, created, created, "Ann", "Ann", "https://server.test/Notes.txt");
            return ids;
        }

        /// <summary>
        /// The engine asks for an account's sign-in before it serves its items; the handler given to the account
        /// observer answers as the add-in does with the stored sign-in settings.
        /// </summary>
        [Fact]
        public void TheSignInHandlersAnswerSignsTheAccountInAndItsItemsCome()
        {
            string asked = null;
            m_signIn = (types, name, icon) =>
            {
                asked = name;
                return types.FirstOrDefault(t => t.getName().std_str().ToLowerInvariant() == "web authentication settings");
            };
            m_address.Address = "http://127.0.0.1/engage";
            var account = AddAccount();
            AddTree(account);
            Assert.False(account.isAuthenticated());
            // Subscribed before getTopLevelItems, which is what triggers the sign-in and the
            // status change.
            var status = m_accounts.Take<IAccountStatus>(1).ToTask();

            // Getting top-level items makes the engine ask for the sign-in, so asked is set by the
            // time this wait returns.
            var tops = Wait(account.getDefaultItemStream().getTopLevelItems(m_items));
            Assert.Equal("Engage Server", asked);
            Assert.True(Wait(status).IsAuthenticated);
            Assert.True(account.isAuthenticated());
            // The top level holds just the site item, not the remote tree added above.
            Assert.Equal(new[] { "Engage Server" }, tops.Select(i => i.getDisplayName().std_str()));
        }

        [Fact]
        public void ANullSignInAnswerCancelsTheSignInAndServesNothing()
        {
            m_signIn = (types, name, icon) => null;
            m_address.Address = "http://127.0.0.1/engage";
            var account = AddAccount();
            AddTree(account);
            var served = m_items.Take<IItemsGet>(1).ToTask();

            // No observer is passed, so the only way to see served items is the IItemsGet
            // subscription made earlier.
            account.getDefaultItemStream().getTopLevelItems();
            Wait(m_accounts.SignInCancelled.Task);
            Assert.False(account.isAuthenticated());
            // Half a second with no items notification counts as nothing served once the cancel
            // has been seen.
            Assert.False(served.Wait(500));
        }

        [Fact]
        public void AddAccountThenGetAllAccounts()
        {
            var account = AddAccount();
            Assert.Equal("Galsarel Content Server", account.getProvider().getDisplayName().std_str());
            var all = Wait(m_hermes.getAllAccounts(m_accounts));
            Assert.Equal(new[] { account.getId() }, all.Select(a => a.getId()));
        }

        [Fact]
        public void RemoveAccount()
        {
            var account = AddAccount();
            var removed = m_accounts.Take<IAccountRemoved>(1).ToTask();
            m_hermes.removeAccount(account.getId());
            Assert.Equal(new[] { account.getId() }, Wait(removed).RemovedAccountIds);
            Assert.Empty(Wait(m_hermes.getAllAccounts(m_accounts)));
        }

        [Fact]
        public void RemovingAnAccountThatIsNotThereGivesTheEngineErrorNotification()
        {
            var account = AddAccount();
            // The test has one account, so an id 100 higher cannot match any account and must
            // produce the error notification.
            m_hermes.removeAccount(account.getId() + 100);
            Assert.StartsWith((account.getId() + 100) + ": ", Wait(m_accounts.RemoveError.Task));
            // The failed removal must leave the single existing account in place.
            Assert.Single(Wait(m_hermes.getAllAccounts(m_accounts)));
        }

        [Fact]
        public void AddListAndRemoveItemStreams()
        {
            var stream = Wait(m_hermes.addItemStream(m_streams));
            Assert.Contains(stream.getId(), Wait(m_hermes.getAllItemStreams(m_streams)).Select(s => s.getId()));

            var removed = m_streams.Take<IItemStreamRemoved>(1).ToTask();
            m_hermes.removeItemStream(stream.getId());
            // The removed notification must carry the id of the stream passed to removeItemStream.
            Assert.Equal(stream.getId(), Wait(removed).StreamId);
            Assert.DoesNotContain(stream.getId(), Wait(m_hermes.getAllItemStreams(m_streams)).Select(s => s.getId()));
        }

        [Fact]
        public void TopLevelItemsAndChildren()
        {
            var account = AddAccount();
            var ids = AddTree(account);
            var stream = account.getDefaultItemStream();
            var consultant = m_hermes.getBehaviorConsultant();

            // Single asserts that the stream's top level is exactly one item, the site.
            var site = Wait(stream.getTopLevelItems(m_items)).Single();
            var tops = Wait(stream.getChildren(site, consultant, m_items)).ToList();
            // Names are sorted before comparing because the engine's order of children is not
            // asserted.
            Assert.Equal(new[] { "Docs", "Notes.txt" }, tops.Select(i => i.getDisplayName().std_str()).OrderBy(n => n));
            var docs = tops.Single(i => i.getId() == ids["Docs"]);
            Assert.Equal(new[] { ids["Sub"], ids["a.txt"] }.OrderBy(i => i), Wait(stream.getChildren(docs, consultant, m_items)).Select(i => i.getId()).OrderBy(i => i));
            // Notes.txt is a file, so asking for its children must yield an empty list rather than
            // fail.
            Assert.Empty(Wait(stream.getChildren(tops.Single(i => i.getId() == ids["Notes.txt"]), consultant, m_items)));
        }

        [Fact]
        public void ChildrenAskedWhileTheEngineTellsComeAfterward()
        {
            var account = AddAccount();
            var ids = AddTree(account);
            var stream = account.getDefaultItemStream();
            var site = Wait(stream.getTopLevelItems(m_items)).Single();
            var kept = new EngineKeptListener();
            Trace.Listeners.Add(kept);
            // Holds the inner getChildren task so the test thread can wait on it after the
            // notification callback has returned.
            var children = new TaskCompletionSource<Task<IEnumerable<IItem>>>();
            // An observer asks for a folder's children as the engine tells it the folder's level.
            using (m_items.Take<IItemsGet>(1).Subscribe(get => children.SetResult(stream.getChildren(get.Items.Single(i => i.getId() == ids["Docs"]), m_hermes.getBehaviorConsultant(), m_items))))
            {
                Wait(stream.getChildren(site, m_hermes.getBehaviorConsultant(), m_items));
                // The outer Wait gets the task started inside the callback, and the inner Wait
                // gets its items. This checks that a getChildren call made from within a
                // notification still completes.
                Assert.Equal(new[] { ids["Sub"], ids["a.txt"] }.OrderBy(i => i), Wait(Wait(children.Task)).Select(i => i.getId()).OrderBy(i => i));
            }
            Trace.Listeners.Remove(kept);
            // Checked after the listener is removed, so a warning written during the nested call
            // fails the test.
            Assert.False(kept.Kept, "getChildren kept the engine's thread");
        }

        [Fact]
        public void ItemPathMapOfTheTree()
        {
            var account = AddAccount();
            var ids = AddTree(account);
            // Flattens the whole tree into path-to-id pairs, walking children through the behavior
            // consultant.
            var map = account.getDefaultItemStream().ToItemPathMap(m_hermes.getBehaviorConsultant(), m_items).ToDictionary(p => p.Key, p => p.Value.getId());
            // Keys are built with Path.Combine so the expected separator matches the platform.
            // Each path is rooted at the site's display name.
            Assert.Equal(ids["Docs"], map[Path.Combine("Engage Server", "Docs")]);
            Assert.Equal(ids["Notes.txt"], map[Path.Combine("Engage Server", "Notes.txt")]);
            Assert.Equal(ids["a.txt"], map[Path.Combine("Engage Server", "Docs", "a.txt")]);
            Assert.Equal(ids["Sub"], map[Path.Combine("Engage Server", "Docs", "Sub")]);
            Assert.Equal(ids["b.pdf"], map[Path.Combine("Engage Server", "Docs", "Sub", "b.pdf")]);
        }

        [Fact]
        public void SyncObserverDeliversStartAndComplete()
        {
            var account = AddAccount();
            var started = m_sync.Take<ISyncStart>(1).ToTask();
            var completed = m_sync.Take<ISyncComplete>(1).ToTask();
            // AccountsSyncing is filtered to its first zero, which here means every account has
            // finished syncing. All three subscriptions exist before startSync.
            var idleAgain = m_sync.AccountsSyncing.Where(n => n == 0).Take(1).ToTask();
            m_hermes.startSync();
            // With one account, both start and complete must name it.
            Assert.Equal(account.getId(), Wait(started).Account.getId());
            Assert.Equal(account.getId(), Wait(completed).Account.getId());
            Assert.Equal(0, Wait(idleAgain));
        }

        [Fact]
        public void ItemFacts()
        {
            var account = AddAccount();
            var ids = AddTree(account);
            var stream = account.getDefaultItemStream();
            var consultant = m_hermes.getBehaviorConsultant();
            var docs = Wait(stream.getChildren(Wait(stream.getTopLevelItems(m_items)).Single(), consultant, m_items)).Single(i => i.getId() == ids["Docs"]);
            var a = Wait(stream.getChildren(docs, consultant, m_items)).Single(i => i.getId() == ids["a.txt"]);

            // Dates and users come back as stored by AddTree. The modified date is the created
            // date plus one day.
            Assert.Equal(new DateTime(2020, 3, 15, 9, 5, 7), consultant.GetItemCreatedDate(a));
            Assert.Equal(new DateTime(2020, 3, 16, 9, 5, 7), consultant.GetItemModifiedDate(a));
            Assert.Equal("Ann", consultant.GetItemCreatedUser(a));
            Assert.Equal("Bob", consultant.GetItemModifiedUser(a));
            Assert.Equal(12, consultant.GetItemFileSize(a));
            // The extension comes back in upper case and without the dot, from the name a.txt.
            Assert.Equal("TXT", consultant.GetItemExtension(a));
            Assert.Equal("https://server.test/Docs/a.txt", consultant.GetItemFullPath(a));
            // A folder reports a size of -1 and an empty extension, rather than the 0 size it was
            // added with.
            Assert.Equal(-1, consultant.GetItemFileSize(docs));
            Assert.Equal(string.Empty, consultant.GetItemExtension(docs));
        }
    }
}

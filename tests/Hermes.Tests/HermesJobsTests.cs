/*
 * Runs HermesManager, a process-wide singleton, against the ZenvoLin engine. Each test drives the
 * engine through Manager.Hermes or a manager method and waits for the matching observer event. The
 * static constructor points the data folders and the Mono event log at temporary locations,
 * records the Engage URL setting and logs in once before any test runs. Next turns an observer
 * event into a task completed by the first matching argument, and Wait limits each task to ten
 * seconds. Because the manager is never reset, tests create accounts of their own and match events
 * by account, item or stream id.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Direct.Tests;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.ConcreteFieldVisitors;
using Galsarel.Hermes.Content;
using Xunit;
using ZenvoLin;
using ZenvoLin.Client;

namespace Hermes.Tests
{
    /// <summary>
    /// The jobs of 007 through HermesManager and its observers, on the engine's stand-in. The
    /// manager is one per process and never shut down here, so each test works on accounts of its own.
    /// </summary>
    public class HermesJobsTests
    {
        /// <summary>
        /// A loopback address given to the EngageUrl setting. The content server's settings are
        /// expected to answer with exactly this string.
        /// </summary>
        private const string EngageUrl = "http://127.0.0.1:8080/engage";

        /// <summary>
        /// Collects each string field that a content type's visitFields hands it, so a test can
        /// pick out the field it set.
        /// </summary>
        private class StringFields : IFieldVisitor
        {
            public readonly List<IStringField> Fields = new List<IStringField>();
            public override void visitStringField(IStringField field) { Fields.Add(field); }
        }

        private static HermesManager Manager { get { return HermesManager.Instance; } }

        /// <summary>The event log (Mono keeps it in files): the engine's logger writes there from its start.</summary>
        private static readonly string EventLog = Path.Combine(Path.GetTempPath(), "hermes-tests-eventlog-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once before the first test. The environment variables are set before LocalSettings
        /// and the engine are first touched here, and the login result is checked so that every
        /// test starts logged in.
        /// </summary>
        static HermesJobsTests()
        {
            var folder = Path.Combine(Path.GetTempPath(), "hermes-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", folder);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLog);
            LocalSettings.Instance.AddSetting(LocalSettingID.EngageUrl, "EngageServer", EngageUrl);
            Assert.True(Wait(Manager.Login()));
        }

        private static T Wait<T>(Task<T> task)
        {
            // The ten-second limit turns a missing reply into a failure instead of a hung run.
            // Result rethrows a faulted task's exception wrapped in an AggregateException.
            Assert.True(task.Wait(TimeSpan.FromSeconds(10)), "no reply from the engine");
            return task.Result;
        }

        /// <summary>The next event whose argument matches, as a task.</summary>
        private static Task<T> Next<T>(Action<EventHandler<T>> subscribe, Func<T, bool> match)
        {
            // TrySetResult is used because the handler is never unsubscribed: it keeps seeing
            // later events, and SetResult would throw on an already completed task.
            var reply = new TaskCompletionSource<T>();
            subscribe((s, e) => { if (match(e)) reply.TrySetResult(e); });
            return reply.Task;
        }

        private static IAccount AddAccount(string provider)
        {
            // Subscribed before addAccount so that a fast notification cannot be missed. The
            // provider filter keeps additions from other tests out.
            var added = Next<IAccountsAddedNotification>(h => Manager.AccountObserver.AddNotification += h,
                e => e.getAccounts().Any(a => a.getProvider().getDisplayName().std_str() == provider));
            Manager.Hermes.addAccount(Manager.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == provider));
            // Last picks the newest account of that provider if the notification lists more than
            // one.
            return Wait(added).getAccounts().Last(a => a.getProvider().getDisplayName().std_str() == provider);
        }

        /// <summary>Adds a SharePoint site as the add-in does: its address answers the account's settings challenge.</summary>
        private static IAccount AddSite(string url)
        {
            // GenericFieldSetterVisitor sets the field named "site url" in the challenge's
            // provider content type to the address, and resolve lets the add go on.
            EventHandler<IAccountSettingsChallengeMessage> answer = (s, e) =>
            {
                e.getChallenge().getProviderContentType().visitFields(new GenericFieldSetterVisitor("site url", url));
                e.getChallenge().resolve();
            };
            Manager.AccountObserver.SettingsChallenge += answer;
            try
            {
                return AddAccount("SharePoint");
            }
            finally
            {
                // Removed in finally so the handler cannot answer later tests' challenges, even
                // when the add times out.
                Manager.AccountObserver.SettingsChallenge -= answer;
            }
        }

        private static IContentType AnsweredSettings(IAccount account)
        {
            // Matched by account id, because settings notifications for other accounts pass
            // through the same shared observer.
            var answered = Next<IAccountSettingsNotification>(h => Manager.AccountObserver.SettingsNotification += h,
                e => e.getAccount().getId() == account.getId());
            // setAccountSettings asks the engine for the account's settings. The answer arrives as
            // a notification, not as a return value.
            account.setAccountSettings();
            return Wait(answered).getAccountSettings();
        }

        [Fact]
        public void StartAnswersTheAppSettingsWithTheSystemKey()
        {
            // Holds the result of the login made in the static constructor.
            Assert.True(Manager.LastLoginStatus);
            var complete = Next<IAppInitializationCompleteNotification>(h => Manager.AppObserver.InitializationCompleteNotification += h, e => true);
            Manager.Hermes.initialize(Manager.AppObserver);
            // The app settings in the completion notification must carry the system identifier as
            // their base64 key.
            Assert.Equal(EnvironmentInfo.SystemIdentifier, Wait(complete).getAppSettings().getKeyBase64().std_str());
        }

        [Fact]
        public void TheUserSettingsChallengeOfStartupsSetSettingsIsResolved()
        {
            var resolved = Next<IAppSettingsNotification>(h => Manager.AppObserver.SettingsNotification += h, e => true);
            Manager.SetSettings();
            Wait(resolved);
        }

        /// <summary>
        /// Given the user settings, the engine transforms its configuration when an account's settings ask for it: the
        /// content server's, whose settings challenge the account observer answers; while no account asks, it does not.
        /// </summary>
        [Fact]
        public void TheConfigurationIsTransformedWhenTheContentServersSettingsAskForIt()
        {
            // Content server accounts left by other tests are removed first, so that the first
            // round below runs with no account asking for a transform.
            foreach (var account in Wait(Manager.Hermes.getAllAccounts(Manager.AccountObserver)).Where(a => a.getProvider().getDisplayName().std_str() == "Galsarel Content Server"))
                Manager.Hermes.removeAccount(account.getId());
            var told = new List<string>();
            // Both handlers append under a lock because events may arrive on other threads. They
            // stay subscribed for the rest of the run.
            Manager.AppObserver.SettingsNotification += (s, e) => { lock (told) told.Add("settings"); };
            Manager.ConfigurationObserver.HermesTransformCompleteNotification += (s, e) => { lock (told) told.Add("transformed"); };

            // Two rounds run: the first without a content server account and the second after
            // adding one. Only the second is expected to lead to a transform.
            foreach (bool server in new[] { false, true })
            {
                if (server)
                    AddAccount("Galsarel Content Server");
                var answered = Next<IAppSettingsNotification>(h => Manager.AppObserver.SettingsNotification += h, e => true);
                Manager.SetSettings();
                Wait(answered);
            }

            // What the engine tells comes in order: a transform follows the answer that asked for it.
            Assert.True(SpinWait.SpinUntil(() => { lock (told) return told.LastOrDefault() == "transformed"; }, 10000));
            // SkipWhile drops entries recorded before the first settings answer. What remains must
            // be exactly two answers followed by one transform.
            lock (told)
                Assert.Equal(new[] { "settings", "settings", "transformed" }, told.SkipWhile(t => t != "settings"));
        }

        [Fact]
        public void VerboseLoggingSendsTheEnginesWorkToTheEventLog()
        {
            // Reads the whole event-log folder as one string, or an empty string before the folder
            // exists.
            Func<string> logged = () => Directory.Exists(EventLog) ? string.Concat(Directory.GetFiles(EventLog, "*", SearchOption.AllDirectories).Select(File.ReadAllText)) : "";
            // No verbose entries may exist before verbosity is raised.
            Assert.DoesNotContain("[VERBOSITY_VERBOSE]", logged());

            // With verbosity raised, the observers' work is expected in the log, including the
            // handling of the account added below.
            Manager.SetLogCallbackVerbosity(true);
            try
            {
                AddAccount("Dropbox");
                Assert.Contains("[VERBOSITY_VERBOSE] Account observers: handleAddNotification", logged());
            }
            finally
            {
                // Reset in finally so that later tests run at the lower log level.
                Manager.SetLogCallbackVerbosity(false);
            }
            // Lowering verbosity again is expected to write a notice containing this text.
            Assert.Contains("ONLY ERROR messages", logged());
        }

        [Fact]
        public void AccountsAddedAndRemovedAreRaisedAsEvents()
        {
            var account = AddAccount("Dropbox");
            // Subscribed before removeAccount and matched by this account's id.
            var removed = Next<IAccountsRemovedNotification>(h => Manager.AccountObserver.RemoveNotification += h,
                e => e.getAccountIds().Contains(account.getId()));
            Manager.Hermes.removeAccount(account.getId());
            Wait(removed);
        }

        [Fact]
        public void ContentServerSettingsAreAnsweredFromTheEngageUrl()
        {
            // Casting to TContentType exposes the fields as key-value pairs keyed by display name.
            var settings = (TContentType)AnsweredSettings(AddAccount("Galsarel Content Server"));
            var fields = settings.Fields.ToDictionary(f => f.Key, f => f.Value);
            Assert.Equal(EngageUrl, ((TStringRWField)fields["Content Server URL"]).Value);
            Assert.True(((TBoolRWField)fields["Transform Configuration"]).Value);
        }

        /// <summary>
        /// Add Site: the editor reads the constraints of each field of the provider's settings that the engine's
        /// challenge carries, from its typed field; the site's address is required.
        /// </summary>
        [Fact]
        public void AddSitesSettingsGiveTheConstraintsTheirTypedFieldsRead()
        {
            TStringRWField address = null;
            EventHandler<IAccountSettingsChallengeMessage> edit = (s, e) =>
            {
                // Single requires the SharePoint provider's settings to hold exactly one field.
                // The challenge is then cancelled, so no account is created.
                address = (TStringRWField)((TContentType)e.getChallenge().getProviderContentType()).Fields.Single().Value;
                e.getChallenge().cancel();
            };
            Manager.AccountObserver.SettingsChallenge += edit;
            // A cancelled challenge is expected to end in an add-error notification, which is
            // awaited before the handler is removed.
            var refused = Next<IAccountAddErrorNotification>(h => Manager.AccountObserver.AddErrorNotification += h, e => true);
            try
            {
                Manager.Hermes.addAccount(Manager.Hermes.getServiceProviders().First(p => p.getDisplayName().std_str() == "SharePoint"));
                Wait(refused);
            }
            finally
            {
                Manager.AccountObserver.SettingsChallenge -= edit;
            }
            // A tuple checks the display name and the required flag in one assertion.
            Assert.Equal(("Site URL", true), (address.DisplayName, address.Constraints.IsRequired));
        }

        [Fact]
        public void ItemsAndStreamsArriveAsEvents()
        {
            var account = AddAccount("Dropbox");
            // Parent 0 makes the folder a top-level item. The returned id serves as the parent of
            // the file below.
            var docs = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Docs", true, 0, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs");
            ZenvoLinEngine.AddRemoteItem(account.getId(), docs, "a.txt", false, 3, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs/a.txt");

            // The top level is the account's site, the folder is in it.
            var top = Next<IItemsGetItemsNotification>(h => Manager.ItemsObserver.GetItemsNotification += h, e => e.getStream().getId() == account.getDefaultItemStream().getId());
            // The reply comes as a GetItemsNotification for the default stream. Its single item
            // must be the account's root item rather than the folder.
            account.getDefaultItemStream().getTopLevelItems();
            Assert.Equal(Manager.GetRootItemForAccount(account).getId(), Wait(top).getItems().Single().getId());
            var folder = Manager.LoadItemById(docs);

            // The children come by page, with the operation the read put on the current get list.
            var children = Next<IItemsGetChildrenByPageNotification>(h => Manager.ItemsObserver.GetChildrenByPageNotification += h,
                e => e.getItem().getId() == docs && Manager.IsOperationIdOnCurrentGetList(e.getOperation().getId()));
            Manager.StartGetChildItemsForParent(folder, false);
            Assert.Equal("a.txt", Wait(children).getChildItems().Single().getDisplayName().std_str());

            var added = Next<IItemStreamsAddedNotification>(h => Manager.ItemStreamsObserver.AddNotification += h, e => true);
            // AddStream returns the new stream and also raises AddNotification, and both are
            // awaited.
            Assert.Equal("Projects", Wait(Manager.AddStream("Projects")).getDisplayName().std_str());
            Wait(added);
        }

        /// <summary>A refresh asks for each child's parent: the folder it is in, or for a top-level item the account's site.</summary>
        [Fact]
        public void AnItemsParentIsItsFolderOrTheSite()
        {
            var account = AddAccount("Dropbox");
            var docs = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Docs", true, 0, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs");
            var file = ZenvoLinEngine.AddRemoteItem(account.getId(), docs, "a.txt", false, 3, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs/a.txt");

            // The file's parent is Docs. The top-level folder's parent is the account's root item,
            // not an empty result.
            Assert.Equal(docs, Wait(Manager.GetItemParent(Manager.LoadItemById(file))).getId());
            Assert.Equal(Manager.GetRootItemForAccount(account).getId(), Wait(Manager.GetItemParent(Manager.LoadItemById(docs))).getId());
        }

        [Fact]
        public void FoldersCanBeViewedAsWebPagesAndFilesNot()
        {
            var account = AddAccount("Dropbox");
            var docs = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Docs", true, 0, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs");
            var file = ZenvoLinEngine.AddRemoteItem(account.getId(), docs, "a.txt", false, 3, DateTime.Now, DateTime.Now, "a", "a", "http://127.0.0.1/docs/a.txt");
            // HasWebView is decided from StoreItemID alone here: true for the folder's id and
            // false for the file's.
            Assert.True(new SyncEngineItem { StoreItemID = docs }.HasWebView);
            Assert.False(new SyncEngineItem { StoreItemID = file }.HasWebView);
        }

        /// <summary>
        /// The engine's data.db holds the site, its library (a list) and the file in it; the library's SharePoint
        /// properties give a change token that SharePoint accepts at first, then refuses.
        /// </summary>
        [Fact]
        public void ChangeTokenRefusedBySharePointIsBlankedAndTheItemReadAgain()
        {
            // Opens the engine's own data.db directly, so the test can plant the library's
            // properties and read the token back afterwards.
            var db = new SQLiteConnection("Data Source=" + Path.Combine(AppSettings.WorkingFolder, "data.db"));
            // Runs one statement with its parameters and returns the first column of the first
            // row.
            object Sql(string text, params SQLiteParameter[] values)
            {
                using (var command = new SQLiteCommand(text, db))
                {
                    command.Parameters.AddRange(values);
                    return command.ExecuteScalar();
                }
            }
            using (var server = new Listener())
            {
                // The site address points at the local Listener, so the manager's SharePoint
                // requests reach it.
                var account = AddSite(server.Url + "/sites/team");
                int library = ZenvoLinEngine.AddRemoteItem(account.getId(), 0, "Documents", true, 0, DateTime.Now, DateTime.Now, "a", "a", "");
                int file = ZenvoLinEngine.AddRemoteItem(account.getId(), library, "a.txt", false, 3, DateTime.Now, DateTime.Now, "a", "a", "");
                // The account map is keyed by the site address given to AddSite.
                Assert.Equal(account.getId(), Wait(Manager.LoadAccountMap())[server.Url + "/sites/team"].getId());
                bool refused = false;
                server.Headers.Add("MicrosoftSharePointTeamServices", "15.0.0.4420");
                // The contextinfo request gets Listener.ContextInfo. Every other request gets an
                // empty change set until refused is set, and an InvalidToken change after that.
                server.Answer = r => r.PathAndQuery.EndsWith("/_api/contextinfo") ? Listener.ContextInfo : refused ? "<Id ChangeType=\"InvalidToken\"/>" : "<Changes/>";
                db.Open();
                // The four rows give the library a GUID, mark it as a library and store its sync
                // token, and they link the file to the library through an integer field.
                Sql("insert into DynamicFieldInstance (FieldTargetId, FieldDisplayName, StringValue, IntegerValue, BooleanValue) values "
                    + "(@library, 'GUID', '{ab-cd}', 0, 0), (@library, 'is_library', '', 0, 1), "
                    + "(@library, 'sync_token', @token, 0, 0), (@file, 'list', '', @library, 0)",
                    new SQLiteParameter("@library", library), new SQLiteParameter("@file", file), new SQLiteParameter("@token", "1;3;ab-cd;" + DateTime.UtcNow.Ticks + ";9"));
                // read starts as the same reference as item, so the first call can be checked for
                // leaving it unchanged.
                IItem item = Manager.LoadItemById(file), read = item;

                // While the token is accepted, the ref argument still points at the same item.
                Manager.ClearChangeTokenIfInvalid(ref read);
                Assert.Same(item, read);
                refused = true;
                // Once the token is refused, it is cleared, and read is replaced by a freshly
                // loaded item with the same id.
                Manager.ClearChangeTokenIfInvalid(ref read);

                Assert.NotSame(item, read);
                Assert.Equal(file, read.getId());
                // The stored sync_token becomes an empty string; the row is kept.
                Assert.Equal("", Sql("select StringValue from DynamicFieldInstance where FieldDisplayName = 'sync_token'"));
                // The list GUID is sent in upper case, and each of the two calls makes one changes
                // request, so there are two in all.
                Assert.Equal(2, server.Requests.Count(r => r.PathAndQuery == "/sites/team/_api/web/lists(guid'AB-CD')/getListItemChangesSinceToken"));
                db.Close();
            }
        }

        [Fact]
        public void TheSearchRootOfASiteIsItsRootItemAtTheSitesAddress()
        {
            var account = AddSite("http://127.0.0.1/sites/search");
            var root = Manager.GetRootItemForAccount(account);
            // The root item's web page address is expected to be exactly the site address given to
            // AddSite.
            Assert.Equal("http://127.0.0.1/sites/search", Manager.GetFolderWebPageUrl(root));
        }

        [Fact]
        public void SyncAtStartUpStartsAndStopsTheEngineSync()
        {
            // ZenvoLinEngine.Syncing reflects the engine's sync state, which the two SyncManager
            // calls turn on and off.
            Manager.SyncManager.EnableOfflineSynchronizations();
            Assert.True(ZenvoLinEngine.Syncing);
            Manager.SyncManager.DisableAllSynchronizations();
            Assert.False(ZenvoLinEngine.Syncing);
        }

        [Fact]
        public void FieldVisitorsMatchNamesAndKeepTheUrlCase()
        {
            var settings = AnsweredSettings(AddAccount("Galsarel Content Server"));
            // "content server url" matches the field named "Content Server URL" despite the case
            // difference, while the value keeps its own case.
            settings.visitFields(new GenericFieldSetterVisitor("content server url", "Example.COM/Sites/A"));
            var strings = new StringFields();
            settings.visitFields(strings);
            var url = strings.Fields.Single();
            Assert.Equal("Example.COM/Sites/A", url.getValue().std_str());

            new URLProtocolPrefixVisitor().visitStringField(url);
            Assert.Equal("http://Example.COM/Sites/A", url.getValue().std_str());
        }
    }
}

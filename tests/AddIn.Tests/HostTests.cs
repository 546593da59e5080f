/*
 * Each fact hands a private static body to OwnDomain.Run. The bodies drive the add-in through a
 * Host, either directly or through SignInTests.RunOutlook, capture what they need inside the
 * callback, and assert after it returns, once the session is over. The facts cover four paths:
 * startup through the ribbon's options menu, the dispatchers that receive view messages, a sent
 * mail filed to the engine, and shutdown releasing the engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Xml.Linq;
using Galsarel.AddIn;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Licensing;
using Galsarel.General.Messenger;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.SendPlusFile;
using Galsarel.Stubs.OutlookHost;
using Microsoft.Office.Interop.Outlook;
using OutlookPart.Tests;
using Tests;
using Xunit;

namespace AddIn.Tests
{
    /// <summary>
    /// Sharing the "working folder" collection with AddInTests keeps these tests from running
    /// alongside others that also change XDG_DATA_HOME and LocalSettings, which are process-wide.
    /// </summary>
    [Collection("working folder")]
    public class HostTests
    {
        [Fact]
        public void OutlookStartsTheAddInThroughMyAddInWhichRegistersItsSettingsStartsTheEngineAndKeepsTheLicenceRefused() => OwnDomain.Run(StartThroughMyAddIn);

        private static void StartThroughMyAddIn()
        {
            using (new AddInFolder())
            {
                // Settings left by an earlier test would otherwise be saved at Shutdown and then
                // read back at the end of this test.
                LocalSettings.Instance.Clear();
                HostAddIn.TrackEvents = false;
                var host = new Host();
                Dictionary<string, object> results = null;
                // The options menu content is fetched inside Run, and its result is kept for the
                // assertions after Run returns.
                host.Run(() => results = host.CallControl("ButtonOptionsMailTab"));

                foreach (string ribbonId in Host.RibbonIds)
                    Assert.Equal("Ribbon_Load", (string)XDocument.Parse(host.CustomUI[ribbonId]).Root.Attribute("onLoad"));
                Assert.Contains("*", host.RibbonUI.Invalidated);
                Assert.Contains("Str_ButtonOptionsMailTab-ExportSites", (string)results["getContent"]);
                // Only errors from the two callbacks this test exercised fail it; other errors the
                // host collected are tolerated.
                Assert.DoesNotContain(host.AddInErrors, error => error.StartsWith("Ribbon_Load") || error.StartsWith("GetOptionsMenuItems"));

                // Startup ran: Outlook's application handed on, the engine started, the
                // settings registered and saved at Shutdown, among them an empty licence key.
                Assert.Same(host.Application, HostAddIn.Application);
                Assert.NotNull(AddInServiceFactory.Instance.HermesManager);
                // Clearing and then loading reads back what Shutdown saved, so the assertions
                // below check stored values rather than in-memory ones.
                LocalSettings.Instance.Clear();
                LocalSettings.Instance.LoadSettings();
                // The null default tells a missing key apart from the empty key that was stored.
                Assert.Equal("", LocalSettings.Value<string>("LicenseKey", null));
                Assert.Equal("Copy", LocalSettings.Value<string>("UploadMode", null));
                Assert.False(LicenseKeyManager.Instance.IsCurrentLicenseKeyActivated());
            }
        }

        /// <summary>The receivers of a view message, as the view messenger holds them.</summary>
        private static List<ViewMessageClient> Receivers(ViewMessage message)
        {
            // The private static client list is read by reflection and filtered under a lock on
            // the list itself; ToList returns a copy, so later registrations do not change the
            // result.
            var clients = (List<ViewMessageClient>)typeof(ViewMessenger).GetField("_clients", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            lock (clients)
                return clients.Where(client => client.MessagesWanted.Contains(message)).ToList();
        }

        [Fact]
        public void TheAddInTakesItsMessagesOnOutlooksUIThreadWhereTheRibbonIsAskedAgainOnASelectionChangeAndAFolderSwitch() => OwnDomain.Run(RibbonAskedAgain);

        private static void RibbonAskedAgain()
        {
            // Each row lists control ids that must be invalidated by the message at the same
            // position in the loop below.
            var expected = new[] { new[] { "CopyAttachmentsMailTab", "ButtonCopyFileMailTab" }, new[] { "ProductRibbonTab", "ViewInBrowser2" }, new[] { "ChangeView" } };
            var invalidated = new List<List<string>>();
            // These are set inside the callback and compared only after RunOutlook returns.
            Dispatcher ui = null, ribbonReceiver = null, syncReceiver = null;
            SynchronizationContext uiContext = null, accountsContext = null;

            SignInTests.RunOutlook(host =>
            {
                ui = Dispatcher.CurrentDispatcher;
                uiContext = SynchronizationContext.Current;
                accountsContext = AddInServiceFactory.Instance.HermesManager.AccountObserver.UIContext;
                // Single fails unless exactly one folder-switch receiver is an AddIn whose ribbon
                // is this host's ribbon.
                var explorerChanged = Receivers(ViewMessage.FolderSwitchedHandler).Single(r => r.MessageHandler.Target is Galsarel.AddIn.AddIn a && a.Ribbon.Ribbon == host.Ribbon);
                var addIn = (Galsarel.AddIn.AddIn)explorerChanged.MessageHandler.Target;
                ribbonReceiver = explorerChanged.DispatchTo;
                // The sync-start receiver must belong to the same add-in's notification handler.
                syncReceiver = Receivers(ViewMessage.HandleSyncStart).Single(r => r.MessageHandler.Target == addIn.m_notification).DispatchTo;
                // What the explorer's selection change and folder switch send (021 ExplorerEventHandlers), handed to the
                // receiver as its dispatcher, WPF's, would hand them: it does not run under Mono.
                foreach (var message in new[] { new ViewMessageEventArgs(ViewMessage.ItemSelectionChanged, null),
                    new ViewMessageEventArgs(ViewMessage.FolderSwitchedHandler, null), new ViewMessageEventArgs(ViewMessage.NavigationAction, "ChangeView") })
                {
                    // Clearing before each message keeps each recorded list limited to that one
                    // message's invalidations.
                    host.RibbonUI.Invalidated.Clear();
                    explorerChanged.MessageHandler(explorerChanged, message);
                    invalidated.Add(host.RibbonUI.Invalidated.ToList());
                }
            });

            // The explorer's and the syncs' messages are taken one after another on Outlook's UI thread, where the
            // engine's account observer delivers too.
            Assert.Same(ui, ribbonReceiver);
            Assert.Same(ui, syncReceiver);
            Assert.Same(uiContext, accountsContext);
            // Assert.Subset checks that every expected id is among the invalidated ones; extra
            // invalidations do not fail the test.
            for (int i = 0; i < expected.Length; i++)
                Assert.Subset(new HashSet<string>(invalidated[i]), new HashSet<string>(expected[i]));
        }

        [Fact]
        public void AMailSentWithSendAndFileIsFiledToTheEngineFromSentItems() => OwnDomain.Run(SendAndFile);

        private static void SendAndFile()
        {
            // This is completed with the display name of the child the engine reports under the
            // Contracts folder.
            var filed = new TaskCompletionSource<string>();

            SignInTests.RunOutlook(host =>
            {
                var contracts = EngineFolders.Add(host.Application, "Contracts");
                // The engine id sits in the folder's SyncEngine storage, and it is what the add
                // notification below is matched against.
                int contractsId = (int)contracts[StorageTypes.SyncEngine].StoreItemID;
                HermesManager.Instance.ItemsObserver.AddNotification += (s, e) =>
                {
                    // Other folders' additions are ignored, and TrySetResult keeps any later
                    // notification from throwing.
                    if (e.getItem().getId() == contractsId)
                        filed.TrySetResult(e.getAddedChildItems().Single().getDisplayName().std_str());
                };
                var mail = (MailItem)host.Application.CreateItem(OlItemType.olMailItem);
                mail.To = "bob@example.com";
                mail.Subject = "Signed contract";
                // What Send & File does once the location is chosen: mark the mail, send it.
                SendPlusFileManager.Instance.WriteProperties(mail, contracts);
                mail.Send();
                // The add-in shuts down when the session ends: the filing is awaited before.
                filed.Task.Wait(TimeSpan.FromSeconds(10));
            });

            Assert.True(filed.Task.IsCompleted, "the sent mail was not filed");
            // Contains rather than Equal, because the filed name can carry more than the subject.
            Assert.Contains("Signed contract", filed.Task.Result);
        }

        [Fact]
        public void OutlooksShutdownOfTheAddInStopsTheEngine() => OwnDomain.Run(ShutdownStopsTheEngine);

        private static void ShutdownStopsTheEngine()
        {
            // Without a callback, this only starts and ends a session.
            SignInTests.RunOutlook();
            HermesManager session = AddInServiceFactory.Instance.HermesManager;

            // The one manager stays, shutting down, over its released engine: nothing after starts another.
            Assert.Same(session, HermesManager.Instance);
            Assert.True(session.IsShuttingDown);
            // The released engine rejects calls with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => session.Hermes.getServiceProviders());
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Galsarel.AddIn;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.General.Licensing;
using Galsarel.General.Messenger;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.SendPlusFile;
using Galsarel.Stubs.OutlookHost;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using OutlookPart.Tests;
using Tests;
using Xunit;

namespace AddIn.Tests
{
    [Collection("working folder")]
    public class HostTests
    {
        [Fact]
        public void OutlookStartsTheAddInThroughMyAddInWhichRegistersItsSettingsStartsTheEngineAndKeepsTheLicenceRefused() => OwnDomain.Run(StartThroughMyAddIn);

        private static void StartThroughMyAddIn()
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                HostAddIn.TrackEvents = false;
                var host = new Host();
                Dictionary<string, object> results = null;
                host.Run(() => results = host.CallControl("ButtonOptionsMailTab"));

                foreach (string ribbonId in Host.RibbonIds)
                    Assert.Equal("Ribbon_Load", (string)XDocument.Parse(host.CustomUI[ribbonId]).Root.Attribute("onLoad"));
                Assert.Contains("*", host.RibbonUI.Invalidated);
                Assert.Contains("Str_ButtonOptionsMailTab-ExportSites", (string)results["getContent"]);
                Assert.DoesNotContain(host.AddInErrors, error => error.StartsWith("Ribbon_Load") || error.StartsWith("GetOptionsMenuItems"));

                // Startup ran: Outlook's application handed on, the engine started, the
                // settings registered and saved at Shutdown, among them an empty licence key.
                Assert.Same(host.Application, HostAddIn.Application);
                Assert.NotNull(AddInServiceFactory.Instance.HermesManager);
                LocalSettings.Instance.Clear();
                LocalSettings.Instance.LoadSettings();
                Assert.Equal("", LocalSettings.Value<string>("LicenseKey", null));
                Assert.Equal("Copy", LocalSettings.Value<string>("UploadMode", null));
                Assert.False(LicenseKeyManager.Instance.IsCurrentLicenseKeyActivated());
            }
        }

        [Fact]
        public void TheCopyButtonIsEnabledForASelectedMailAndDisabledWithNothingSelected() => OwnDomain.Run(CopyButton);

        private static void CopyButton()
        {
            var enabled = new List<bool>();

            SignInTests.RunOutlook(host =>
            {
                enabled.Add((bool)host.CallControl("ButtonCopyFileMailTab")["getEnabled"]);
                MailItem mail = host.Application.CreateItem(OlItemType.olMailItem);
                mail.Save();
                ((OutlookExplorer)host.Application.ActiveExplorer()).AddToSelection(mail);
                enabled.Add((bool)host.CallControl("ButtonCopyFileMailTab")["getEnabled"]);
            });

            Assert.Equal(new[] { false, true }, enabled);
        }

        [Fact]
        public void TheRibbonIsAskedAgainOnASelectionChangeAndAFolderSwitch() => OwnDomain.Run(RibbonAskedAgain);

        private static void RibbonAskedAgain()
        {
            bool selected = false, switched = false;

            SignInTests.RunOutlook(host =>
            {
                Func<string[], bool> asked = ids => SpinWait.SpinUntil(() => ids.All(host.RibbonUI.Invalidated.ToArray().Contains), 10000);
                MailItem mail = host.Application.CreateItem(OlItemType.olMailItem);
                mail.Save();
                host.RibbonUI.Invalidated.Clear();
                ((OutlookExplorer)host.Application.ActiveExplorer()).AddToSelection(mail);
                selected = asked(new[] { "CopyAttachmentsMailTab", "ButtonCopyFileMailTab" });
                host.RibbonUI.Invalidated.Clear();
                // What the explorer's folder switch sends first: its handler can't load under Mono (it holds a WPF window).
                ViewMessenger.Broadcast(ViewMessage.FolderSwitchedHandler);
                ViewMessenger.Broadcast(ViewMessage.NavigationAction, "ChangeView");
                switched = asked(new[] { "CopyAttachmentsMailTab", "ButtonCopyFileMailTab", "ProductRibbonTab", "ViewInBrowser2", "ChangeView" });
            });

            Assert.True(selected, "not asked again on the selection change");
            Assert.True(switched, "not asked again on the folder switch");
        }

        [Fact]
        public void AMailSentWithSendAndFileIsFiledToTheEngineFromSentItems() => OwnDomain.Run(SendAndFile);

        private static void SendAndFile()
        {
            var filed = new TaskCompletionSource<string>();

            SignInTests.RunOutlook(host =>
            {
                var contracts = EngineFolders.Add(host.Application, "Contracts");
                int contractsId = (int)contracts[StorageTypes.SyncEngine].StoreItemID;
                HermesManager.Instance.ItemsObserver.AddNotification += (s, e) =>
                {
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
            Assert.Contains("Signed contract", filed.Task.Result);
        }

        [Fact]
        public void OutlooksShutdownOfTheAddInStopsTheEngine() => OwnDomain.Run(ShutdownStopsTheEngine);

        private static void ShutdownStopsTheEngine()
        {
            SignInTests.RunOutlook();
            HermesManager session = AddInServiceFactory.Instance.HermesManager;

            // The one manager stays, shutting down, over its released engine: nothing after starts another.
            Assert.Same(session, HermesManager.Instance);
            Assert.True(session.IsShuttingDown);
            Assert.Throws<InvalidOperationException>(() => session.Hermes.getServiceProviders());
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Galsarel.AddIn;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.General.Resources;
using Galsarel.Outlook;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Stubs.OutlookHost;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using Tests;
using Xunit;

namespace AddIn.Tests
{
    /// <summary>The add-in's start-up work, started by the host as Outlook starts it.</summary>
    [Collection("working folder")]
    public class StartupTests
    {
        [Fact]
        public void ASecondStartKeepsOneRowPerSetting()
        {
            using (new AddInFolder())
            {
                try
                {
                    // Like Outlook's, each start is a process of its own, with no settings in memory.
                    OwnDomain.Run(Start);
                    OwnDomain.Run(Start);

                    LocalSettings.Instance.Clear();
                    LocalSettings.Instance.LoadSettings();
                    var names = LocalSettings.Instance.Settings.LocalSetting.Select(setting => setting.Name).ToList();
                    Assert.Contains("PSTRootName", names);
                    Assert.Equal(names.Distinct().Count(), names.Count);
                }
                finally
                {
                    LocalSettings.Instance.Clear();
                }
            }
        }

        /// <summary>One start of the add-in, in the working folder the test made, ended by its shutdown.</summary>
        private static void Start()
        {
            HostAddIn.TrackEvents = false;
            new Host().Run(() => { });
            // Startup turns the tracking of Outlook's events on once its settings are registered.
            Assert.True(HostAddIn.TrackEvents, "the start did not get past registering its settings");
        }

        [Fact]
        public void ASyncedDocumentMovedOutOfTheDataFileStaysAndItsAlertGoesToTheAddInsAlertDialog() => OwnDomain.Run(DataFileAlert);

        /// <summary>
        /// The data file refuses to let a synced document out of its folder and raises its alert, which Startup's
        /// HookupEventHandlers sends to the add-in's alert dialog. In a host session the data file's set-up and the
        /// dialog are WPF (the content handlers use WPF's dispatcher; no notification pane loads under Mono): the
        /// data file is set up without the content handlers, and the alert is followed to the add-in's handler.
        /// </summary>
        private static void DataFileAlert()
        {
            using (new AddInFolder())
            {
                var application = new OutlookApplication();
                HostAddIn.Initialize(application);
                new AddInLocalSettings().SetupLocalSettings();
                PSTManager.Instance.Initialize(application.Session, Path.Combine(AppSettings.WorkingFolder, "Galsarel.pst"));
                var folder = (Folder)PSTManager.Instance.AccountsFolder.Folders.Add("Team");
                DocumentItem document = folder.Items.Add("IPM.Document");
                document.Subject = "Plan.docx";
                document.Save();
                var synced = new ContentItem { Name = "Plan.docx" };
                synced.Add(new PSTDocument { StoreItem = document });
                ContentManager.Instance.Add(synced);
                new Galsarel.AddIn.AddIn().HookupEventHandlers(false);
                // As the explorer's folder switch (WPF too) does for the folder it shows.
                PSTManager.Instance.SetCurrentFolder(folder);
                Delegate[] receivers = PSTManager.Instance.AlertNotification.GetInvocationList();
                var alerts = new List<string>();
                PSTManager.Instance.AlertNotification += (s, e) => alerts.Add(e.Body);

                document.Move(application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));

                Assert.Equal(1, folder.Items.Cast<object>().Count());
                Assert.Equal(new[] { AppStrings.Format("Error_MovingItemsNotSupported") }, alerts);
                Assert.Contains(receivers, handler => handler.Target is AddInNotifications && handler.Method.Name == nameof(AddInNotifications.ShowAlertTile_Handler));
            }
        }

        [Fact]
        public void StartupsResourcesAreTheHomePagesWithTheImagesTheyName()
        {
            using (new AddInFolder())
            {
                // Startup reaches SetupResources after WPF's application (not on Mono): called here as Startup does.
                typeof(Galsarel.AddIn.AddIn).GetMethod("SetupResources", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Galsarel.AddIn.AddIn(), null);

                string html = Path.Combine(AppSettings.WorkingFolder, "resources", "outlookHtml");
                string images = Path.Combine(html, "images");
                // The pages are written before the images' folder is made.
                Assert.True(SpinWait.SpinUntil(() => Directory.Exists(images), 10000));
                var named = new[] { "Root/Root.html", "Root/Root-fr.html", "Site/Site.html", "Site/Site-fr.html" }
                    .SelectMany(page => Regex.Matches(File.ReadAllText(Path.Combine(html, page)), "src=\"\\.\\./images/([^\"]+)\"").Cast<Match>())
                    .Select(image => Path.Combine(images, image.Groups[1].Value)).Distinct().ToList();
                Assert.Equal(9, named.Count);
                Assert.True(SpinWait.SpinUntil(() => named.All(File.Exists), 10000));
            }
        }
    }
}

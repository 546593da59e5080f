using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Galsarel.AddIn;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Upload;
using Galsarel.Stubs.OutlookHost;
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
                    for (int start = 0; start < 2; start++)
                    {
                        // Like Outlook's, each start begins with no settings in memory.
                        LocalSettings.Instance.Clear();
                        HostAddIn.TrackEvents = false;
                        new Host().Run(() => { });
                    }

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

        [Fact]
        public void StartupSendsTheDataFilesAndTheUploadsAlertsToTheAlertDialog()
        {
            SignInTests.RunOutlook();

            // The alert dialog itself is WPF: followed through the code.
            foreach (var alert in new[] { PSTManager.Instance.AlertNotification, UploadManager.Instance.AlertNotification })
                Assert.Contains(alert.GetInvocationList(), handler => handler.Target is AddInNotifications && handler.Method.Name == nameof(AddInNotifications.ShowAlertTile_Handler));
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

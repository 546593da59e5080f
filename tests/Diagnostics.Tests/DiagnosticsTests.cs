/*
 * Checks the logging manager's tag filtering, its forwarding of log messages and gestures to a
 * registered viewer, the analytics hit a gesture sends, and the naming rule every gesture must
 * pass. The constructor points the user data folders at a fresh temp folder, clears the settings,
 * and registers a handler that queues each log-message view message in _messages. Tests take from
 * that queue with timeouts, so a message that never arrives fails the test instead of hanging it.
 * Dispose undoes the registration, filters, log stream and settings; these are shared static
 * instances, so parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.Hermes.Interfaces;
using Galsarel.Stubs.Analytics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Diagnostics.Tests
{
    public class DiagnosticsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "diagnostics-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A blocking queue lets a test wait, with a timeout, for a message the handler adds.
        /// </summary>
        private readonly BlockingCollection<ViewMessageEventArgs> _messages = new BlockingCollection<ViewMessageEventArgs>();

        public DiagnosticsTests()
        {
            // LocalSettings.db lies in the working folder under the user's data folder: point that here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", _folder);
            LocalSettings.Instance.Clear();
            // Only messages of type VIEW_MSG_LOG_MESSAGE reach this handler.
            ViewMessenger.Register(ViewTarget.TestClassA, (s, e) => _messages.Add(e), ViewMessage.VIEW_MSG_LOG_MESSAGE);
        }

        public void Dispose()
        {
            ViewMessenger.Deregister(ViewTarget.TestClassA);
            // The logging instances outlive the test, so their stream and filters go back to their
            // defaults here.
            LoggingManager.Instance.LogStream = null;
            LoggingManager.Instance.DebugFilter = DebugTags.None;
            LocalLogger.Instance.DebugFilter = DebugTags.None;
            LocalSettings.Instance.Clear();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void MessagesPassOnlyTheConfiguredTags()
        {
            var log = new MemoryStream();
            LoggingManager.Instance.LogStream = new StreamWriter(log);
            // Two filters apply. The local logger's decides what is written, with level labels.
            // The manager's HERMES|Error lets the Error-tagged call through, but the Info-tagged
            // call matches neither filter.
            LocalLogger.Instance.DebugFilter = DebugTags.LoggingIsActive | DebugTags.ShowLevels | DebugTags.Error;
            LoggingManager.Instance.DebugFilter = DebugTags.HERMES | DebugTags.Error;

            LoggingManager.Instance.Error(DebugTags.Error, new InvalidOperationException("disk"), "upload {0} failed", 7);
            LoggingManager.Instance.Info(DebugTags.Info, "item {0} synced", 8);

            string written = Encoding.UTF8.GetString(log.ToArray());
            Assert.Contains("Error: |", written);
            // The test expects the exception's message on the line after the formatted text,
            // separated by a bare "\n".
            Assert.Contains("[Error] upload 7 failed\nException: disk", written);
            Assert.DoesNotContain("synced", written);

            ViewMessageEventArgs message;
            Assert.True(_messages.TryTake(out message, 5000));
            var hermes = (HermesLogMsg)message.Data;
            Assert.Equal(System.Diagnostics.EventLogEntryType.Error, hermes.Level);
            Assert.Contains("upload 7 failed", hermes.Message);
            // The short wait only confirms that no second message, such as the Info one, follows.
            Assert.False(_messages.TryTake(out message, 300), "the filtered message reached the viewer");
        }

        [Fact]
        public void GestureReachesTheAnalyticsCollector()
        {
            using (var collector = new AnalyticsCollector())
            {
                // The analytics URL points at the local collector, so the hit can be inspected.
                LocalSettings.Instance.AddSetting("AnalyticsUrl", "Logging", false, collector.Url, "", "Analytics collector");
                LocalSettings.Instance.AddSetting("ConsoleOrganization", "Logging", false, "Org7", "", "Last console organization identifier");

                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.UploadDragAndDropItemsSelectedX, 7));

                ViewMessageEventArgs message;
                Assert.True(_messages.TryTake(out message, 5000));
                // The X in the gesture name becomes the number padded to five digits: 7 becomes
                // "00007".
                Assert.Equal("Upload/DragAndDropItems/Selected00007", message.Data);
                Assert.True(collector.WaitForHits(1, TimeSpan.FromSeconds(10)), "no hit reached the collector");
                var hit = collector.Hits[0];
                Assert.Equal("UA-XXXXXXXX-X", hit["utmac"]);
                Assert.Equal("event", hit["utmt"]);
                Assert.Equal("Upload", hit["utmp"]);
                // The page title joins the second and third path parts with " - ".
                Assert.Equal("DragAndDropItems - Selected00007", hit["utmdt"]);
                Assert.StartsWith("5(Upload*DragAndDropItems*Selected00007)8(OutlookVersion*Tenant*Jammer*Plan)9(Outlook", hit["utme"]);
                // Org7 comes from the ConsoleOrganization setting added above.
                Assert.EndsWith("*Org7*Undefined*Undefined)", hit["utme"]);
                Assert.StartsWith("__utma=", hit["utmcc"]);
            }
        }

        [Fact]
        public void GestureWhosePathBreaksItsNameIsRefused()
        {
            // Every name the parts report passes the rule.
            foreach (Gesture.EngageGesture g in Enum.GetValues(typeof(Gesture.EngageGesture)))
                new Gesture(g);
            new Gesture(Gesture.AdminGesture.DeactivateHomePage);
            new Gesture(Gesture.UserGesture.ChangeToFolderView);

            // _gestureList is a private static array indexed by enum value, and here it is changed
            // in place.
            var list = (string[])typeof(Gesture).GetField("_gestureList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string path = list[(int)Gesture.EngageGesture.SyncFolder];
            // The trailing slash leaves an empty last path part, which the constructor refuses.
            list[(int)Gesture.EngageGesture.SyncFolder] = "Sync/Folders/";
            try
            {
                Assert.Throws<ApplicationException>(() => new Gesture(Gesture.EngageGesture.SyncFolder));
            }
            finally
            {
                // The list is static, so the original path is restored even when the assertion
                // fails, keeping later tests unaffected.
                list[(int)Gesture.EngageGesture.SyncFolder] = path;
            }
            // An index equal to the list's length is one past the last entry, and the constructor
            // refuses it.
            Assert.Throws<ApplicationException>(() => new Gesture(list.Length, -1));
        }
    }
}

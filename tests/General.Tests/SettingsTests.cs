/*
 * Drives LocalSettings, a process-wide singleton saved as LocalSettings.db under the working
 * folder, through adding, updating, typed reads, encryption, limits and reloading. Each test gets
 * a fresh temporary data folder through XDG_DATA_HOME and LOCALAPPDATA, starts from a cleared
 * store, and queues the SettingChanged broadcasts addressed to TestClassA. Parallel tests are
 * disabled for the assembly because the singleton, the environment variables and the messenger
 * registrations are shared.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace General.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID suffix gives every test its own
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "general-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The handler may run on another thread, so changes go into a thread-safe queue that the
        /// test thread blocks on.
        /// </summary>
        private readonly BlockingCollection<SettingsChangedMessage> _changes = new BlockingCollection<SettingsChangedMessage>();
        private LocalSettings Settings { get { return LocalSettings.Instance; } }

        public SettingsTests()
        {
            // The working folder (and so LocalSettings.db) lies under the user's data folder: point that here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", _folder);
            // Clearing first drops anything an earlier test left in the shared instance.
            Settings.Clear();
            ViewMessenger.Register(ViewTarget.TestClassA, (s, e) => _changes.Add((SettingsChangedMessage)e.Data), ViewMessage.SettingChanged);
        }

        public void Dispose()
        {
            // Deregistering keeps the next test's handler from sharing TestClassA with this one.
            ViewMessenger.Deregister(ViewTarget.TestClassA);
            Settings.Clear();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private SettingsChangedMessage NextChange()
        {
            SettingsChangedMessage change;
            // TryTake waits up to five seconds, so a missing broadcast fails the test instead of
            // hanging it.
            Assert.True(_changes.TryTake(out change, 5000), "no SettingChanged broadcast");
            return change;
        }

        [Fact]
        public void SavedReloadedUpdatedAndRemoved()
        {
            // Confirms the environment variables took effect, so the file written below lands in
            // the test folder.
            Assert.StartsWith(_folder, AppSettings.WorkingFolder);
            Settings.AddSetting("MaxUploads", "Settings", true, 50, 50, "Uploads at once");
            Assert.Equal("MaxUploads", NextChange().Setting);

            // An update broadcasts the change and saves the file on its own.
            Settings.UpdateSetting("MaxUploads", 20);
            var change = NextChange();
            // The change message carries values as strings: an update from 50 to 20 shows as "50"
            // and "20".
            Assert.Equal("50", change.OldValue);
            Assert.Equal("20", change.NewValue);
            Assert.True(File.Exists(Path.Combine(AppSettings.WorkingFolder, "LocalSettings.db")));

            // Clear empties only the in-memory store. LoadSettings then rebuilds from the file
            // saved by UpdateSetting, which is why 20 comes back and not the default 50.
            Settings.Clear();
            Assert.False(Settings.Exists("MaxUploads"));
            Settings.LoadSettings();
            int uploads = LocalSettings.Value<int>("MaxUploads", 0);
            Assert.Equal(20, uploads);
            // The third argument to AddSetting reads back as IsLocked and the second as Group,
            // even after the reload.
            Assert.True(Settings["MaxUploads"].IsLocked);
            Assert.Equal("Settings", Settings["MaxUploads"].Group);

            Settings.Remove("MaxUploads");
            Assert.False(Settings.Exists("MaxUploads"));
            change = NextChange();
            Assert.Equal("20", change.OldValue);
            Assert.Null(change.NewValue);
            // After Remove, the indexer throws ArgumentOutOfRangeException instead of returning
            // null.
            Assert.Throws<ArgumentOutOfRangeException>(() => Settings["MaxUploads"]);
        }

        [Fact]
        public void TypedReadsFallBackToDefaultThenToMissing()
        {
            Settings.AddSetting("UseWebView", "Settings", true, "yes", false, "Web view");
            Settings.AddSetting("UploadMode", "Settings", DayOfWeek.Friday, DayOfWeek.Monday);
            Settings.AddSetting("EngageUrl", "EngageServer", "http://127.0.0.1/", null);

            // "yes" is not read as a bool, so the result is the stored default false, not the
            // caller's true.
            bool webView = LocalSettings.Value<bool>("UseWebView", true);
            Assert.False(webView);
            // Enum values round-trip: Friday is the value, Monday the default and Sunday the
            // caller's fallback.
            DayOfWeek day = LocalSettings.Value<DayOfWeek>("UploadMode", DayOfWeek.Sunday);
            Assert.Equal(DayOfWeek.Friday, day);
            Assert.Equal("http://127.0.0.1/", LocalSettings.Value<string>("EngageUrl"));

            // A missing setting returns the caller's fallback. With a null fallback, the typed
            // read gives null.
            Assert.Equal(7, LocalSettings.Value<int>("NoSuchSetting", 7));
            Assert.Null(LocalSettings.Value<bool>("NoSuchSetting", null));
            Assert.Equal("none", LocalSettings.Value("NoSuchSetting", "none"));
        }

        [Fact]
        public void EncryptedSettingIsStoredEncryptedAndReadPlain()
        {
            Settings.AddSetting("Encrypted_host", "Private", "", null);
            Settings.UpdateSetting("Encrypted_host", "user:secret");

            // The stored Value must not contain the plain text, while both the plain and the typed
            // read return it decrypted.
            Assert.DoesNotContain("secret", Settings["Encrypted_host"].Value);
            Assert.Equal("user:secret", LocalSettings.Value("Encrypted_host"));
            Assert.Equal("user:secret", LocalSettings.Value<string>("Encrypted_host"));
        }

        [Fact]
        public void LimitsHoldWholeNumbers()
        {
            // The value is stored as "100", and an update to 0 is stored as "1", so values outside
            // the limits are held at the nearest limit.
            Settings.AddSetting("MaxItemsPerFolder", "Settings", 500, 1, 100, 100);
            Assert.Equal("100", Settings["MaxItemsPerFolder"].Value);
            Settings.UpdateSetting("MaxItemsPerFolder", 0);
            Assert.Equal("1", Settings["MaxItemsPerFolder"].Value);
        }
    }
}

using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Galsarel.AddIn;
using Galsarel.AddIn.Configuration;
using Galsarel.AddIn.Migration;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content.Attributes;
using Galsarel.Hermes.Implementation;
using Galsarel.Metadata;
using Galsarel.Outlook.Upload;
using General.Tests;
using Xunit;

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

        [Fact]
        public void ExportSitesWritesEachAccountWithItsEngineUrl()
        {
            using (var folder = new AddInFolder())
            {
                using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(AppSettings.WorkingFolder, "data.db")))
                {
                    conn.Open();
                    new SQLiteCommand("create table account(pk integer primary key, rootitemid integer);"
                        + "create table DynamicFieldInstance(FieldTargetId integer, FieldDisplayName text, StringValue text);"
                        + "insert into account values (3, 30);"
                        + "insert into DynamicFieldInstance values (30, 'remote_url', 'http://127.0.0.1/sites/team');", conn).ExecuteNonQuery();
                }
                var site = new TestItem { Name = "Team" };
                site.Attributes.Add(new AccountAttribute { SyncEngineID = 3 });
                var builtIn = new TestItem { Name = "Engage Server" };
                builtIn.Attributes.Add(new AccountAttribute { SyncEngineID = 1 });
                ContentManager.Instance.Add(site);
                ContentManager.Instance.Add(builtIn);
                try
                {
                    string path = Path.Combine(folder.Folder, "out", "Sites.xml");
                    typeof(XmlSiteConfig).Assembly.GetType("Galsarel.AddIn.Configuration.SiteExport").GetMethod("ExportSites").Invoke(null, new object[] { path });

                    var written = XmlSiteConfig.Read(path).Sites.Single();
                    Assert.Equal("Team", written.Title);
                    Assert.Equal("http://127.0.0.1/sites/team", written.Url);
                }
                finally
                {
                    ContentManager.Instance.Remove(site.ID);
                    ContentManager.Instance.Remove(builtIn.ID);
                }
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

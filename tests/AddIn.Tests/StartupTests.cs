using System.IO;
using System.Linq;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces;
using Galsarel.Stubs.OutlookHost;
using Microsoft.Office.Interop.Outlook;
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
        public void StartupAttachesTheProductDataFileOnceItsSettingsAreRegistered()
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                HostAddIn.TrackEvents = false;
                // A data file that another session of this process left attached.
                PSTManager.Instance.DetachPST();
                var host = new Host();
                try
                {
                    host.Run(() => { });

                    string pstFile = Path.Combine(AppSettings.WorkingFolder, "Galsarel.pst");
                    Store store = host.Application.Session.Stores.Cast<Store>().Single(s => s.FilePath == pstFile);
                    Assert.Equal(LocalSettings.Value("PSTRootName"), store.GetRootFolder().Name);
                    // Its system folders go into the store through ContentManagerEventHandlers, on
                    // WPF's dispatcher: followed through the code.
                }
                finally
                {
                    LocalSettings.Instance.Clear();
                }
            }
        }
    }
}

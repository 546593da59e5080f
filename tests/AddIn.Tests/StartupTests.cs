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
    }
}

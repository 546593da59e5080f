using System.Linq;
using System.Xml.Linq;
using Galsarel.AddIn;
using Galsarel.General.Configuration;
using Galsarel.Outlook.Interfaces;
using Galsarel.Stubs.OutlookHost;
using Xunit;

namespace AddIn.Tests
{
    [Collection("working folder")]
    public class HostTests
    {
        [Fact]
        public void HostServesTheRibbonByIdLoadsItAndStartsTheAddInNoFurtherThanTheBusinessSwitch()
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                // The settings a previous session of the add-in leaves behind.
                LocalSettings.Instance.AddSetting("LicenseKey", "EngageServer", true, "", "", "");
                var host = new Host();
                try
                {
                    host.Start();

                    foreach (string ribbonId in Host.RibbonIds)
                        Assert.Equal("Ribbon_Load", (string)XDocument.Parse(host.CustomUI[ribbonId]).Root.Attribute("onLoad"));
                    Assert.Contains("*", host.RibbonUI.Invalidated);
                    Assert.Equal("Product Name", host.CallControl("ProductRibbonGroupMailTab")["getLabel"]);
                    Assert.Empty(host.CallbackErrors);

                    // The business switch is off: Startup stops at it, so nothing was bootstrapped
                    // and the host application was never handed to the add-in.
                    Assert.Null(AddInServiceFactory.Instance.HermesManager);
                    Assert.Null(HostAddIn.Application);
                }
                finally
                {
                    host.Stop();
                    LocalSettings.Instance.Clear();
                }
            }
        }
    }
}

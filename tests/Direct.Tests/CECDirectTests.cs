/*
 * Checks that reading AllowOverride on a cleared configuration downloads the configuration once
 * from the fixture's listener, sends the stored auth cookies with it, and exposes the parsed
 * sites. The listener answers only the configuration path, so every other request gets a 404.
 */
using System.Collections.Generic;
using System.Linq;
using Galsarel.Direct.CEC;
using Galsarel.General.Configuration;
using Xunit;

namespace Direct.Tests
{
    public class CECDirectTests
    {
        [Fact]
        public void ConfigurationDownloadedWithCookiesCachedAndPolicyRead()
        {
            using (var fixture = new Fixture())
            {
                // The JSON holds a single policy, allowadminpolicytooverride, with the value
                // "TRUE", which the AllowOverride assertion depends on, plus empty sites and
                // streams arrays.
                fixture.Server.Answer = r => r.PathAndQuery == "/v1/user/configuration"
                    ? "{\"policies\":[{\"name\":\"allowadminpolicytooverride\",\"values\":[{\"value\":\"TRUE\"}]}],\"sites\":[],\"streams\":[]}" : null;
                LocalSettings.Instance.AddSetting("EngageUrl", "Engage", fixture.Server.Url + "/", "Engage server");
                // Never: the configuration once read stays.
                LocalSettings.Instance.AddSetting("SyncInterval", "Sync", -1, "Sync interval");
                CECDirect.Instance.Configuration = null;
                // The expected Cookie header "session=s1;org=o2;" keeps this insertion order and
                // ends each pair with a semicolon.
                CECDirect.Instance.AuthCookies = new Dictionary<string, string> { { "session", "s1" }, { "org", "o2" } };

                Assert.True(CECDirect.Instance.AllowOverride);
                Assert.Empty(CECDirect.Instance.Configuration.sites);

                var downloads = fixture.Server.Requests.Where(r => r.PathAndQuery == "/v1/user/configuration").ToList();
                Assert.Single(downloads);
                Assert.Equal("session=s1;org=o2;", downloads[0].Headers["Cookie"]);
                // Clearing the singleton's configuration again keeps the downloaded one from
                // reaching later tests.
                CECDirect.Instance.Configuration = null;
            }
        }
    }
}

/*
 * Tests the SharePoint direct client against a local test server and a data.db seeded with one
 * site's sign-in cookies. The search test drives the client only through ViewMessenger: it
 * broadcasts EvaluateDocuments, waits for SearchDocsResult broadcasts, and then checks the query,
 * headers and cookies the server received. The other tests call the instance directly: one
 * change-token check goes by the server's answer, one by a time rule, and one test splits a
 * stored, encrypted credential.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Galsarel.Direct.SharePoint;
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Xunit;

namespace Direct.Tests
{
    public class SharePointDirectTests
    {
        // The engine keeps the site's sign-in cookies in data.db; a flag without '=' stands among them.
        private static Fixture SharePointSite()
        {
            // The stored cookie string holds a value with a second '=' in it, so the search test
            // can check that rtFa=x=y reaches the Cookie header whole.
            var fixture = new Fixture(Fixture.Schema, "insert into DynamicFieldInstance (FieldDisplayName, FieldType, StringValue) values "
                + "('http://127.0.0.1', 'CookiesValue', 'FedAuth=abc; HttpOnly; rtFa=x=y')");
            fixture.Server.Headers.Add("MicrosoftSharePointTeamServices", "15.0.0.4420");
            return fixture;
        }

        /// <summary>
        /// Builds one result cell as JSON by plain concatenation: the value is turned into text, so
        /// Cell("Size", 42) gives "42". Nothing is escaped, so keys and values must not contain
        /// quotes.
        /// </summary>
        private static string Cell(string key, object value)
        {
            return "{\"Key\":\"" + key + "\",\"Value\":\"" + value + "\"}";
        }

        [Fact]
        public void SearchSendsDigestAndCookiesAndBroadcastsResultsInTheLocation()
        {
            using (var fixture = SharePointSite())
            {
                string site = fixture.Server.Url + "/sites/team";
                // Only the first row's path lies under the searched location /Docs; the second
                // lies under /Other, so exactly one result must be broadcast, which the 500 ms
                // TryTake below checks.
                fixture.Server.Answer = r => r.PathAndQuery.StartsWith("/sites/team/_api/contextinfo") ? Listener.ContextInfo
                    : r.PathAndQuery.StartsWith("/sites/team/_api/search/query") ? "{\"d\":{\"query\":{\"PrimaryQueryResult\":{\"RelevantResults\":{\"Table\":{\"Rows\":{\"results\":["
                        + "{\"Cells\":{\"results\":[" + Cell("Title", "Plan") + "," + Cell("Path", site + "/Docs/Plan.docx") + "," + Cell("Size", 42) + "," + Cell("IsContainer", "false") + "]}},"
                        + "{\"Cells\":{\"results\":[" + Cell("Title", "Other") + "," + Cell("Path", site + "/Other/Plan.docx") + "]}}]}}}}}}}" : "";
                var results = new BlockingCollection<NewSearchResultArgs>();
                // ViewMessenger registrations are global, so the finally block deregisters this
                // one even when an assertion fails.
                ViewMessenger.Register(ViewTarget.DocSearchView, (s, e) => results.Add((NewSearchResultArgs)e.Data), ViewMessage.SearchDocsResult);
                try
                {
                    Assert.NotNull(SharePointDirect.Instance); // registers it for messages, as the add-in's start does
                    ViewMessenger.Broadcast(ViewMessage.EvaluateDocuments, new SearchCommandArgs { SearchJobId = "j1", SiteUrl = site,
                        LocationUrl = site + "/Docs", SearchValue = "plan #2 R&D's", PageNumber = 1 }, ViewTarget.SharePointDirect);

                    NewSearchResultArgs result;
                    Assert.True(results.TryTake(out result, 10000));
                    Assert.Equal("Plan", result.Title);
                    Assert.Equal(site + "/Docs/Plan.docx", result.Path);
                    Assert.Equal("42", result.Size);
                    Assert.False(results.TryTake(out result, 500));
                }
                finally
                {
                    ViewMessenger.Deregister(ViewTarget.DocSearchView);
                }

                var search = fixture.Server.Requests.Single(r => r.PathAndQuery.Contains("/_api/search/query"));
                // PageNumber 1 with a row limit of 30 gives startrow 30. The apostrophe in R&D's
                // is doubled inside the quoted query text, and IsDocument:true plus a Path:
                // restriction to the location are appended to it.
                Assert.Contains("rowlimit=30&startrow=30&querytext='plan #2 R&D''s IsDocument:true Path:\"" + site + "/Docs\"'", search.PathAndQuery);
                Assert.Equal("application/json;odata=verbose", search.Headers["Accept"]);
                // The search must carry the digest that the contextinfo call answered.
                Assert.Equal("0xD1,14 Dec 2026", search.Headers["X-RequestDigest"]);
                Assert.Contains("FedAuth=abc", search.Headers["Cookie"]);
                Assert.Contains("rtFa=x=y", search.Headers["Cookie"]);
            }
        }

        [Fact]
        public void ChangeTokenReportedInvalidByTheServer()
        {
            using (var fixture = SharePointSite())
            {
                string site = fixture.Server.Url + "/sites/team";
                // Only the request whose body holds the token ending in 9 gets an InvalidToken
                // change back; any other token gets an empty change list and counts as valid.
                fixture.Server.Answer = r => r.PathAndQuery.EndsWith("/_api/contextinfo") ? Listener.ContextInfo
                    : r.Body.Contains("'1;3;ab-cd;5;9'") ? "<Changes><Id ChangeType=\"InvalidToken\"/></Changes>" : "<Changes/>";

                Assert.True(SharePointDirect.Instance.IsSharePointChangeTokenValid(site, "{ab-cd}", "1;3;ab-cd;5;8"));
                Assert.False(SharePointDirect.Instance.IsSharePointChangeTokenValid(site, "{ab-cd}", "1;3;ab-cd;5;9"));
                var call = fixture.Server.Requests.Last();
                // The list id "{ab-cd}" reaches the URL without its braces and upper-cased, inside
                // guid'...'.
                Assert.Equal("/sites/team/_api/web/lists(guid'AB-CD')/getListItemChangesSinceToken", call.PathAndQuery);
                Assert.Equal("0xD1,14 Dec 2026", call.Headers["X-RequestDigest"]);
            }
        }

        [Fact]
        public void ChangeTokenExpiresThirtyDaysAfterItsTime()
        {
            // The token's fourth field holds the creation ticks. Validity runs up to, but not
            // including, creation plus 30 days: one tick earlier is valid, the exact limit is not.
            long created = new DateTime(2026, 1, 1).Ticks;
            string token = "1;3;ab-cd;" + created + ";9";
            var sharePoint = SharePointDirect.Instance;
            Assert.True(sharePoint.IsSharePointChangeTokenValidByTimeLimit("", "AB-CD", token, created + TimeSpan.FromDays(30).Ticks - 1));
            Assert.False(sharePoint.IsSharePointChangeTokenValidByTimeLimit("", "AB-CD", token, created + TimeSpan.FromDays(30).Ticks));
            // A list id that differs from the token's third field fails even at creation time,
            // while "AB-CD" matched "ab-cd" above regardless of case.
            Assert.False(sharePoint.IsSharePointChangeTokenValidByTimeLimit("", "EF-01", token, created));
        }

        [Fact]
        public void StoredCredentialIsDecrypted()
        {
            using (new Fixture())
            {
                // As the account observer stores them.
                LocalSettings.Instance.AddSetting("Encrypted_intranet", "AccountInfo", "", "Extra account information", false);
                // The value is stored encrypted, and only its first "::::" separates user from
                // password, so "user::::pa::::ss" gives "user" and "pa::::ss".
                LocalSettings.Instance.UpdateSetting("Encrypted_intranet", "user::::pa::::ss", false, false);
                Assert.NotEqual("user::::pa::::ss", LocalSettings.Instance["Encrypted_intranet"].Value);
                var credential = SharePointDirect.Instance.GetNetworkCredential("intranet");
                Assert.Equal("user", credential.UserName);
                Assert.Equal("pa::::ss", credential.Password);
            }
        }
    }
}

/*
 * Checks HermesDirect's queries against a small engine database that Fixture builds from Data. The
 * data holds an account rooted at a site, a list with two folders and a document, a location on
 * one folder pinned to the Recents stream, a view grouped by Status, and a field's display name.
 * Each test builds its own fixture, so the writes in the last test reach no other test.
 */
using System.Collections.Generic;
using Galsarel.Direct.Hermes;
using Xunit;

namespace Direct.Tests
{
    public class HermesDirectTests
    {
        // Site 1 > list 2 (Docs) > folders 3 (A, synced location, pinned to Recents) and 4 (B), document 5 in Docs.
        private const string H = "http://h/sites/team";
        /// <summary>
        /// Schema comes first so that the tables exist before the inserts that follow.
        /// </summary>
        private static readonly string[] Data =
        {
            Fixture.Schema,
            "insert into account values (7, 1);",
            "insert into DynamicItem values (1, 0, 'site'), (2, 1, 'list'), (3, 2, 'folder'), (4, 2, 'folder'), (5, 2, 'document');",
            "insert into DynamicFieldInstance (FieldTargetId, FieldDisplayName, StringValue) values (1, 'remote_url', '" + H + "'), (2, 'remote_url', '" + H + "/Docs'),"
                + " (3, 'remote_url', '" + H + "/Docs/A'), (4, 'remote_url', '" + H + "/Docs/B'), (5, 'remote_url', '" + H + "/Docs/My%20File.docx'), (5, 'Id', '12'),"
                + " (2, 'GUID', '{ab-cd}'), (3, 'Status', 'Open'), (4, 'Status', '1;#Red;#2;#Blue');",
            "insert into Location values (10, 3, 0), (11, 1, 1);",
            "insert into ItemStream values (20, 'Recents');",
            "insert into LocationPin values (10, 20);",
            "insert into View values (30, 2, cast('{\"Query\":{\"GroupBy\":{\"Collapse\":\"FALSE\",\"FieldRef\":{\"Name\":\"Status\",\"Ascending\":\"FALSE\"}}}}' as blob));",
            "insert into Field values (2, 'Status', 'State');",
        };

        [Fact]
        public void UrlsAndStreamLocationsReadFromTheEngineDatabase()
        {
            using (new Fixture(Data))
            {
                var hermes = HermesDirect.Instance;
                // Account 7 has rootitemid 1, and item 1's remote_url is H.
                Assert.Equal(H, hermes.GetAccountUrl(7));
                Assert.Equal(new[] { H + "/Docs/A" }, hermes.GetStreamLocationUrls());
                Assert.Equal(new Dictionary<int, int> { { 10, 3 } }, hermes.GetRecentsStreamLocationIds());
                // The stored '{ab-cd}' comes back without its braces and in upper case.
                Assert.Equal("AB-CD", hermes.GetListGuid(2));
                // Docs holds location A; B is no ancestor of it, only its sibling.
                Assert.True(hermes.IsItemInThePathOfAStreamLocation(2, false));
                Assert.False(hermes.IsItemInThePathOfAStreamLocation(4, false));
                // With true, folder B counts as being in the path even though it is only a sibling
                // of location A.
                Assert.True(hermes.IsItemInThePathOfAStreamLocation(4, true));
                Assert.Equal("State", hermes.GetDisplayNameFromFieldName(3, "Status"));
            }
        }

        [Fact]
        public void FolderGroupingFollowsTheViewDefinition()
        {
            using (new Fixture(Data))
            {
                // The entry joins the display name "State", the field name "Status" and two
                // "false" flags with '|'. In the view JSON, both Collapse and Ascending are
                // "FALSE".
                Assert.Equal(new[] { "State|Status|false|false" }, HermesDirect.Instance.GetPropertiesForViewGroupBy(30));
                var grouping = HermesDirect.Instance.GetFolderGrouping(new List<int> { 3, 4 }, 30);
                Assert.Equal(new[] { "Open" }, grouping[3]);
                // The stored multi-value "1;#Red;#2;#Blue" comes back as "Red,Blue", with only the
                // names kept.
                Assert.Equal(new[] { "Red,Blue" }, grouping[4]);
            }
        }

        [Fact]
        public void CookiesRemoteUrlsAndPendingEditsWritten()
        {
            using (new Fixture(Data))
            {
                var hermes = HermesDirect.Instance;
                hermes.SetCookiesIndb(H, "a=1");
                hermes.SetCookiesIndb(H + "/other", "a=2");
                // The cookie stored for H + "/other" is the one returned for H + "/Docs", so the
                // second write decides the result.
                Assert.Equal("a=2", hermes.GetAccountcookies(H + "/Docs"));

                var edit = new ItemPendingRemoteEdit(2, "My File.docx");
                // The edit is passed by ref and filled from document 5, whose Id field is 12, with
                // its list's URL (item 2's) as RemoteListUrl.
                Assert.True(hermes.UpdatePendingRemoteEditInfo(ref edit));
                Assert.Equal(12, edit.RemoteID);
                Assert.Equal(H + "/Docs", edit.RemoteListUrl);

                int pk;
                // The pk returned through out identifies the row that UpdateRemoteUrlForItem then
                // changes, and GetItemUrl(4) reads back the new URL.
                Assert.Equal(H + "/Docs/B", hermes.GetRemoteUrlForItem(4, out pk));
                Assert.True(hermes.UpdateRemoteUrlForItem(pk, H + "/Docs/C"));
                Assert.Equal(H + "/Docs/C", hermes.GetItemUrl(4));
            }
        }
    }
}

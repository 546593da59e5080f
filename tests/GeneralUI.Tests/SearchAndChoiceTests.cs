using System.Linq;
using Galsarel.General.MessengerArgs;
using Galsarel.General.UI.Classes;
using Galsarel.General.UI.Configuration.TypeVM;
using Xunit;

namespace GeneralUI.Tests
{
    /// <summary>
    /// The parts of 006 that run without WPF: a search hit as the result list shows it, and the
    /// selection model of a choice setting.
    /// </summary>
    public class SearchAndChoiceTests
    {
        [Fact]
        public void SearchHitShowsFileFolderAndPlainSummary()
        {
            var hit = new SearchResultViewModel(new NewSearchResultArgs
            {
                SiteUrl = "/sites/a",
                Path = "/sites/a/Docs/Q1/r.pdf",
                HitHighlightedSummary = "a<c0>b</c0><ddd/>c &amp; &lt;c0&gt;",
            });
            Assert.Equal("r.pdf", hit.Filename);
            Assert.Equal("Docs/Q1", hit.DisplayPath);
            Assert.Equal("ab\r\nc & <c0>", hit.HitHighlightedSummary);

            // A folder outside the site keeps no display path; a blank summary shows none.
            var outside = new SearchResultViewModel(new NewSearchResultArgs { SiteUrl = "/sites/b", Path = "/sites/a/r.pdf", HitHighlightedSummary = "<ddd/>" });
            Assert.Equal("r.pdf", outside.Filename);
            Assert.Null(outside.DisplayPath);
            Assert.Null(outside.HitHighlightedSummary);
        }

        [Fact]
        public void ChoiceSelectionKeepsEveryValueGiven()
        {
            var nodes = new ChoiceNodeList
            {
                new ChoiceNode("SyncInterval", "5", "300"),
                new ChoiceNode("SyncInterval", "15", "900"),
                new ChoiceNode("SyncInterval", "30", "1800"),
            };
            nodes.Selected = new ChoiceNodeList { new ChoiceNode("", "", "300"), new ChoiceNode("", "", "1800") };
            Assert.Equal(new[] { "300", "1800" }, nodes.Selected.Select(n => n.Value));
            Assert.True(nodes[2].IsChanged);

            nodes.Selected = new ChoiceNodeList { new ChoiceNode("", "", "900") };
            Assert.Equal(new[] { "900" }, nodes.Selected.Select(n => n.Value));
            Assert.False(nodes[0].IsChanged);
        }
    }
}

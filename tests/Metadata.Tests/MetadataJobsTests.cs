using Galsarel.Metadata;
using Xunit;

namespace Metadata.Tests
{
    /// <summary>
    /// What of 008 loads without WPF: the name offered on a name conflict. The field editors
    /// (MDTypeBase holds Visibility and GridLength fields), the add-site model (ContentVM holds
    /// UserControls) and the field-type registry (IMetadataType returns a UserControl) need
    /// PresentationCore/PresentationFramework, which Mono does not have.
    /// </summary>
    public class MetadataJobsTests
    {
        [Fact]
        public void NextFileNameCountsUpATrailingNumberElseAddsTwo()
        {
            Assert.Equal("report-4", NameConflictEditor.GetNextFileName("report-3"));
            Assert.Equal("report-2", NameConflictEditor.GetNextFileName("report"));
            Assert.Equal("my-file-2", NameConflictEditor.GetNextFileName("my-file"));
        }
    }
}

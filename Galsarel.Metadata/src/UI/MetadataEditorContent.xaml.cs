using System.Windows.Controls;

namespace Galsarel.Metadata.UI
{
    /// <summary>One item's metadata editor; its DataContext is a MetadataEditorContentVM.</summary>
    public partial class MetadataEditorContent : UserControl
    {
        public MetadataEditorContent()
        {
            InitializeComponent();
        }
    }
}

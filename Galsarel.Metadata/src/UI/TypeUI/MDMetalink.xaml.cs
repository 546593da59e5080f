using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a metalink field; its DataContext is the field's view model.</summary>
    public partial class MDMetalink : UserControl
    {
        public MDMetalink()
        {
            InitializeComponent();
        }
    }
}

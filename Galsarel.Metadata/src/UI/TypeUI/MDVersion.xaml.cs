using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a version field; its DataContext is the field's view model.</summary>
    public partial class MDVersion : UserControl
    {
        public MDVersion()
        {
            InitializeComponent();
        }
    }
}

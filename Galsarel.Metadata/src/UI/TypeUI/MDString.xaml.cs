using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a string field; its DataContext is the field's view model.</summary>
    public partial class MDString : UserControl
    {
        public MDString()
        {
            InitializeComponent();
        }
    }
}

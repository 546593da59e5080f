using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a boolean field; its DataContext is the field's view model.</summary>
    public partial class MDBoolean : UserControl
    {
        public MDBoolean()
        {
            InitializeComponent();
        }
    }
}

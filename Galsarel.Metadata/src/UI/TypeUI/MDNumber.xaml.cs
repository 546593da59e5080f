using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a number field; its DataContext is the field's view model.</summary>
    public partial class MDNumber : UserControl
    {
        public MDNumber()
        {
            InitializeComponent();
        }
    }
}

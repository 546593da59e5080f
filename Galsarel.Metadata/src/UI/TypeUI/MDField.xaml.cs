using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a field field; its DataContext is the field's view model.</summary>
    public partial class MDField : UserControl
    {
        public MDField()
        {
            InitializeComponent();
        }
    }
}

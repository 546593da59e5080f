using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a datetime field; its DataContext is the field's view model.</summary>
    public partial class MDDateTime : UserControl
    {
        public MDDateTime()
        {
            InitializeComponent();
        }
    }
}

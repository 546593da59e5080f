using System.Windows.Controls;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>The editor of a int field; its DataContext is the field's view model.</summary>
    public partial class MDInt : UserControl
    {
        public MDInt()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration
{
    /// <summary>
    /// Interaction logic for lsboolean.xaml
    /// </summary>
    public partial class LSBoolean : UserControl
    {
        public LSBoolean()
        {
            InitializeComponent();
        }
    }
}

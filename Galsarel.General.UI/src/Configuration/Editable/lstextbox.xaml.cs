using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration.Editable.UI
{
    /// <summary>
    /// Interaction logic for lstextbox.xaml
    /// </summary>
    public partial class LSTextBox : UserControl
    {
        public LSTextBox()
        {
            InitializeComponent();
        }
    }
}

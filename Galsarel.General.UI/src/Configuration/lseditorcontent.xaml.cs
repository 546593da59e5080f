using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration
{
    /// <summary>
    /// Interaction logic for lseditorcontent.xaml: lists the Fields of its LSEditorContentVM.
    /// </summary>
    public partial class LSEditorContent : UserControl
    {
        public LSEditorContent()
        {
            InitializeComponent();
        }
    }
}

using Galsarel.General.UI.Configuration.PanelVM;
using System.Windows;

namespace Galsarel.General.Configuration.UI
{
    /// <summary>
    /// The settings editor window: shows the editable settings of an LSEditorPanelVM. OK saves
    /// them and closes with a true dialog result; Cancel closes without saving.
    /// </summary>
    public partial class LSEditor : Window
    {
        private readonly LSEditorPanelVM m_vm = new LSEditorPanelVM();

        public LSEditor()
        {
            InitializeComponent();
            this.DataContext = m_vm;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            m_vm.SaveAll();
            this.DialogResult = true;
        }
    }
}

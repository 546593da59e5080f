using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using System.Windows;

namespace Galsarel.Outlook.UI.SyncConflicts
{
    /// <summary>
    /// Interaction logic for SyncConflictsDialog.xaml
    /// </summary>
    public partial class SyncConflictsDialog : Window
    {
        /// <summary>
        /// The view binds the names of its view model (021 SyncConflictsDialogVM) and of each
        /// conflict; no DataContext is set here: the view model's Show sets itself.
        /// </summary>
        public SyncConflictsDialog()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}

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
        /// The list binds SyncConflicts, but no DataContext is set here, so the caller must supply
        /// one.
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

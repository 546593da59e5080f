using System.Windows;

namespace Galsarel.Metadata.UI
{
    /// <summary>The name conflict dialog; its DataContext is the NameConflictEditor's panel model.</summary>
    public partial class NameConflictPanel : Window
    {
        public NameConflictPanel()
        {
            InitializeComponent();
        }
    }
}

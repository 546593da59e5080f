using System.Windows;

namespace Galsarel.Metadata.UI
{
    /// <summary>The add-site dialog; its DataContext is an AddSitePanelVM.</summary>
    public partial class AddSitePanel : Window
    {
        public AddSitePanel()
        {
            InitializeComponent();
        }

        /// <summary>Hides the indicator shown while the address is checked.</summary>
        public void ClearConnectionIndicator()
        {
            ConnectionIndicator.Visibility = Visibility.Collapsed;
        }
    }
}

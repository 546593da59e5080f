using System.Windows.Controls;

namespace Galsarel.Notifications.UI
{
    /// <summary>
    /// The view of a notification pane: its tiles' views in a list laid out in the pane's
    /// Orientation. The pane that hosts it sets itself as the DataContext.
    /// </summary>
    public partial class NotificationPaneUI : UserControl
    {
        public NotificationPaneUI()
        {
            InitializeComponent();
        }
    }
}

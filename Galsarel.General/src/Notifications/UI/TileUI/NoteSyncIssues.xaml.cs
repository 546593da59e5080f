using System.Windows.Controls;

namespace Galsarel.Notifications.UI.TileUI
{
    /// <summary>
    /// The sync pane tile that shows how many sync conflicts there are; clicking it runs the tile's Button1Command.
    /// </summary>
    public partial class NoteSyncIssues : UserControl
    {
        public NoteSyncIssues()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace Galsarel.Notifications.UI.TileUI
{
    /// <summary>
    /// The plain tile view: icon, title, text, progress and up to two buttons, bound to its tile.
    /// </summary>
    public partial class NoteTile : UserControl
    {
        public NoteTile()
        {
            InitializeComponent();
        }
    }
}

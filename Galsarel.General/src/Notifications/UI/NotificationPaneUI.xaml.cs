using System;
using System.Windows.Controls;
using System.Windows.Data;
using Galsarel.Notifications.Interfaces;

namespace Galsarel.Notifications.UI
{
    /// <summary>
    /// The view of a notification pane: its tiles' views in a list laid out in the pane's
    /// Orientation, or only the first tile while the pane is SingleTile. The pane that hosts it
    /// sets itself as the DataContext.
    /// </summary>
    public partial class NotificationPaneUI : UserControl
    {
        public NotificationPaneUI()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                var pane = e.NewValue as NotificationPaneBase;
                if (pane == null)
                    return;
                var tiles = CollectionViewSource.GetDefaultView(pane.Tiles);
                tiles.Filter = tile => !pane.SingleTile || pane.Tiles.IndexOf((INotificationTile)tile) == 0;
                pane.Tiles.CollectionChanged += (o, args) => Dispatcher.BeginInvoke(new Action(tiles.Refresh));
            };
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.UI;
using Microsoft.Office.Core;

namespace Galsarel.Notifications
{
    /// <summary>
    /// A notification pane docked in Outlook as a custom task pane: its view goes into a
    /// NotificationPaneHost, added to NotificationManager.TaskPanes the first time it is shown.
    /// The task pane closed by the user hides the pane, which then raises Closed.
    /// </summary>
    public class NotificationTaskPane : NotificationPaneBase, INotificationPane, INotificationTaskPane
    {
        Microsoft.Office.Tools.CustomTaskPane m_taskPane;

        public NotificationTaskPane(UIElement view)
        {
            ViewPane = view;
            ((FrameworkElement)view).DataContext = this;
        }

        public UIElement ViewPane { get; }

        public Orientation Orientation { get; set; }

        public MsoCTPDockPosition Docking { get; set; }

        public bool WasClosedInternally { get; set; }

        public override void AdjustPane()
        {
            if (m_taskPane != null)
                m_taskPane.DockPosition = Docking;
        }

        protected override void SetHostVisible(bool visible)
        {
            // The task pane the user closed is hidden already: that close is not the add-in's.
            if (m_taskPane != null && m_taskPane.Visible == visible)
                return;
            WasClosedInternally = !visible;
            if (m_taskPane == null)
            {
                if (!visible || NotificationManager.Instance.TaskPanes == null)
                    return;
                var host = new NotificationPaneHost { Name = Name, Title = Title, TileContainer = this };
                m_taskPane = NotificationManager.Instance.TaskPanes.Add(host, Title);
                m_taskPane.VisibleChanged += (sender, e) => Visible = m_taskPane.Visible;
            }
            AdjustPane();
            m_taskPane.Visible = visible;
        }
    }
}

/*
 * Keeps the add-in's notification panes by PaneType: Add removes any pane of the same type before
 * appending, and the indexer returns the first pane of a type, or null when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.Notifications
{
    /// <summary>
    /// The add-in's notification panes, one for each PaneType; a pane added for a type that has one
    /// takes its place.
    /// </summary>
    public class NotificationPanes : INotificationPanes
    {
        public List<INotificationPane> Panes { get; } = new List<INotificationPane>();

        public INotificationPane this[PaneType type]
        {
            get { return Panes.FirstOrDefault(pane => pane.Type == type); }
        }

        public void Add(INotificationPane pane)
        {
            // Removing first replaces an earlier pane of this type; when there is none, Remove
            // gets null and List.Remove changes nothing.
            Remove(pane.Type);
            Panes.Add(pane);
        }

        public bool Contains(PaneType type)
        {
            return this[type] != null;
        }

        public void Hide(PaneType type)
        {
            // Hide and Pulse do nothing for a type without a pane, while Show reports that case as
            // false.
            if (Contains(type))
                this[type].Visible = false;
        }

        public void Remove(PaneType type)
        {
            Panes.Remove(this[type]);
        }

        public bool Show(PaneType type)
        {
            if (!Contains(type))
                return false;
            this[type].Visible = true;
            return true;
        }

        public void Pulse(PaneType type)
        {
            if (Contains(type))
                this[type].Pulse();
        }
    }
}

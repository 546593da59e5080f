using System;

namespace Galsarel.Notifications.Interfaces
{
    /// <summary>
    /// One tile of a notification pane, found in its pane by ID or by the ID of what it reports on.
    /// </summary>
    public interface INotificationTile
    {
        Guid ID { get; }

        string SourceID { get; }

        /// <summary>
        /// Seconds the tile stays shown; 0 keeps it until it is closed.
        /// </summary>
        double ShowFor { get; set; }

        /// <summary>
        /// True when the user cancelled the tile rather than confirming it.
        /// </summary>
        bool IsCancelled { get; }
    }
}

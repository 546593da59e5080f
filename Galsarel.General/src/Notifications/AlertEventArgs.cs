using System;

namespace Galsarel.Notifications.Interface
{
    /// <summary>
    /// An alert the Outlook handlers raise; the add-in shows it as an error dialog tile titled
    /// PaneTitle with Body as its text.
    /// </summary>
    public class AlertEventArgs : EventArgs
    {
        public string PaneTitle { get; set; }

        public string TileTitle { get; set; }

        public string Body { get; set; }
    }
}

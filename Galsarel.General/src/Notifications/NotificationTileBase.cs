using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications.Interfaces.Enums;

namespace Galsarel.Notifications
{
    /// <summary>
    /// The model of one tile in a notification pane: what it says, how urgent it is, how long it
    /// stays, and whether it was cancelled. A pane removes the tile when it raises Closed.
    /// </summary>
    public class NotificationTileBase : INotificationTile, INotifyPropertyChanged
    {
        /// <summary>
        /// The tile's view; a subclass may set it, else TileView makes the plain one.
        /// </summary>
        protected object m_tileView;

        string m_title;
        string m_body;
        double m_showFor;
        NoteUrgency m_urgency = NoteUrgency.Normal;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised once, when the tile is closed by a button, by its ShowFor running out, or by its pane.
        /// </summary>
        public event EventHandler Closed;

        public Guid ID { get; } = Guid.NewGuid();

        public string SourceID { get; set; }

        public string Name { get; set; }

        public string Title { get { return m_title; } set { Set(ref m_title, value); } }

        public string Body { get { return m_body; } set { Set(ref m_body, value); } }

        public NoteUrgency Urgency { get { return m_urgency; } set { Set(ref m_urgency, value); } }

        /// <summary>
        /// Seconds the tile stays shown; 0 keeps it until it is closed. A change restarts the countdown.
        /// </summary>
        public double ShowFor
        {
            get { return m_showFor; }
            set { m_showFor = value; ShownSince = DateTime.UtcNow; OnPropertyChanged("ShowFor"); }
        }

        /// <summary>
        /// When the ShowFor countdown began.
        /// </summary>
        public DateTime ShownSince { get; private set; } = DateTime.UtcNow;

        public bool IsCancelled { get; private set; }

        public bool IsClosed { get; private set; }

        public string Button1Label { get; set; }

        /// <summary>
        /// The second button shows only when it has a label.
        /// </summary>
        public string Button2Label { get; set; }

        public ICommand Button1Command { get; set; }

        public ICommand Button2Command { get; set; }

        public object TileView
        {
            get { return m_tileView ?? (m_tileView = new UI.TileUI.NoteTile { DataContext = this }); }
        }

        /// <summary>
        /// Closes the tile; cancelled is true when the user turned it down, or no one answered it
        /// (its ShowFor ran out, or its window closed), rather than a button closing it as answered.
        /// </summary>
        public void Close(bool cancelled)
        {
            if (IsClosed)
                return;
            IsClosed = true;
            IsCancelled = cancelled;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Galsarel.General.Configuration;
using Galsarel.Notifications.Interfaces;

namespace Galsarel.Notifications
{
    /// <summary>
    /// What every notification pane does with its tiles, whatever hosts it: keeps them in order,
    /// finds them by ID or source ID, removes a tile when it closes, closes a tile whose ShowFor has
    /// run out, and hides the pane when the last tile goes if HideWhenEmpty. Changes to the tiles
    /// run on the thread that made the pane (the UI thread), as the pane's view is bound to them.
    /// The Outlook task pane and the dialog window add the host (Galsarel.Outlook.UI).
    /// </summary>
    public abstract class NotificationPaneBase
    {
        readonly SynchronizationContext m_context = SynchronizationContext.Current;
        Timer m_timer;
        bool m_visible;

        protected NotificationPaneBase()
        {
            StartTimers();
        }

        public event EventHandler Opened;

        public event EventHandler Closed;

        public string Name { get; set; }

        public string Title { get; set; }

        public PaneType Type { get; set; }

        public bool SingleTile { get; set; }

        public double Height { get; set; }

        public double Width { get; set; }

        public double ShowFor { get; set; }

        public bool HideWhenEmpty { get; set; }

        public bool Modal { get; set; }

        public ObservableCollection<INotificationTile> Tiles { get; } = new ObservableCollection<INotificationTile>();

        /// <summary>
        /// Showing or hiding the pane raises Opened or Closed once per change.
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible == value)
                    return;
                m_visible = value;
                OnUI(() => SetHostVisible(value));
                (value ? Opened : Closed)?.Invoke(this, EventArgs.Empty);
            }
        }

        public INotificationTile this[Guid id]
        {
            get { return Tiles.ToArray().FirstOrDefault(t => t.ID == id); }
        }

        public INotificationTile this[string sourceID]
        {
            get { return Tiles.ToArray().FirstOrDefault(t => t.SourceID == sourceID); }
        }

        public void Add(INotificationTile note)
        {
            Insert(note, false);
        }

        public void AddToTop(INotificationTile note)
        {
            Insert(note, true);
        }

        public void AddAll(ObservableCollection<INotificationTile> notes)
        {
            foreach (var note in notes)
                Add(note);
        }

        public void Remove(INotificationTile note)
        {
            var tile = note as NotificationTileBase;
            if (tile != null)
                tile.Closed -= Tile_Closed;
            OnUI(() => Tiles.Remove(note));
            if (HideWhenEmpty && Tiles.Count == 0)
                Visible = false;
        }

        public bool ContainsID(Guid id)
        {
            return this[id] != null;
        }

        public bool ContainsSourceID(string sourceID)
        {
            return this[sourceID] != null;
        }

        public void ClearAll()
        {
            foreach (var note in Tiles.ToArray())
                Remove(note);
        }

        public void StartTimers()
        {
            if (m_timer == null)
                m_timer = new Timer(state => CloseExpiredTiles(), null, 250, 250);
        }

        public void StopTimers()
        {
            m_timer?.Dispose();
            m_timer = null;
        }

        /// <summary>
        /// Closes, as cancelled (no button chose for it), each tile whose ShowFor seconds have passed.
        /// </summary>
        public void CloseExpiredTiles()
        {
            var now = DateTime.UtcNow;
            foreach (var tile in Tiles.ToArray().OfType<NotificationTileBase>())
            {
                if (tile.ShowFor > 0 && (now - tile.ShownSince).TotalSeconds >= tile.ShowFor)
                    OnUI(() => tile.Close(true));
            }
        }

        public virtual void Pulse()
        {
        }

        public virtual void AdjustPane()
        {
        }

        public void Shutdown()
        {
            StopTimers();
            ClearAll();
            Visible = false;
        }

        public void SaveSettings()
        {
            LocalSettings.Instance.UpdateSetting(Name + "Height", Height);
            LocalSettings.Instance.UpdateSetting(Name + "Width", Width);
        }

        public void LoadSettings()
        {
            Height = LocalSettings.Value<double>(Name + "Height", Height);
            Width = LocalSettings.Value<double>(Name + "Width", Width);
        }

        /// <summary>
        /// Shows or hides the host (task pane or window); runs on the pane's thread.
        /// </summary>
        protected abstract void SetHostVisible(bool visible);

        protected void OnUI(Action action)
        {
            if (m_context != null && SynchronizationContext.Current != m_context)
                m_context.Send(state => action(), null);
            else
                action();
        }

        void Insert(INotificationTile note, bool top)
        {
            var tile = note as NotificationTileBase;
            if (tile != null)
                tile.Closed += Tile_Closed;
            OnUI(() => Tiles.Insert(top ? 0 : Tiles.Count, note));
        }

        void Tile_Closed(object sender, EventArgs e)
        {
            Remove((INotificationTile)sender);
        }
    }
}

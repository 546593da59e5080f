using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows;

using Galsarel.Notifications.Interfaces;

namespace Galsarel.Outlook.Interfaces
{ 
    /// <summary>
    /// Contract for one notification surface, either inline in the task pane or a standalone
    /// window, as selected by Type.
    /// </summary>
    public interface INotificationPane
    {
        /// <summary>
        /// Raised when the pane opens; listeners can pair it with Closed to track visibility.
        /// </summary>
        event EventHandler Opened;

        event EventHandler Closed;
        
        /// <summary>
        /// The name associated with this pane in the overall notification panes container.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// When a custom task pane (e.g. Outlook task pane) hosts this window this property is set by the host.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// When a synchronization task pane (e.g. Inline sync window) hosts this window this property is set by the host.
        /// </summary>
        UIElement ViewPane { get; }
        
        /// <summary>
        /// Each notification pane can have a different behavior. This enumeration defines:
        /// 1) Inline - the notifications will appear in a seperate blade on the bottom of the Outlook Task Pane
        /// 2) Window - the notifications will display in a seperate stand alone window positioned away from the Outlook Task Pane.
        /// </summary>
        PaneType Type { get; }
        
        /// <summary>
        /// When true the pane shows a single tile at a time instead of the full list.
        /// </summary>
        bool SingleTile { get; set; }

        Orientation Orientation { get; set; }
        
        bool Visible { get; set; }

        /// <summary>
        /// The height of the pane especailly useful to use to send callers desired size after initialization.
        /// </summary>
        double Height { get; set; }

        /// <summary>
        /// The width of the pane especailly useful to use to send callers desired size after initialization.
        /// </summary>
        double Width { get; set; }
        
        /// <summary>
        /// The number of seconds a pane will be shown for. Once this time expires the pane will be revealed and slowly close providing
        /// enough time for anyone reading it to quickly finish.
        /// </summary>
        double ShowFor { get; set; }
        
        /// <summary>
        /// This will make a window with zero bubbles to hide as soon as the bubbles count is 0.
        /// </summary>
        bool HideWhenEmpty { get; set; }

        /// <summary>
        /// Set to true to create a modal notification window, in which case it must respond to user input before interacting with Outlook
        /// </summary>
        bool Modal { get; set; }

        /// <summary>
        /// A list of all notification tiles currently visible inside the pane.
        /// </summary>
        ObservableCollection<INotificationTile> Tiles { get; }

        /// <summary>
        /// Looks a tile up by its Guid; the string indexer below looks it up by source ID instead,
        /// so the two keys are separate and not interchangeable.
        /// </summary>
        INotificationTile this[Guid id] { get; }
        INotificationTile this[string sourceID] { get; }
        void Add(INotificationTile note);
        /// <summary>
        /// Unlike Add, places the tile at the head of Tiles so it shows first.
        /// </summary>
        void AddToTop(INotificationTile note);
        void AddAll(ObservableCollection<INotificationTile> notes);
        void Remove(INotificationTile note);
        bool ContainsID(Guid id);
        bool ContainsSourceID(string sourceID);
        void ClearAll();
        /// <summary>
        /// StartTimers and StopTimers drive the ShowFor countdown; stop them before Shutdown so no
        /// timer fires on a pane that has been torn down.
        /// </summary>
        void StartTimers();
        void StopTimers();
        /// <summary>
        /// Draws attention to a pane that is already showing without adding any tile.
        /// </summary>
        void Pulse();
        void AdjustPane();
        void Shutdown();
        /// <summary>
        /// SaveSettings and LoadSettings persist the pane's layout, which covers at least Height,
        /// Width and Orientation.
        /// </summary>
        void SaveSettings();
        void LoadSettings();
    }
}

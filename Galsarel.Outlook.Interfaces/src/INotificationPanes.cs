/*
 * Declares a container of notification panes: Add takes a pane object, while the indexer,
 * Contains, Hide, Show, Remove and Pulse each pick a pane by its PaneType.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Runtime.CompilerServices;
using Galsarel.Notifications.Interfaces;

namespace Galsarel.Outlook.Interfaces
{
    public interface INotificationPanes
    {
        INotificationPane this[PaneType type] { get; }
        
        List<INotificationPane> Panes { get; }

        void Add(INotificationPane pane);
        
        bool Contains(PaneType type);

        void Hide(PaneType type);
        
        void Remove(PaneType type);

        bool Show(PaneType type);

        void Pulse(PaneType type);
    }
}

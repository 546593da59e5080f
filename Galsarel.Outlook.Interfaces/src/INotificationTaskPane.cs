using Microsoft.Office.Core;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Wraps an Outlook custom task pane; Docking takes the Office MsoCTPDockPosition values.
    /// </summary>
    public interface INotificationTaskPane
    {
        MsoCTPDockPosition Docking { get; set; }

        string Name { get; set; }
        
        /// <summary>
        /// When a custom task pane (e.g. Outlook task pane) hosts this window this property is set by the host.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Sets the visibility property of the window owner
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Lets close handlers tell whether the add-in hid the pane itself or the user closed it.
        /// </summary>
        bool WasClosedInternally { get; set; }

        void AdjustPane();
    }
}

using System.Windows.Controls;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Standalone window host; it can be shown non-modally through Visible or modally through
    /// ShowAsDialog.
    /// </summary>
    public interface INotificationWindowPane
    {
        /// <summary>
        /// The name associated with this pane in the overall notication panes container.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// When a sync window (e.g. PST sync window) hosts this window this property is set by the host.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// When set to true it will show the window, and when set to false it will hide it.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Outcome of the dialog, read after ShowAsDialog returns.
        /// </summary>
        bool Results { get; }

        /// <summary>
        /// Nullable, following the WPF ShowDialog convention, where null means no result was set.
        /// </summary>
        bool? ShowAsDialog();
        void AdjustPane();
    }
}

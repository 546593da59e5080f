using System.Windows;
using Microsoft.Office.Core;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Used to host custom task panes within Outlook.
    /// </summary>
    public interface IOutlookPaneHost
    {
        /// <summary>
        /// The Office custom task pane that hosts the WPF element in UI.
        /// </summary>
        CustomTaskPane TaskPane { get; set; }
        string Title { get; set; }
        UIElement UI { get; set; }
    }
}

/*
 * Describes a dialog with a title, body text and two buttons, each with its own label, command and
 * visibility flag, so either button can be hidden.
 */
using System.Windows.Input;

namespace Galsarel.Metadata.Interfaces.Interfaces
{
    /// <summary>A two-button naming dialog's model.</summary>
    public interface INameEditorWindowVM
    {
        string Title { get; set; }
        string Body { get; set; }
        string Button1Label { get; set; }
        string Button2Label { get; set; }
        ICommand Button1Command { get; set; }
        ICommand Button2Command { get; set; }
        bool Button1Visible { get; set; }
        bool Button2Visible { get; set; }
    }
}

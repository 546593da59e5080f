using System.ComponentModel;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// These items are observable (i.e. binds to charms)
    /// </summary>
    public interface IObservableItem
    {
        /// <summary>
        /// Integer identifier of the item that is bound to the charm.
        /// </summary>
        int ItemId { get; }
        string DisplayName { get; }
        string IconUri { get; }
    }
}

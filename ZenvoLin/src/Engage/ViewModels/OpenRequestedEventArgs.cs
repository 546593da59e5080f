using System;
using ZenvoLin;

namespace Engage.ViewModels{

    /// <summary>
    /// EventArgs for a request to open an item
    /// </summary>
    public class OpenRequestedEventArgs:EventArgs
    {
        /// <summary>
        /// The ICanOpen item to open
        /// </summary>
        public ICanOpen ItemToOpen { get; private set; }

        /// <summary>
        /// Creates a new OpenRequestedEventArgs object
        /// </summary>
        /// <param name="itemToOpen">The ICanOpen item</param>
        public OpenRequestedEventArgs(ICanOpen itemToOpen)
        {
            // The item is stored as given, with no null check, and the private setter keeps it
            // fixed after construction so every handler sees the same item.
            ItemToOpen = itemToOpen;
        }
    }
}

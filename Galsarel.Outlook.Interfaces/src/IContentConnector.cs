using System;

namespace Galsarel.Outlook.Interfaces
{
    /// <summary>
    /// Implementations may compute every value on each read, so callers should read once per use
    /// and not hold on to the results.
    /// </summary>
    public interface IContentConnector
    {
        //Public interface to all members expected from a storage provider for content items.
        //Allows generic handling on an item that is in a trimmed folder.

        //The connector produces IDs and Item (aka store item) on demand. Depending on how it's connected,
        //these values could be expensive to obtain. Therefore, these values should not be cached by a caller.

        Guid ProviderID { get; }
        string ProviderName { get; }
        Guid ID { get; }
        string ItemID { get; }
        string ParentID { get; }
        /// <summary>
        /// Settable, so a caller can attach or replace the underlying store item on this connector.
        /// </summary>
        object Item { get; set; }
    }
}

using System;
using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// EventArgs for a request to share an item
    /// </summary>
    public class ShareRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// The IItem to share
        /// </summary>
        public IItem ItemToShare { get; private set; }

        public ShareRequestedEventArgs(IItem itemToShare)
        {
            // Stored as passed, null included; the private setter lets handlers read the item to
            // share but never replace it.
            ItemToShare = itemToShare;
        }

    }
}

using Galsarel.General.Interfaces;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>
    /// A content item's copy held by the sync engine.
    /// </summary>
    public interface ISyncEngineItem : IStorageItem
    {
        /// <summary>
        /// The engine item; null for the system folders, which the engine does not hold.
        /// </summary>
        TItem StoreItem { get; set; }

        /// <summary>
        /// A subsite is an item that never supports adding items to it.
        /// </summary>
        bool IsSubSite { get; }

        bool HasWebView { get; set; }
    }
}

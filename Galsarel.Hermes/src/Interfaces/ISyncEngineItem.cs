using Galsarel.General.Interfaces;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>
    /// A content item's storage in the sync engine; StoreItem is its engine item (a TItem).
    /// </summary>
    public interface ISyncEngineItem : IStorageItem
    {
        TItem StoreItem { get; }

        /// <summary>
        /// A subsite is an item that never supports adding items to it.
        /// </summary>
        bool IsSubSite { get; }

        bool IsAccount { get; }

        /// <summary>The engine item's own attributes; null while no engine item is loaded.</summary>
        TItemAttributes Attributes { get; }

        bool HasWebView { get; }
    }
}

using Galsarel.General.Interfaces;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>
    /// A content item's storage in the sync engine; StoreItem is its engine item (a TItem).
    /// </summary>
    public interface ISyncEngineItem : IStorageItem
    {
        object StoreItem { get; }
    }
}

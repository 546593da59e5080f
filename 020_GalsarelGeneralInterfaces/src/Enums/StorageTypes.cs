namespace Galsarel.General.Interfaces.Enums
{
    /// <summary>
    /// Keys for StorageItems and the IContentItem indexer. Unknown comes last.
    /// </summary>
    public enum StorageTypes
    {
        SyncEngine,
        PSTDocument,
        PSTFolder,
        Unknown
    }
}

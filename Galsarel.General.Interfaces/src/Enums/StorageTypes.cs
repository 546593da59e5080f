namespace Galsarel.General.Interfaces.Enums
{
    /// <summary>
    /// Keys for StorageItems and the IContentItem indexer. Unknown comes last.
    /// A content item holds at most one storage item per slot; the other names of a slot are
    /// aliases, so an item stored under one name is found under every name of its slot.
    /// </summary>
    public enum StorageTypes
    {
        SyncEngine,
        PSTDocument,
        PSTFolder,
        Unknown,

        // The sync engine item (SyncEngineItem / ISyncEngineItem).
        Sync = SyncEngine,
        SyncEngineItem = SyncEngine,
        SyncEngineStore = SyncEngine,
        SyncEngineEverywhere = SyncEngine,
        Hermes = SyncEngine,
        HermesSync = SyncEngine,
        HermesSyncEngineItem = SyncEngine,
        Engine = SyncEngine,
        Store = SyncEngine,
        ItemStore = SyncEngine,
        Database = SyncEngine,
        Cache = SyncEngine,
        Provider = SyncEngine,
        SP15 = SyncEngine,
        SPList = SyncEngine,
        SPStore = SyncEngine,
        Community = SyncEngine,
        MailBox = SyncEngine,
        Hosting = SyncEngine,
        Remote = SyncEngine,
        Local = SyncEngine,
        LocalPST = SyncEngine,
        File = SyncEngine,

        // The Outlook document (PSTDocument / IPSTDocument).
        Document = PSTDocument,
        PstDocument = PSTDocument,
        OutlookDocument = PSTDocument,
        Attachment = PSTDocument,

        // The Outlook folder (PSTFolder / IPSTFolder).
        Outlook = PSTFolder,
        PST = PSTFolder,
        Pst = PSTFolder,
        Folder = PSTFolder,
        Storage = PSTFolder,
        PSTStorableItem = PSTFolder,
    }
}

// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): only the interfaces, members,
// events and enum values that the add-in's parts use. Outlook itself is the host program and cannot be had
// here; the working classes behind these interfaces are in OutlookObjects.cs.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Only three of Outlook's default-folder values are named here. Their numbers match Outlook's,
    /// but folders such as Outbox, Drafts or Calendar have no name in this stub.
    /// </summary>
    public enum OlDefaultFolders { olFolderDeletedItems = 3, olFolderSentMail = 5, olFolderInbox = 6 }
    public enum OlItemType { olMailItem = 0 }
    public enum OlAttachmentType { olByValue = 1 }
    public enum OlSaveAsType { olMSGUnicode = 9 }
    public enum OlUserPropertyType { olText = 1, olNumber = 3, olInteger = 20 }
    public enum OlViewType { olTableView = 0 }
    public enum OlViewSaveOption { olViewSaveOptionThisFolderOnlyMe = 1 }
    public enum OlExchangeStoreType { olNotExchange = 3 }
    public enum OlExchangeConnectionMode { olNoExchange = 0, olOffline = 100, olDisconnected = 300, olCachedDisconnected = 400, olCachedConnectedDrizzle = 600, olCachedConnectedFull = 700, olOnline = 800 }
    public enum OlPane { olPreview = 3 }
    public enum OlBodyFormat { olFormatHTML = 2 }
    /// <summary>
    /// OlImportance names no values in this stub. In Outlook, olImportanceLow, olImportanceNormal
    /// and olImportanceHigh are 0, 1 and 2, so here code can only cast numbers to it.
    /// </summary>
    public enum OlImportance { }
    /// <summary>
    /// OlSensitivity has no names in this stub, while Outlook defines olNormal, olPersonal,
    /// olPrivate and olConfidential as 0 to 3.
    /// </summary>
    public enum OlSensitivity { }
    /// <summary>
    /// OlCategoryColor is empty in this stub. In Outlook it names olCategoryColorNone as 0,
    /// followed by the numbered colours.
    /// </summary>
    public enum OlCategoryColor { }
    /// <summary>
    /// OlContextMenu is empty in this stub, unlike Outlook, which names each context-menu kind.
    /// </summary>
    public enum OlContextMenu { }
    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
    public delegate void ExplorerEvents_10_BeforeFolderSwitchEventHandler(object NewFolder, ref bool Cancel);
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_BeforeItemPasteEventHandler(ref object ClipboardContent, MAPIFolder Target, ref bool Cancel);
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void ExplorerEvents_10_ActivateEventHandler();
    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void FoldersEvents_FolderAddEventHandler(MAPIFolder Folder);
    public delegate void MAPIFolderEvents_12_BeforeFolderMoveEventHandler(MAPIFolder MoveTo, ref bool Cancel);
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_AttachmentAddEventHandler(Attachment Attachment);
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);

    public interface ApplicationEvents { }
    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
    }
    /// <summary>
    /// This interface lists only a few members. Outlook's application object also has Session,
    /// Version, Quit and more, and none of them can be called through this stub.
    /// </summary>
    public interface _Application
    {
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        dynamic CreateItem(OlItemType ItemType);
        dynamic CreateItemFromTemplate(string TemplatePath, object InFolder = null);
        NameSpace GetNamespace(string Type);
    }
    public interface Application : _Application, ApplicationEvents_11_Event { }

    public interface NameSpace
    {
        Stores Stores { get; }
        Store DefaultStore { get; }
        Recipient CurrentUser { get; }
        Categories Categories { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        void AddStore(object Store);
        void RemoveStore(MAPIFolder Folder);
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        dynamic OpenSharedItem(string Path);
    }
    public interface Stores : IEnumerable { int Count { get; } Store this[object Index] { get; } }
    public interface Store
    {
        string DisplayName { get; }
        string FilePath { get; }
        string StoreID { get; }
        OlExchangeStoreType ExchangeStoreType { get; }
        bool IsCachedExchange { get; }
        bool IsDataFileStore { get; }
        MAPIFolder GetRootFolder();
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }
    public interface Categories : IEnumerable { Category this[object Index] { get; } Category Add(string Name, object Color = null, object ShortcutKey = null); void Remove(object Index); }
    public interface Category { string Name { get; } OlCategoryColor Color { get; set; } }

    public interface Explorers : IEnumerable { int Count { get; } event ExplorersEvents_NewExplorerEventHandler NewExplorer; }
    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_BeforeFolderSwitchEventHandler BeforeFolderSwitch;
        event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_BeforeItemPasteEventHandler BeforeItemPaste;
        event ExplorerEvents_10_CloseEventHandler Close;
        event ExplorerEvents_10_ActivateEventHandler Activate;
    }
    public interface _Explorer
    {
        string Caption { get; }
        MAPIFolder CurrentFolder { get; set; }
        dynamic CurrentView { get; set; }
        Selection Selection { get; }
        bool IsPaneVisible(OlPane Pane);
        void ShowPane(OlPane Pane, bool Visible);
    }
    public interface Explorer : _Explorer, ExplorerEvents_10_Event { }
    public interface Selection : IEnumerable { int Count { get; } dynamic Parent { get; } dynamic this[object Index] { get; } }

    public interface Inspectors : IEnumerable { event InspectorsEvents_NewInspectorEventHandler NewInspector; }
    public interface InspectorEvents_10_Event { event InspectorEvents_10_CloseEventHandler Close; }
    public interface _Inspector
    {
        dynamic CurrentItem { get; }
        dynamic WordEditor { get; }
    }
    public interface Inspector : _Inspector, InspectorEvents_10_Event { }

    public interface MAPIFolderEvents_12_Event
    {
        event MAPIFolderEvents_12_BeforeFolderMoveEventHandler BeforeFolderMove;
        event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
    }
    public interface MAPIFolder
    {
        string Name { get; set; }
        string EntryID { get; }
        string StoreID { get; }
        string FolderPath { get; }
        string FullFolderPath { get; }
        Store Store { get; }
        View CurrentView { get; }
        dynamic Parent { get; }
        Folders Folders { get; }
        Items Items { get; }
        Views Views { get; }
        UserDefinedProperties UserDefinedProperties { get; }
        PropertyAccessor PropertyAccessor { get; }
        string WebViewURL { get; set; }
        bool WebViewOn { get; set; }
        void Delete();
        void MoveTo(MAPIFolder DestinationFolder);
    }
    public interface Folder : MAPIFolder, MAPIFolderEvents_12_Event { }
    public interface Folders : IEnumerable
    {
        int Count { get; }
        MAPIFolder this[object Index] { get; }
        MAPIFolder Add(string Name, object Type = null);
        event FoldersEvents_FolderAddEventHandler FolderAdd;
    }
    public interface Items : IEnumerable
    {
        dynamic this[object Index] { get; }
        dynamic Add(object Type = null);
        event ItemsEvents_ItemAddEventHandler ItemAdd;
    }
    public interface Views : IEnumerable { int Count { get; } View this[object Index] { get; } View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption); }
    public interface View { string Name { get; } string XML { get; set; } void Apply(); void Save(); }
    public interface UserDefinedProperties { UserDefinedProperty Find(string Name); UserDefinedProperty Add(string Name, OlUserPropertyType Type, object DisplayFormat = null, object Formula = null); }
    public interface UserDefinedProperty { string Name { get; } }
    public interface PropertyAccessor
    {
        dynamic GetProperty(string SchemaName);
        void SetProperty(string SchemaName, object Value);
        dynamic GetProperties(object SchemaNames);
        dynamic SetProperties(object SchemaNames, object Values);
        System.DateTime LocalTimeToUTC(System.DateTime Value);
    }

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_WriteEventHandler Write;
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        event ItemEvents_10_AttachmentAddEventHandler AttachmentAdd;
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
    }
    /// <summary>The members every stand-in item kind shares.</summary>
    public interface _OutlookItem
    {
        string EntryID { get; }
        string Subject { get; set; }
        string MessageClass { get; set; }
        string ConversationTopic { get; }
        string Categories { get; set; }
        dynamic Parent { get; }
        Attachments Attachments { get; }
        PropertyAccessor PropertyAccessor { get; }
        UserProperties UserProperties { get; }
        OlImportance Importance { get; set; }
        OlSensitivity Sensitivity { get; set; }
        Inspector GetInspector { get; }
        void Save();
        void Delete();
        dynamic Move(MAPIFolder DestFldr);
        void SaveAs(string Path, object Type = null);
        void Display(object Modal = null);
    }
    public interface _MailItem : _OutlookItem
    {
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        string BillingInformation { get; set; }
        bool DeleteAfterSubmit { get; set; }
        System.DateTime DeferredDeliveryTime { get; set; }
        MAPIFolder SaveSentMessageFolder { get; set; }
        System.DateTime ReceivedTime { get; }
        System.DateTime SentOn { get; }
        Recipients Recipients { get; }
        AddressEntry Sender { get; set; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
        string SentOnBehalfOfName { get; set; }
        void Send();
    }
    public interface MailItem : _MailItem, ItemEvents_10_Event { }
    public interface _MeetingItem : _OutlookItem
    {
        System.DateTime ReceivedTime { get; }
        System.DateTime SentOn { get; }
        Recipients Recipients { get; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
    }
    public interface MeetingItem : _MeetingItem, ItemEvents_10_Event { }
    public interface ReportItem : _OutlookItem { }
    public interface _DocumentItem : _OutlookItem { }
    public interface DocumentItem : _DocumentItem, ItemEvents_10_Event { }
    public interface AppointmentItem : _OutlookItem { }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
        Attachment this[object Index] { get; }
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }
    public interface Attachment
    {
        string DisplayName { get; set; }
        string FileName { get; }
        int Index { get; }
        OlAttachmentType Type { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
    }
    public interface AttachmentSelection : IEnumerable { }
    public interface Recipients : IEnumerable { int Count { get; } bool ResolveAll(); }
    public interface Recipient { string Name { get; } string Address { get; } AddressEntry AddressEntry { get; } PropertyAccessor PropertyAccessor { get; } }
    public interface AddressEntry { string Name { get; } string Address { get; } string Type { get; } PropertyAccessor PropertyAccessor { get; } ExchangeUser GetExchangeUser(); }
    public interface ExchangeUser { string PrimarySmtpAddress { get; } }
    public interface UserProperties : IEnumerable { UserProperty this[object Index] { get; } UserProperty Find(string Name, object Custom = null); UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null); }
    public interface UserProperty { string Name { get; } dynamic Value { get; set; } }

    public interface OutlookBarShortcut { }
    public interface PropertyPages { }
    public interface Search { }
}

// Stand-in for Outlook itself (the host program): plain classes behind the Microsoft.Office.Interop.Outlook
// interfaces, holding a session in memory (stores, folders, items, explorers with a current folder and a
// selection, inspectors) and raising the Outlook events when that state changes. Items are written to and
// read from files in a plain "Name=value" text form, not in Outlook's .msg format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using Microsoft.VisualStudio.OLE.Interop;

namespace Outlook.StandIn
{
    /// <summary>A one-based Outlook collection, indexed by position or by name.</summary>
    public class OutlookList<T> : IEnumerable where T : class
    {
        internal readonly List<T> List = new List<T>();
        readonly Func<T, string> _nameOf;

        public OutlookList(Func<T, string> nameOf = null) { _nameOf = nameOf; }

        public int Count => List.Count;

        /// <summary>
        /// A name that matches nothing gives null in this stub, whereas Outlook's own Folders
        /// collection, for one, raises an error when no folder has that name; a number outside
        /// 1..Count throws ArgumentOutOfRangeException here rather than a COM error.
        /// </summary>
        public T this[object Index] => Index is string name
            ? List.FirstOrDefault(x => string.Equals(_nameOf?.Invoke(x), name, StringComparison.OrdinalIgnoreCase))
            : List[Convert.ToInt32(Index) - 1];

        /// <summary>A copy taken under the list's lock: Outlook serves its collections on its own thread, one call at a time.</summary>
        public IEnumerator GetEnumerator()
        {
            lock (List)
                return List.ToList().GetEnumerator();
        }

        internal static Exception NotFound(string what) => new COMException(what + " could not be found.", unchecked((int)0x8004010F));
    }

    public class OutlookApplication : Application, ApplicationEvents
    {
        public OutlookApplication()
        {
            Explorers = new ExplorerList();
            Inspectors = new InspectorList();
            Session = new OutlookSession(this, "User", "user@example.com");
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        public ExplorerList Explorers { get; }
        public InspectorList Inspectors { get; }
        public OutlookSession Session { get; }
        Explorers _Application.Explorers => Explorers;
        Inspectors _Application.Inspectors => Inspectors;

        public NameSpace GetNamespace(string Type) => Session;
        public Explorer ActiveExplorer() => Explorers.Active;
        public Inspector ActiveInspector() => Inspectors.List.LastOrDefault();

        /// <summary>
        /// Every ItemType gives a mail in this stub, whereas Outlook makes an item of the kind
        /// ItemType names, such as an appointment, a contact or a task.
        /// </summary>
        public dynamic CreateItem(OlItemType ItemType) => new OutlookMailItem(Session, null);

        /// <summary>Reads an item saved with SaveAs (or a file with no such form as the body of a new mail).</summary>
        public dynamic CreateItemFromTemplate(string TemplatePath, object InFolder = null)
        {
            var item = OutlookItem.Read(Session, TemplatePath);
            item.Folder = InFolder as OutlookFolder;
            return item;
        }

        internal bool RaiseItemSend(object item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return cancel;
        }

        internal void RaiseNewMailEx(string entryId) => NewMailEx?.Invoke(entryId);
    }

    public class OutlookSession : NameSpace
    {
        readonly OutlookList<Category> _categories = new CategoryList();

        public OutlookSession(OutlookApplication application, string userName, string userAddress)
        {
            Application = application;
            CurrentUser = new OutlookRecipient(userName, userAddress);
            Stores = new StoreList();
            Stores.List.Add(new OutlookStore(this, "Outlook", Path.Combine(Path.GetTempPath(), "Outlook.pst")));
        }

        public OutlookApplication Application { get; }
        public StoreList Stores { get; }
        Stores NameSpace.Stores => Stores;
        public Store DefaultStore => Stores.List[0];
        public Recipient CurrentUser { get; }
        public Categories Categories => (Categories)_categories;
        /// <summary>The session's kind of connection: no Exchange unless a run chooses one.</summary>
        public OlExchangeConnectionMode ExchangeConnectionMode { get; set; } = OlExchangeConnectionMode.olNoExchange;

        /// <summary>Opens the data file at the path as a store; a file already open is not opened twice.</summary>
        public void AddStore(object Store)
        {
            string path = Path.GetFullPath((string)Store);
            if (Stores.List.Any(s => s.FilePath == path))
                return;
            if (!File.Exists(path))
                File.WriteAllText(path, string.Empty);
            Stores.List.Add(new OutlookStore(this, Path.GetFileNameWithoutExtension(path), path));
        }

        public void RemoveStore(MAPIFolder Folder) => Stores.List.RemoveAll(s => ((OutlookStore)s).Root == Folder && s != DefaultStore);

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => DefaultStore.GetDefaultFolder(FolderType);

        internal IEnumerable<OutlookFolder> AllFolders => Stores.List.Cast<OutlookStore>().SelectMany(s => s.Root.Tree);

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null) =>
            AllFolders.FirstOrDefault(f => f.EntryID == EntryIDFolder) ?? throw OutlookList<MAPIFolder>.NotFound("The folder");

        public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null) =>
            AllFolders.SelectMany(f => f.Items.List).Cast<OutlookItem>().FirstOrDefault(i => i.EntryID == EntryIDItem)
            ?? throw OutlookList<MAPIFolder>.NotFound("The item");

        public dynamic OpenSharedItem(string Path) => OutlookItem.Read(this, Path);

        class CategoryList : OutlookList<Category>, Categories
        {
            public CategoryList() : base(c => c.Name) { }
            public Category Add(string Name, object Color = null, object ShortcutKey = null)
            {
                var category = new OutlookCategory { Name = Name, Color = Color is OlCategoryColor c ? c : default(OlCategoryColor) };
                List.Add(category);
                return category;
            }
            public void Remove(object Index) => List.Remove(this[Index]);
        }

        class OutlookCategory : Category
        {
            public string Name { get; set; }
            public OlCategoryColor Color { get; set; }
        }
    }

    public class StoreList : OutlookList<Store>, Stores
    {
        public StoreList() : base(s => s.DisplayName) { }
    }

    public class OutlookStore : Store
    {
        static readonly Dictionary<OlDefaultFolders, string> DefaultNames = new Dictionary<OlDefaultFolders, string>
        {
            { OlDefaultFolders.olFolderInbox, "Inbox" }, { OlDefaultFolders.olFolderSentMail, "Sent Items" }, { OlDefaultFolders.olFolderDeletedItems, "Deleted Items" },
        };

        public OutlookStore(OutlookSession session, string displayName, string filePath)
        {
            Session = session;
            DisplayName = displayName;
            FilePath = filePath;
            Root = new OutlookFolder(this, null, displayName);
            foreach (var name in DefaultNames.Values)
                Root.Folders.List.Add(new OutlookFolder(this, Root, name));
        }

        public OutlookSession Session { get; }
        public OutlookFolder Root { get; }
        public string DisplayName { get; }
        public string FilePath { get; }
        /// <summary>
        /// A new StoreID is made each time a store is opened here, and folder and item EntryIDs are
        /// likewise fresh each run, while Outlook keeps the IDs of a data file's contents from
        /// session to session.
        /// </summary>
        public string StoreID { get; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public OlExchangeStoreType ExchangeStoreType => OlExchangeStoreType.olNotExchange;
        public bool IsCachedExchange => false;
        public bool IsDataFileStore => true;
        public MAPIFolder GetRootFolder() => Root;

        /// <summary>
        /// Only Inbox, Sent Items and Deleted Items exist in this stub, so any other default
        /// folder, such as the Calendar or Contacts, throws KeyNotFoundException here, where
        /// Outlook returns that folder of the store.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) => Root.Folders[DefaultNames[FolderType]];
    }

    public class OutlookFolder : Folder
    {
        public OutlookFolder(OutlookStore store, OutlookFolder parent, string name)
        {
            OwnStore = store;
            ParentFolder = parent;
            Name = name;
            Folders = new FolderList(this);
            Items = new ItemList(this);
        }

        public event MAPIFolderEvents_12_BeforeFolderMoveEventHandler BeforeFolderMove;
        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        internal OutlookStore OwnStore { get; }
        internal OutlookFolder ParentFolder { get; private set; }
        internal IEnumerable<OutlookFolder> Tree => new[] { this }.Concat(Folders.List.Cast<OutlookFolder>().SelectMany(f => f.Tree));

        public string Name { get; set; }
        public string EntryID { get; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public string StoreID => OwnStore.StoreID;
        public Store Store => OwnStore;
        public string FolderPath => (ParentFolder == null ? "\\\\" : ParentFolder.FolderPath + "\\") + Name;
        public string FullFolderPath => FolderPath;
        /// <summary>The parent folder, or the session for a store's root folder.</summary>
        public dynamic Parent => (object)ParentFolder ?? OwnStore.Session;
        public FolderList Folders { get; }
        Folders MAPIFolder.Folders => Folders;
        public ItemList Items { get; }
        Items MAPIFolder.Items => Items;
        public Views Views => _views ?? (_views = new ViewList(this));
        ViewList _views;
        public View CurrentView { get; internal set; }
        public UserDefinedProperties UserDefinedProperties { get; } = new UserDefinedPropertyList();
        public PropertyAccessor PropertyAccessor { get; } = new OutlookPropertyAccessor();
        /// <summary>The folder's home page, shown in place of its items while WebViewOn.</summary>
        public string WebViewURL { get; set; }
        public bool WebViewOn { get; set; }

        /// <summary>Moves the folder to Deleted Items; a folder already there is deleted for good.</summary>
        public void Delete()
        {
            var deleted = (OutlookFolder)OwnStore.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (ParentFolder == null || this == deleted)
                throw new COMException("This folder cannot be deleted.");
            if (Tree.Contains(deleted) || deleted.Tree.Contains(this))
                ParentFolder.Folders.List.Remove(this);
            else
                MoveTo(deleted);
        }

        public void MoveTo(MAPIFolder DestinationFolder)
        {
            bool cancel = false;
            BeforeFolderMove?.Invoke(DestinationFolder, ref cancel);
            if (cancel)
                return;
            var destination = (OutlookFolder)DestinationFolder;
            ParentFolder.Folders.List.Remove(this);
            ParentFolder = destination;
            destination.Folders.Insert(this);
        }

        internal bool RaiseBeforeItemMove(object item, MAPIFolder moveTo)
        {
            bool cancel = false;
            BeforeItemMove?.Invoke(item, moveTo, ref cancel);
            return cancel;
        }
    }

    public class FolderList : OutlookList<MAPIFolder>, Folders
    {
        readonly OutlookFolder _owner;

        public FolderList(OutlookFolder owner) : base(f => f.Name) { _owner = owner; }

        public event FoldersEvents_FolderAddEventHandler FolderAdd;

        public MAPIFolder Add(string Name, object Type = null)
        {
            if (this[Name] != null)
                throw new COMException("A folder named '" + Name + "' already exists.");
            var folder = new OutlookFolder(_owner.OwnStore, _owner, Name);
            Insert(folder);
            return folder;
        }

        internal void Insert(OutlookFolder folder)
        {
            List.Add(folder);
            FolderAdd?.Invoke(folder);
        }
    }

    public class ItemList : OutlookList<object>, Items
    {
        readonly OutlookFolder _owner;

        public ItemList(OutlookFolder owner) { _owner = owner; }

        public event ItemsEvents_ItemAddEventHandler ItemAdd;

        /// <summary>A new unsaved item of the message class given ("IPM.Document..." or a mail), to be saved into this folder.</summary>
        public dynamic Add(object Type = null)
        {
            var session = _owner.OwnStore.Session;
            var messageClass = Type as string;
            var item = OutlookItem.Make(session, _owner, messageClass);
            if (messageClass != null)
                item.MessageClass = messageClass;
            return item;
        }

        internal void Insert(OutlookItem item)
        {
            List.Add(item);
            ItemAdd?.Invoke(item);
            var store = _owner.OwnStore;
            if (store == store.Session.DefaultStore && _owner == store.GetDefaultFolder(OlDefaultFolders.olFolderInbox))
                store.Session.Application.RaiseNewMailEx(item.EntryID);
        }

        internal void Take(OutlookItem item) => List.Remove(item);
    }

    public class ViewList : OutlookList<View>, Views
    {
        readonly OutlookFolder _folder;

        public ViewList(OutlookFolder folder) : base(v => v.Name) { _folder = folder; }

        /// <summary>
        /// ViewType and SaveOption are ignored here: every view is the same plain object holding a
        /// name and XML, whereas Outlook makes a view of the type given and keeps it as the save
        /// option says.
        /// </summary>
        public View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption)
        {
            var view = new OutlookView(_folder, Name);
            List.Add(view);
            return view;
        }
    }

    public class OutlookView : View
    {
        readonly OutlookFolder _folder;

        public OutlookView(OutlookFolder folder, string name) { _folder = folder; Name = name; }

        public string Name { get; }
        public string XML { get; set; }

        /// <summary>Makes this the view the folder and the explorers showing it use.</summary>
        public void Apply() => _folder.CurrentView = this;

        /// <summary>
        /// Save does nothing in this stub, whereas Outlook writes the view's changes to the folder.
        /// </summary>
        public void Save() { }
    }

    public class UserDefinedPropertyList : OutlookList<UserDefinedProperty>, UserDefinedProperties
    {
        public UserDefinedPropertyList() : base(p => p.Name) { }

        public UserDefinedProperty Find(string Name) => this[Name];

        /// <summary>
        /// Type, DisplayFormat and Formula are ignored in this stub, whereas Outlook makes the
        /// folder field with that type and format.
        /// </summary>
        public UserDefinedProperty Add(string Name, OlUserPropertyType Type, object DisplayFormat = null, object Formula = null)
        {
            if (Find(Name) != null)
                throw new COMException("The property '" + Name + "' already exists.");
            var property = new OutlookUserProperty(Name);
            List.Add(property);
            return property;
        }
    }

    public class OutlookUserProperty : UserDefinedProperty, UserProperty
    {
        public OutlookUserProperty(string name) { Name = name; }

        public string Name { get; }
        public dynamic Value { get; set; }
    }

    public class UserPropertyList : OutlookList<UserProperty>, UserProperties
    {
        public UserPropertyList() : base(p => p.Name) { }

        public UserProperty Find(string Name, object Custom = null) => this[Name];

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            var property = Find(Name) ?? new OutlookUserProperty(Name);
            if (!List.Contains(property))
                List.Add(property);
            return property;
        }
    }

    /// <summary>MAPI properties by schema name; a numeric tag stands for its "proptag" schema name.</summary>
    public class OutlookPropertyAccessor : PropertyAccessor
    {
        const int NotFound = unchecked((int)0x8004010F);
        readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        static string Key(object name) => name is string s ? s : "http://schemas.microsoft.com/mapi/proptag/0x" + Convert.ToUInt64(name).ToString("X8");

        public dynamic GetProperty(string SchemaName) =>
            _values.TryGetValue(Key(SchemaName), out var value) ? value : throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", NotFound);

        public void SetProperty(string SchemaName, object Value) => _values[Key(SchemaName)] = Value;

        /// <summary>Values in the order of the names; a missing one holds the MAPI "not found" error code.</summary>
        public dynamic GetProperties(object SchemaNames) =>
            ((IEnumerable)SchemaNames).Cast<object>().Select(n => _values.TryGetValue(Key(n), out var v) ? v : NotFound).ToArray();

        /// <summary>Returns one error per name, all null when every value was set.</summary>
        public dynamic SetProperties(object SchemaNames, object Values)
        {
            var names = ((IEnumerable)SchemaNames).Cast<object>().ToArray();
            var values = ((IEnumerable)Values).Cast<object>().ToArray();
            for (int i = 0; i < names.Length; i++)
                _values[Key(names[i])] = values[i];
            return new object[names.Length];
        }

        public DateTime LocalTimeToUTC(DateTime Value) => Value.ToUniversalTime();
    }

    /// <summary>What every item kind holds: named values, attachments, properties, its folder.</summary>
    public abstract class OutlookItem : ItemEvents_10_Event
    {
        readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        protected OutlookItem(OutlookSession session, OutlookFolder folder, string messageClass)
        {
            Session = session;
            Folder = folder;
            MessageClass = messageClass;
            Attachments = new AttachmentList(this);
        }

        protected ItemEvents_10_SendEventHandler _send;
        event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send { add => _send += value; remove => _send -= value; }

        public event ItemEvents_10_WriteEventHandler Write;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        public event ItemEvents_10_AttachmentAddEventHandler AttachmentAdd;
        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;

        internal OutlookSession Session { get; }
        internal OutlookFolder Folder { get; set; }

        protected T Get<T>([CallerMemberName] string name = null) => _fields.TryGetValue(name, out var value) ? (T)value : default(T);

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            _fields[name] = value;
            PropertyChange?.Invoke(name);
        }

        public string EntryID { get; private set; }
        public string Subject { get => Get<string>() ?? ""; set => Set(value); }
        public string MessageClass { get => Get<string>(); set => Set(value); }
        public string ConversationTopic => Subject;
        public string Categories { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// With no value set, Get&lt;int&gt; gives 0, so a new item reads as olImportanceLow here,
        /// while Outlook's new items start at olImportanceNormal.
        /// </summary>
        public OlImportance Importance { get => (OlImportance)Get<int>(); set => Set((int)value); }
        public OlSensitivity Sensitivity { get => (OlSensitivity)Get<int>(); set => Set((int)value); }
        public string Body { get => Get<string>() ?? ""; set => Set(value); }
        public dynamic Parent => Folder;
        public Attachments Attachments { get; }
        public PropertyAccessor PropertyAccessor { get; } = new OutlookPropertyAccessor();
        public UserProperties UserProperties { get; } = new UserPropertyList();
        /// <summary>The inspector showing the item, made (not shown) on first use.</summary>
        public Inspector GetInspector => Session.Application.Inspectors.For(this);

        /// <summary>Stores the item in its folder: a first save adds it (ItemAdd).</summary>
        public void Save()
        {
            bool cancel = false;
            Write?.Invoke(ref cancel);
            if (cancel || Folder == null || EntryID != null)
                return;
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant() + Guid.NewGuid().ToString("N").ToUpperInvariant();
            Folder.Items.Insert(this);
        }

        /// <summary>Moves the item to Deleted Items; an item already there is deleted for good.</summary>
        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel || Folder == null)
                return;
            var deleted = (OutlookFolder)Folder.OwnStore.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (deleted.Tree.Contains(Folder))
                Folder.Items.Take(this);
            else
                Move(deleted);
        }

        /// <summary>Moves the item (its folder's BeforeItemMove may cancel) and returns it.</summary>
        public dynamic Move(MAPIFolder DestFldr)
        {
            if (Folder != null && Folder.RaiseBeforeItemMove(this, DestFldr))
                return this;
            Folder?.Items.Take(this);
            Folder = (OutlookFolder)DestFldr;
            if (EntryID == null)
                Save();
            else
                Folder.Items.Insert(this);
            return this;
        }

        public void Display(object Modal = null) => Session.Application.Inspectors.Show(this);

        /// <summary>Writes the item's named values, one "Name=value" line each.</summary>
        public void SaveAs(string Path, object Type = null)
        {
            var text = new StringBuilder();
            foreach (var field in _fields)
                text.Append(field.Key).Append('=').Append(Convert.ToString(field.Value).Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "")).Append('\n');
            File.WriteAllText(Path, text.ToString());
        }

        /// <summary>An item from a file written by SaveAs; any other file becomes the body of a new mail.</summary>
        internal static OutlookItem Read(OutlookSession session, string path)
        {
            var lines = File.ReadAllLines(path);
            var fields = lines.Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1).Replace("\\n", "\n").Replace("\\\\", "\\"));
            if (!fields.ContainsKey("MessageClass"))
                return new OutlookMailItem(session, null) { Body = string.Join("\n", lines) };
            var item = Make(session, null, fields["MessageClass"]);
            foreach (var field in fields)
            {
                var property = item.GetType().GetProperty(field.Key);
                item._fields[field.Key] = property.PropertyType == typeof(string) ? field.Value
                    : property.PropertyType == typeof(DateTime) ? DateTime.Parse(field.Value) : (object)int.Parse(field.Value);
            }
            return item;
        }

        /// <summary>A new item of the kind its message class names; a mail when it names none.</summary>
        internal static OutlookItem Make(OutlookSession session, OutlookFolder folder, string messageClass)
        {
            messageClass = messageClass ?? "IPM.Note";
            if (messageClass.StartsWith("IPM.Document"))
                return new OutlookDocumentItem(session, folder);
            if (messageClass.StartsWith("IPM.Schedule.Meeting"))
                return new OutlookMeetingItem(session, folder);
            if (messageClass.StartsWith("REPORT"))
                return new OutlookReportItem(session, folder);
            return new OutlookMailItem(session, folder);
        }

        internal void RaiseAttachmentAdd(Attachment attachment) => AttachmentAdd?.Invoke(attachment);
    }

    /// <summary>What mails, meeting requests and reports share: recipients, sender, times, body.</summary>
    public abstract class OutlookMessage : OutlookItem
    {
        readonly RecipientList _recipients = new RecipientList();

        protected OutlookMessage(OutlookSession session, OutlookFolder folder, string messageClass) : base(session, folder, messageClass)
        {
            ReceivedTime = DateTime.Now;
        }

        string Recipients_(int type) => string.Join("; ", _recipients.List.Cast<OutlookRecipient>().Where(r => r.Type == type).Select(r => r.Name));

        void Recipients_(int type, string names)
        {
            _recipients.List.RemoveAll(r => ((OutlookRecipient)r).Type == type);
            foreach (var name in (names ?? "").Split(';').Select(n => n.Trim()).Where(n => n.Length > 0))
                _recipients.Add(name).Type = type;
        }

        public string To { get => Recipients_(1); set => Recipients_(1, value); }
        public string CC { get => Recipients_(2); set => Recipients_(2, value); }
        public string BCC { get => Recipients_(3); set => Recipients_(3, value); }
        public Recipients Recipients => _recipients;
        public string HTMLBody { get => Get<string>() ?? ""; set => Set(value); }
        public OlBodyFormat BodyFormat { get => (OlBodyFormat)Get<int>(); set => Set((int)value); }
        public string BillingInformation { get => Get<string>(); set => Set(value); }
        public bool DeleteAfterSubmit { get; set; }
        /// <summary>Outlook's 4501-01-01 when no deferred delivery is set.</summary>
        public DateTime DeferredDeliveryTime { get; set; } = new DateTime(4501, 1, 1);
        MAPIFolder _saveSentMessageFolder;
        /// <summary>Where the mail goes once sent: the session's Sent Items, unless another folder is set.</summary>
        public MAPIFolder SaveSentMessageFolder { get => _saveSentMessageFolder ?? Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail); set => _saveSentMessageFolder = value; }
        public DateTime ReceivedTime { get => Get<DateTime>(); set => Set(value); }
        public DateTime SentOn { get => Get<DateTime>(); set => Set(value); }
        public AddressEntry Sender { get; set; }
        public string SenderName { get => Get<string>(); set => Set(value); }
        public string SenderEmailAddress { get => Get<string>(); set => Set(value); }
        public string SenderEmailType { get => Get<string>(); set => Set(value); }
        public string SentOnBehalfOfName { get => Get<string>(); set => Set(value); }
    }

    public class OutlookMailItem : OutlookMessage, MailItem
    {
        public OutlookMailItem(OutlookSession session, OutlookFolder folder) : base(session, folder, "IPM.Note") { }

        /// <summary>
        /// Sends the mail: the item's Send and then the application's ItemSend may cancel; a sent mail goes to
        /// SaveSentMessageFolder, else Sent Items, unless DeleteAfterSubmit; its inspector closes.
        /// </summary>
        public void Send()
        {
            bool cancel = false;
            _send?.Invoke(ref cancel);
            if (cancel || Session.Application.RaiseItemSend(this))
                return;
            var user = (OutlookRecipient)Session.CurrentUser;
            SenderName = Sender?.Name ?? user.Name;
            SenderEmailAddress = Sender?.Address ?? user.Address;
            SenderEmailType = "SMTP";
            SentOn = DateTime.Now;
            Session.Application.Inspectors.Closed(this);
            // The mail goes straight to its sent folder here, with no Outbox, no delivery to its
            // recipients and no heed to DeferredDeliveryTime, whereas Outlook queues it in the
            // Outbox and moves it on only once it has been sent.
            if (DeleteAfterSubmit)
                Folder?.Items.Take(this);
            else
                Move(SaveSentMessageFolder);
        }
    }

    public class OutlookMeetingItem : OutlookMessage, MeetingItem
    {
        public OutlookMeetingItem(OutlookSession session, OutlookFolder folder) : base(session, folder, "IPM.Schedule.Meeting.Request") { }
    }

    public class OutlookReportItem : OutlookMessage, ReportItem
    {
        public OutlookReportItem(OutlookSession session, OutlookFolder folder) : base(session, folder, "REPORT.IPM.Note.NDR") { }
    }

    public class OutlookDocumentItem : OutlookItem, DocumentItem
    {
        public OutlookDocumentItem(OutlookSession session, OutlookFolder folder) : base(session, folder, "IPM.Document") { }
    }

    public class AttachmentList : OutlookList<Attachment>, Attachments
    {
        readonly OutlookItem _owner;

        public AttachmentList(OutlookItem owner) : base(a => a.FileName) { _owner = owner; }

        /// <summary>Attaches a copy of a file (by path) or of an Outlook item.</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            byte[] content;
            string fileName;
            if (Source is OutlookItem item)
            {
                var temp = Path.GetTempFileName();
                item.SaveAs(temp);
                content = File.ReadAllBytes(temp);
                File.Delete(temp);
                fileName = item.Subject + ".msg";
            }
            else
            {
                content = File.ReadAllBytes((string)Source);
                fileName = Path.GetFileName((string)Source);
            }
            var attachment = new OutlookAttachment(this, fileName, content) { DisplayName = DisplayName as string ?? fileName };
            List.Add(attachment);
            _owner.RaiseAttachmentAdd(attachment);
            return attachment;
        }

        public void Remove(int Index) => List.RemoveAt(Index - 1);
    }

    public class OutlookAttachment : Attachment
    {
        readonly AttachmentList _owner;
        readonly byte[] _content;

        public OutlookAttachment(AttachmentList owner, string fileName, byte[] content) { _owner = owner; FileName = fileName; _content = content; }

        public string DisplayName { get; set; }
        public string FileName { get; }
        public int Index => _owner.List.IndexOf(this) + 1;
        public OlAttachmentType Type => OlAttachmentType.olByValue;
        public PropertyAccessor PropertyAccessor { get; } = new OutlookPropertyAccessor();
        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, _content);
    }

    public class RecipientList : OutlookList<Recipient>, Recipients
    {
        public RecipientList() : base(r => r.Name) { }

        public OutlookRecipient Add(string Name)
        {
            var recipient = new OutlookRecipient(Name, null) { Type = 1 };
            List.Add(recipient);
            return recipient;
        }

        /// <summary>Resolves each recipient whose name is an address; true when all are resolved.</summary>
        public bool ResolveAll()
        {
            // Only names holding "@" get an address in this stub, whereas Outlook resolves each
            // name against its address books and so can match display names as well.
            foreach (OutlookRecipient recipient in List)
                recipient.Address = recipient.Address ?? (recipient.Name.Contains("@") ? recipient.Name : null);
            return List.All(r => r.Address != null);
        }
    }

    public class OutlookRecipient : Recipient, AddressEntry
    {
        public OutlookRecipient(string name, string address) { Name = name; Address = address; }

        public string Name { get; }
        public string Address { get; internal set; }
        /// <summary>To 1, CC 2, BCC 3.</summary>
        public int Type { get; internal set; }
        string AddressEntry.Type => "SMTP";
        public AddressEntry AddressEntry => this;
        public PropertyAccessor PropertyAccessor { get; } = new OutlookPropertyAccessor();
        /// <summary>No Exchange here: there is no Exchange user behind an address.</summary>
        public ExchangeUser GetExchangeUser() => null;
    }

    public class ExplorerList : OutlookList<Explorer>, Explorers
    {
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        internal OutlookExplorer Active { get; set; }

        /// <summary>Opens a new explorer window on the folder; it becomes the active one.</summary>
        public OutlookExplorer Add(MAPIFolder Folder)
        {
            var explorer = new OutlookExplorer(this, Folder);
            List.Add(explorer);
            NewExplorer?.Invoke(explorer);
            // Outlook's Explorers.Add makes the explorer without showing it until its Display is
            // called, whereas this stub makes it the active explorer at once.
            explorer.Activate();
            return explorer;
        }
    }

    public class OutlookExplorer : Explorer, IOleWindow
    {
        readonly ExplorerList _owner;
        readonly Dictionary<OlPane, bool> _panes = new Dictionary<OlPane, bool> { { OlPane.olPreview, true } };
        readonly SelectionList _selection = new SelectionList();
        readonly System.Windows.Forms.NativeWindow _window = new System.Windows.Forms.NativeWindow();
        MAPIFolder _folder;

        public OutlookExplorer(ExplorerList owner, MAPIFolder folder) { _owner = owner; _folder = folder; _selection.Owner = this; }

        public event ExplorerEvents_10_BeforeFolderSwitchEventHandler BeforeFolderSwitch;
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_BeforeItemPasteEventHandler BeforeItemPaste;
        public event ExplorerEvents_10_CloseEventHandler Close;
        ExplorerEvents_10_ActivateEventHandler _activate;
        event ExplorerEvents_10_ActivateEventHandler ExplorerEvents_10_Event.Activate { add => _activate += value; remove => _activate -= value; }

        public string Caption => _folder == null ? "Outlook" : _folder.Name + " - Outlook";

        /// <summary>Switching folder may be cancelled by BeforeFolderSwitch; it clears the selection.</summary>
        public MAPIFolder CurrentFolder
        {
            get => _folder;
            set
            {
                bool cancel = false;
                BeforeFolderSwitch?.Invoke(value, ref cancel);
                if (cancel)
                    return;
                _folder = value;
                FolderSwitch?.Invoke();
                ClearSelection();
            }
        }

        /// <summary>The view of the current folder; setting one applies it there.</summary>
        public dynamic CurrentView
        {
            get => ((OutlookFolder)_folder).CurrentView;
            set { ((OutlookFolder)_folder).CurrentView = value; }
        }

        public Selection Selection => _selection;
        public bool IsPaneVisible(OlPane Pane) => _panes.TryGetValue(Pane, out var visible) && visible;
        public void ShowPane(OlPane Pane, bool Visible) => _panes[Pane] = Visible;

        public void Activate()
        {
            _owner.Active = this;
            _activate?.Invoke();
        }

        public void AddToSelection(object Item)
        {
            _selection.List.Add(Item);
            SelectionChange?.Invoke();
        }

        public void ClearSelection()
        {
            if (_selection.Count == 0)
                return;
            _selection.List.Clear();
            SelectionChange?.Invoke();
        }

        /// <summary>The explorer's window, as Outlook's explorer gives it through IOleWindow; made the first time it is asked for.</summary>
        public void GetWindow(out IntPtr phwnd)
        {
            if (_window.Handle == IntPtr.Zero)
                _window.CreateHandle(new System.Windows.Forms.CreateParams { Caption = Caption });
            phwnd = _window.Handle;
        }
    }

    public class SelectionList : OutlookList<object>, Selection
    {
        internal OutlookExplorer Owner;
        public dynamic Parent => Owner;
    }

    public class InspectorList : OutlookList<Inspector>, Inspectors
    {
        readonly Dictionary<object, OutlookInspector> _made = new Dictionary<object, OutlookInspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal OutlookInspector For(object item)
        {
            if (!_made.TryGetValue(item, out var inspector))
                _made[item] = inspector = new OutlookInspector(this, item);
            return inspector;
        }

        /// <summary>Opens an inspector window on the item (NewInspector), or brings its open one forward.</summary>
        public OutlookInspector Show(object item)
        {
            var inspector = For(item);
            bool opened;
            lock (List)
            {
                opened = !List.Contains(inspector);
                List.Remove(inspector);
                List.Add(inspector);
            }
            if (opened)
                NewInspector?.Invoke(inspector);
            return inspector;
        }

        internal void Closed(object item)
        {
            if (_made.TryGetValue(item, out var inspector))
                inspector.Close(OlInspectorClose.olDiscard);
        }

        internal void Remove(OutlookInspector inspector)
        {
            lock (List)
                List.Remove(inspector);
            _made.Remove(inspector.CurrentItem);
        }
    }

    public class OutlookInspector : Inspector
    {
        readonly InspectorList _owner;
        InspectorEvents_10_CloseEventHandler _close;

        public OutlookInspector(InspectorList owner, object item) { _owner = owner; CurrentItem = item; }

        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add => _close += value; remove => _close -= value; }

        public dynamic CurrentItem { get; }
        /// <summary>The item's body as a Word document.</summary>
        public dynamic WordEditor => new WordDocument((OutlookItem)CurrentItem);

        public void Close(OlInspectorClose SaveMode)
        {
            // Only olSave saves here: olPromptForSave closes without saving and without asking,
            // whereas Outlook asks the user whether to save changes.
            if (SaveMode == OlInspectorClose.olSave)
                ((OutlookItem)CurrentItem).Save();
            _owner.Remove(this);
            _close?.Invoke();
        }
    }
}

namespace Outlook.StandIn
{
    /// <summary>Word's editor of an item: SaveAs writes the item's text, as a one-page PDF for wdFormatPDF.</summary>
    public class WordDocument : Microsoft.Office.Interop.Word.Document
    {
        readonly OutlookItem _item;

        public WordDocument(OutlookItem item) { _item = item; }

        public void SaveAs(object FileName = null, object FileFormat = null)
        {
            string html = (_item as OutlookMessage)?.HTMLBody ?? "";
            string body = html.Length > 0 ? System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", "") : _item.Body;
            // Only the subject, a blank line and the start of the body are kept, 50 lines in all,
            // with HTML tags stripped; any format other than PDF gives plain text here, whereas
            // Word saves the whole formatted document in the format asked for.
            var lines = new[] { _item.Subject, "" }.Concat(body.Replace("\r", "").Split('\n')).Take(50).ToList();
            if (!(FileFormat is Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF))
            {
                File.WriteAllLines((string)FileName, lines);
                return;
            }
            var text = "BT /F1 11 Tf 50 750 Td 14 TL " + string.Concat(lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '")) + " ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes((string)FileName, Encoding.GetEncoding(28591).GetBytes(pdf.ToString()));
        }
    }
}

// Stand-in for the native Hermes sync engine behind ZenvoLinPINVOKE (the SWIG bridge in
// ZenvoLin/src/Generated/ZenvoLinPINVOKE.g.cs calls ZenvoLinEngine.Call for every entry point).
// The real engine is a native program that syncs accounts with content servers; it can't be had here.
// This stand-in keeps its state in memory (app settings, providers, accounts with their remote items,
// item streams) and answers the entry points that the client jobs reach from that state. What it
// tells (notifications and challenges) goes to the registered observers (SWIG directors) on the
// engine's own thread, after the call that asked for it has returned, one thing after another in the
// order the engine told them. Before each goes out, the state is written to the engine's SQLite
// database data.db in the application's document folder, in the tables and columns the product
// reads there.
// Any other entry point throws NotImplementedException naming it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

[assembly: InternalsVisibleTo("ZenvoLin.Tests")]
[assembly: InternalsVisibleTo("Hermes.Tests")]
[assembly: InternalsVisibleTo("Engage.Tests")]
[assembly: InternalsVisibleTo("OutlookPart.Tests")]
[assembly: InternalsVisibleTo("AddIn.Tests")]
[assembly: InternalsVisibleTo("Outlook.Tests")]

namespace ZenvoLin
{
    internal static class ZenvoLinEngine
    {
        /// <summary>A native object: its getters' values by method name ("getId", "first", ...).</summary>
        private class Native : Dictionary<string, object>
        {
        }

        /// <summary>A director: the delegates that a .NET observer connected, one per overridden handler.</summary>
        private class Director
        {
            public object[] Delegates = new object[0];
        }

        private static readonly object Gate = new object();
        private static readonly Dictionary<long, object> Handles = new Dictionary<long, object>();
        private static long s_lastHandle;
        private static State s_state;

        private class State
        {
            public int LastId;
            public bool Syncing;
            public Native Hermes = new Native(), AccountManager = new Native(), StreamManager = new Native(), Consultant = new Native(), SyncManager = new Native(), QueryManager = new Native();
            public Native AppSettings = new Native { ["getAppUserSettings"] = Note("getName", "Application user settings", "fields", new List<object>()) };
            public List<object> Providers = new List<object>();
            public List<Native> Accounts = new List<Native>(), Streams = new List<Native>(), Conflicts = new List<Native>();
            public Dictionary<int, Native> Items = new Dictionary<int, Native>();
            public Dictionary<string, List<Director>> Observers = new Dictionary<string, List<Director>>();
            public HashSet<Native> Synced = new HashSet<Native>();
            public Dictionary<string, Dictionary<string, object[]>> Written;
            public Native Logger = new Native { ["verbosity"] = (int)ILogger.LogVerbosity.VERBOSITY_ERROR, ["callbacks"] = new List<Director>() };
            public int NextId() { return ++LastId; }
        }

        private static IntPtr Ptr(object o)
        {
            if (o == null) return IntPtr.Zero;
            lock (Gate)
            {
                Handles[++s_lastHandle] = o;
                return new IntPtr(s_lastHandle);
            }
        }

        private static object Obj(object handle)
        {
            lock (Gate)
                return (handle is IntPtr p && p != IntPtr.Zero) ? Handles[p.ToInt64()] : null;
        }

        private static Native Note(params object[] pairs)
        {
            var n = new Native();
            for (int i = 0; i < pairs.Length; i += 2) n[(string)pairs[i]] = pairs[i + 1];
            return n;
        }

        /// <summary>Whether the engine syncs: from startSync until stopSync.</summary>
        internal static bool Syncing { get { lock (Gate) return Engine.Syncing; } }

        private static State Engine
        {
            get { return s_state ?? throw new InvalidOperationException("the engine has no instance: call HermesFactory.instance() first"); }
        }

        /// <summary>
        /// Tells every observer registered for kind: the director delegate bound to the observer's override of handler
        /// is called on the engine's thread (Tell).
        /// </summary>
        private static void Notify(string kind, string handler, Native notification)
        {
            Log(ILogger.LogVerbosity.VERBOSITY_VERBOSE, kind + " observers: " + handler);
            Save();
            List<Director> observers;
            lock (Gate)
                observers = Engine.Observers.TryGetValue(kind, out var l) ? l.ToList() : new List<Director>();
            Tell(observers, handler, notification);
        }

        // The engine's thread. What the engine tells goes out one thing after another, in the order it was told; what a
        // call tells goes out once the call has returned. An observer that keeps a notification longer than Patience
        // waits for someone else (the user, or what the engine tells next): the engine goes on on a new thread, and the
        // waiting one ends once its observer returns.
        private const int Patience = 2000;
        private static readonly BlockingCollection<Action> s_told = new BlockingCollection<Action>();
        private static readonly bool EngineThreadStarted = StartEngineThread();
        [ThreadStatic] private static int t_calls;
        [ThreadStatic] private static List<Action> t_held;

        private static bool StartEngineThread()
        {
            new Thread(() =>
            {
                Teller teller = null;
                foreach (var tell in s_told.GetConsumingEnumerable())
                    if (!(teller = teller ?? new Teller()).Tell(tell))
                        teller = null;
            }) { IsBackground = true, Name = "ZenvoLin engine" }.Start();
            return true;
        }

        /// <summary>A thread of the engine that tells the observers one thing at a time.</summary>
        private class Teller
        {
            private readonly BlockingCollection<Action> m_next = new BlockingCollection<Action>();
            private readonly SemaphoreSlim m_told = new SemaphoreSlim(0);

            public Teller()
            {
                new Thread(() =>
                {
                    foreach (var tell in m_next.GetConsumingEnumerable())
                    {
                        tell();
                        m_told.Release();
                    }
                }) { IsBackground = true, Name = "ZenvoLin engine" }.Start();
            }

            /// <summary>Tells on this thread; false when the observers keep it past Patience (the thread then ends after it).</summary>
            public bool Tell(Action tell)
            {
                m_next.Add(tell);
                if (m_told.Wait(Patience))
                    return true;
                Trace.TraceWarning("an observer keeps the engine's thread: the engine goes on on a new one");
                m_next.CompleteAdding();
                return false;
            }
        }

        /// <summary>Queues a notification for the observers on the engine's thread; during a call, until the call returns.</summary>
        private static void Tell(List<Director> observers, string handler, Native notification)
        {
            Action tell = () =>
            {
                foreach (var observer in observers)
                {
                    var d = observer.Delegates.OfType<Delegate>().FirstOrDefault(x => x.Method.Name == "SwigDirectorMethod" + handler);
                    try { d?.DynamicInvoke(Ptr(notification)); }
                    catch (Exception e) { Trace.TraceError("observer {0} failed: {1}", handler, e.InnerException ?? e); }
                }
            };
            if (t_calls > 0)
                (t_held ?? (t_held = new List<Action>())).Add(tell);
            else
                s_told.Add(tell);
        }

        private static Native Operation()
        {
            return Note("getId", Engine.NextId(), "getCancellable", null);
        }

        private static Native Supports(object behavior)
        {
            return Note("first", behavior != null, "second", behavior, "third", null);
        }

        /// <summary>
        /// Adds an item to the remote side of an account (under parentId, or at its top level for 0),
        /// as the server holds it; the next get of that level returns it.
        /// </summary>
        internal static int AddRemoteItem(int accountId, int parentId, string name, bool folder, int size, DateTime created, DateTime modified, string createdBy, string modifiedBy, string url)
        {
            lock (Gate)
            {
                var account = Engine.Accounts.Single(a => (int)a["getId"] == accountId);
                var item = Note("getId", Engine.NextId(), "getDisplayName", name, "getAccount", account,
                    "getCreationDate", Date(created), "getLastModificationDate", Date(modified),
                    "getCreatedByUser", Note("getDisplayName", createdBy), "getLastModifiedByUser", Note("getDisplayName", modifiedBy),
                    "getCurrentShareableUri", Note("getUrl", url),
                    "behaviors", new List<string> { "CanHaveModificationStats", "CanHaveUserModificationStats", "CanBeSharedAsURI", "CanBeLocation", "CanTakeOffline", "CanItemRefreshSync", folder ? "CanHaveChildren" : "CanHaveFileStats" },
                    "children", new List<object>(), "getIcon", null, "isOffline", false, "isInherit", false);
                item["getLocation"] = Note("getId", Engine.NextId(), "getItem", item);
                if (folder) ((List<string>)item["behaviors"]).AddRange(new[] { "CanAddItemsTo", "CanBeViewedAsWebPage" });
                if (folder) item["getURIToViewableWebPage"] = item["getCurrentShareableUri"];
                if (!folder)
                {
                    item["getFileName"] = name;
                    item["getFileExtension"] = Path.GetExtension(name);
                    item["getFileSize"] = size;
                    ((List<string>)item["behaviors"]).Add("CanOpen");
                }
                item["parent"] = parentId == 0 ? null : Engine.Items[parentId];
                Engine.Items[(int)item["getId"]] = item;
                ((List<object>)(parentId == 0 ? account["children"] : Engine.Items[parentId]["children"])).Add(item);
                return (int)item["getId"];
            }
        }

        /// <summary>Renames a remote item as its server does (a document's file name with it); the next read of it gives the new name.</summary>
        internal static void RenameRemoteItem(int itemId, string name)
        {
            lock (Gate)
            {
                var item = Engine.Items[itemId];
                item["getDisplayName"] = name;
                if (item.ContainsKey("getFileName"))
                {
                    item["getFileName"] = name;
                    item["getFileExtension"] = Path.GetExtension(name);
                }
            }
        }

        /// <summary>
        /// The engine has synced a remote item that appeared after its folder was read: tells the item
        /// observers that it was added under its parent, in the account's default stream.
        /// </summary>
        internal static void AnnounceRemoteItem(int itemId)
        {
            Native item;
            lock (Gate) item = Engine.Items[itemId];
            Notify("Item", "handleAddNotification", Note("getItem", Parent(item), "getStream", ((Native)item["getAccount"])["getDefaultItemStream"],
                "getAddedChildItems", new List<object> { item }, "getTempIds", new List<object>()));
        }

        /// <summary>
        /// A sync found that two items want one name: the conflict stays open until it is resolved,
        /// and the item observers are challenged to resolve it.
        /// </summary>
        internal static void RaiseNamingConflict(int originalId, int conflictingId)
        {
            lock (Gate) Engine.Conflicts.Add(Note("kind", "Naming", "getOriginalItem", Engine.Items[originalId], "getConflictingItem", Engine.Items[conflictingId], "resolution", null));
            ChallengeConflicts();
        }

        /// <summary>
        /// Challenges the item observers with the open conflicts. Resolving carries out the renames
        /// chosen for each conflict; the conflicts with a resolution are closed.
        /// </summary>
        private static void ChallengeConflicts()
        {
            List<object> conflicts;
            lock (Gate) conflicts = Engine.Conflicts.Cast<object>().ToList();
            var challenge = Note("getConflicts", conflicts, "cancel", (Action)(() => { }), "resolve", (Action)(() =>
            {
                lock (Gate)
                    foreach (Native conflict in conflicts.Where(c => ((Native)c)["resolution"] != null))
                    {
                        ((Action)conflict["resolution"])();
                        Engine.Conflicts.Remove(conflict);
                    }
            }));
            Notify("Item", "handleSyncConflictsChallenge", Note("getChallenge", challenge));
        }

        /// <summary>
        /// An item needs its metadata before it can sync: challenges the item observers to choose among
        /// the given content types (the first is the current one). Resolving keeps the choice as the
        /// item's metadata.
        /// </summary>
        internal static void RaiseMetadataChallenge(int itemId, params string[] contentTypes)
        {
            Native item, metadata;
            lock (Gate)
            {
                item = Engine.Items[itemId];
                var types = contentTypes.Select(name => (object)Note("getName", name, "fields", new List<object>())).ToList();
                metadata = Note("getItem", item, "getContentType", types[0], "getSupportedContentTypes", types);
            }
            var challenge = Note("getChallengeItems", new List<object> { metadata }, "cancel", (Action)(() => { }),
                "resolve", (Action)(() => { lock (Gate) item["contentType"] = metadata["getContentType"]; }));
            Notify("Item", "handleItemsMetaDataChallenge", Note("getChallenge", challenge));
        }

        private static Func<object[], object> Resolution(string itemKey)
        {
            return a =>
            {
                var conflict = (Native)Obj(a[0]);
                var name = a.Length > 1 ? (string)Obj(a[1]) : (string)((Native)conflict["getConflictingItem"])["getDisplayName"];
                lock (Gate) conflict["resolution"] = (Action)(() => ((Native)conflict[itemKey])["getDisplayName"] = name);
                return null;
            };
        }

        /// <summary>
        /// Gives a remote item a string field of its content type (made on first use), as the server
        /// holds the item's metadata; the next metadata get of the item returns it.
        /// </summary>
        internal static void AddRemoteField(int itemId, string contentType, string name, string value)
        {
            lock (Gate)
            {
                var item = Engine.Items[itemId];
                if (!item.ContainsKey("contentType"))
                {
                    item["contentType"] = Note("getName", contentType, "fields", new List<object>());
                    ((List<string>)item["behaviors"]).Add("HaveMetaData");
                }
                ((List<object>)((Native)item["contentType"])["fields"]).Add(Field(name, "String", value));
            }
        }

        /// <summary>Calls a director's handler at once, on the caller's thread (visitors).</summary>
        private static void Visit(Director visitor, string handler, Native field)
        {
            var d = visitor.Delegates.OfType<Delegate>().FirstOrDefault(x => x.Method.Name == "SwigDirectorMethod" + handler);
            if (d != null) d.DynamicInvoke(Ptr(field));
        }

        private static Native Date(DateTime d)
        {
            return Note("getYear", d.Year, "getMonth", d.Month, "getDay", d.Day, "getHour", d.Hour, "getMinute", d.Minute, "getSecond", d.Second);
        }

        /// <summary>A field of settings or metadata: its writable form is the field itself, with the constraints of its kind.</summary>
        private static Native Field(string name, string kind, object value)
        {
            var field = Note("getDisplayName", name, "kind", kind, "getValue", value);
            field["getRWField"] = field;
            field["getConstraints"] = Constraints(field);
            return field;
        }

        /// <summary>
        /// A field's constraints as its kind has them: whether a value is required (an address is: an account is found
        /// at it), the bounds and step of a whole number (any count from 0), a date's range (none) and whether it is a
        /// date alone.
        /// </summary>
        private static Native Constraints(Native field)
        {
            var constraints = Note("isRequired", IsAddress(field));
            if ((string)field["kind"] == "Int")
            {
                constraints["getMinValue"] = 0;
                constraints["getMaxValue"] = int.MaxValue;
                constraints["getIncrement"] = 1u;
            }
            if ((string)field["kind"] == "DateTime")
            {
                constraints["getMinDate"] = constraints["getMaxDate"] = null;
                constraints["getIsDateOnly"] = false;
            }
            return constraints;
        }

        /// <summary>An address among settings: a string field named "... URL".</summary>
        private static bool IsAddress(Native field)
        {
            return (string)field["kind"] == "String" && ((string)field["getDisplayName"]).EndsWith("URL", StringComparison.OrdinalIgnoreCase);
        }

        private static Native NewStream(string name, Native account)
        {
            return Note("getId", Engine.NextId(), "getDisplayName", name, "account", account, "isDefaultStream", account != null,
                "behaviors", new List<string> { "CanAddLocationsTo", "CanRemoveLocationsFrom", "HaveStrongShare" }, "locations", new List<Native>());
        }

        private static IEnumerable<object> Elements(object listOrOne)
        {
            return listOrOne as List<object> ?? new List<object> { listOrOne };
        }

        /// <summary>Carries out add operations: makes each object, keeps it and tells the observers.</summary>
        private static object Add(object[] a, string kind, string listKey, List<Native> into, Func<Native, Native> make)
        {
            var added = new List<object>();
            lock (Gate)
                foreach (Native op in Elements(Obj(a[1])))
                {
                    var o = make(op);
                    into.Add(o);
                    added.Add(o);
                }
            Notify(kind, "handleAddNotification", Note(listKey, added));
            return Operation();
        }

        /// <summary>Carries out removal operations by id; an id that is not there gets the error notification.</summary>
        private static object Remove(object[] a, string kind, string idsKey, List<Native> from, Func<int, Native> error, string handler = "handleRemoveNotification", string errorHandler = "handleRemoveErrorNotification")
        {
            foreach (Native op in Elements(Obj(a[1])))
            {
                var id = (int)op["id"];
                bool removed;
                lock (Gate) removed = from.RemoveAll(x => (int)x["getId"] == id) > 0;
                if (removed)
                    Notify(kind, handler, Note(idsKey, new List<object> { id }));
                else
                    Notify(kind, errorHandler, error(id));
            }
            return Operation();
        }

        // Paged child reads and predefined views of synced folders.
        private const int PageSize = 100;

        /// <summary>
        /// Gives a remote folder a predefined view of its children (its first view is its
        /// default) showing these columns, as the server holds the folder's views; the next views
        /// get of it returns it.
        /// </summary>
        internal static int AddRemoteView(int itemId, string name, params string[] columns)
        {
            lock (Gate)
            {
                var item = Engine.Items[itemId];
                if (!item.ContainsKey("views"))
                {
                    item["views"] = new List<object>();
                    ((List<string>)item["behaviors"]).Add("HavePredefinedViews");
                }
                var view = Note("getId", Engine.NextId(), "getName", name, "getQuery", Note("getSort", null, "getFilter", null),
                    "getProperties", columns.Select(c => (object)Note("getDisplayName", c)).ToList(), "getIsFlat", false);
                ((List<object>)item["views"]).Add(view);
                return (int)view["getId"];
            }
        }

        /// <summary>
        /// An item's fields as a view shows them: its name, its creation and last change (date and user), a document's
        /// file size and the fields of its metadata.
        /// </summary>
        private static List<Native> ItemFields(Native item)
        {
            Func<string, string, object, Native> field = (name, kind, value) =>
                Note("getDisplayName", name, "kind", kind, "getValue", value, "getDisplayValue", value is Native d ? new DateTime((int)d["getYear"], (int)d["getMonth"], (int)d["getDay"],
                    (int)d["getHour"], (int)d["getMinute"], (int)d["getSecond"]).ToString("yyyy-MM-ddTHH:mm:ssZ") : value?.ToString(), "getRWField", null);
            var fields = new List<Native> { field("Name", "String", item["getDisplayName"]) };
            foreach (var change in new[] { new[] { "Created", "getCreationDate", "getCreatedByUser" }, new[] { "Modified", "getLastModificationDate", "getLastModifiedByUser" } })
            {
                if (item.TryGetValue(change[1], out var date))
                    fields.Add(field(change[0], "DateTime", date));
                if (item.TryGetValue(change[2], out var user))
                    fields.Add(field(change[0] + " By", "String", ((Native)user)["getDisplayName"]));
            }
            if (item.TryGetValue("getFileSize", out var size))
                fields.Add(field("File Size", "Int", size));
            if (item.TryGetValue("contentType", out var type))
                fields.AddRange(((List<object>)((Native)type)["fields"]).Cast<Native>().Select(f => field((string)f["getDisplayName"], (string)f["kind"], f["getValue"])));
            return fields;
        }

        /// <summary>The folder an item is in: a top-level item's is its account's site (none for the site itself).</summary>
        private static Native Parent(Native item)
        {
            var root = (Native)((Native)item["getAccount"])["root"];
            return item == root ? null : item["parent"] as Native ?? root;
        }

        /// <summary>Takes an item off its server (out of its folder) and tells the item observers it is gone.</summary>
        private static void Removed(Native item)
        {
            lock (Gate)
            {
                ((List<object>)(item["parent"] as Native ?? (Native)item["getAccount"])["children"]).Remove(item);
                Engine.Items.Remove((int)item["getId"]);
            }
            Notify("Item", "handleRemoveNotification", Note("getItem", Parent(item), "getStream", ((Native)item["getAccount"])["getDefaultItemStream"],
                "getRemovedChildIds", new List<object> { item["getId"] }));
        }

        /// <summary>Adds locations to a stream and tells the item stream observers which, in which stream.</summary>
        private static void AddLocations(Native stream, List<Native> locations)
        {
            lock (Gate) ((List<Native>)stream["locations"]).AddRange(locations);
            Notify("ItemStream", "handleLocationsAddedNotification", Note("getStream", stream, "getAddedLocations", locations.Cast<object>().ToList()));
        }

        /// <summary>A folder's children in the order a query's sort asks (by display name), else as the server holds them.</summary>
        private static List<object> Children(Native item, Native query)
        {
            var sort = (Native)query["getSort"];
            List<object> children;
            lock (Gate) children = ((List<object>)item["children"]).ToList();
            if (sort == null)
                return children;
            children = children.OrderBy(c => (string)((Native)c)["getDisplayName"], StringComparer.OrdinalIgnoreCase).ToList();
            if ((int)sort["order"] == (int)SortOrder.Descending) children.Reverse();
            return children;
        }

        /// <summary>
        /// Sends the next page of a read (at most PageSize children) to the item observers, with
        /// a cursor to the rest while any are left; each page is an operation of its own.
        /// </summary>
        private static Native Page(object stream, Native item, List<object> children)
        {
            var op = Operation();
            var cursor = children.Count > PageSize ? Note("stream", stream, "item", item, "rest", children.Skip(PageSize).ToList()) : null;
            WhenSignedIn(item["getAccount"] as Native, () => Notify("Item", "handleGetChildrenByPageNotification", Note("getStream", stream, "getItem", item,
                "getChildItems", children.Take(PageSize).ToList(), "getNextPageCursor", cursor, "getOperation", op)));
            return op;
        }

        // Accounts, their sign-in and sync, and the engine's data.db: what the add-in's account, sign-in and sync jobs reach.

        /// <summary>The settings each provider asks for when one of its accounts is added; a provider with none asks nothing.</summary>
        private static readonly Dictionary<string, Func<List<object>>> ProviderSettings = new Dictionary<string, Func<List<object>>>
        {
            ["Galsarel Content Server"] = () => new List<object> { Field("Content Server URL", "String", ""), Field("Transform Configuration", "Bool", false) },
            ["SharePointAdministrator"] = () => new List<object> { Field("Admin Site URL", "String", ""), Field("Transform Configuration", "Bool", false) },
            ["SharePoint"] = () => new List<object> { Field("Site URL", "String", "") },
        };

        /// <summary>
        /// Adds an account of the provider: the account observers are challenged for the provider's settings; the
        /// answer adds the account with the values it set (a cancel adds nothing). While the engine syncs, the new
        /// account is synced.
        /// </summary>
        private static void AddAccount(Native provider)
        {
            var name = (string)provider["getDisplayName"];
            var fields = ProviderSettings.TryGetValue(name, out var make) ? make() : new List<object>();
            var account = NewAccount(Engine.NextId(), provider, fields);
            account["getDefaultItemStream"] = NewStream(name, account);
            Action add = () =>
            {
                lock (Gate)
                {
                    account["getDisplayName"] = AccountName(account);
                    var root = NewRoot(account, Engine.NextId());
                    root["getLocation"] = Note("getId", Engine.NextId(), "getItem", root);
                    Engine.Accounts.Add(account);
                }
                Notify("Account", "handleAddNotification", Note("getAccounts", new List<object> { account }));
                if (Syncing) Sync(new List<Native> { account });
            };
            if (fields.Count == 0)
            {
                add();
                return;
            }
            var challenge = Note("getAccount", account, "getProvider", provider, "getProviderContentType", account["settings"], "resolve", add,
                "cancel", (Action)(() => Notify("Account", "handleAddErrorNotification", Note("getProvider", provider))));
            Notify("Account", "handleSettingsChallenge", Note("getChallenge", challenge, "getDescription", "Account settings"));
        }

        /// <summary>An account of the provider with these settings fields, signed out, with nothing in it yet.</summary>
        private static Native NewAccount(int id, Native provider, List<object> fields)
        {
            var name = (string)provider["getDisplayName"];
            var account = Note("getId", id, "getProvider", provider, "children", new List<object>(), "getSyncInterval", 900,
                "settings", Note("getName", name, "fields", fields), "signedIn", false, "cookies", new List<object>(), "headers", new List<object>());
            account["getDisplayName"] = AccountName(account);
            return account;
        }

        /// <summary>The content server's and the administrator site's providers.</summary>
        private static readonly string[] ServerProviders = { "Galsarel Content Server", "SharePointAdministrator" };

        /// <summary>
        /// The name the engine gives an account, from its provider's kind and its site: the content server's account is
        /// "Engage Server", an account with a site is named after the site's address, any other after its provider.
        /// </summary>
        private static string AccountName(Native account)
        {
            var provider = (string)((Native)account["getProvider"])["getDisplayName"];
            var address = Address(account);
            return ServerProviders.Contains(provider) ? "Engage Server" : address != "" ? address : provider;
        }

        /// <summary>The account's root item (its site, at its address): the top level of its stream, the account's items are its children.</summary>
        private static Native NewRoot(Native account, int id)
        {
            var name = (string)account["getDisplayName"];
            var root = Note("getId", id, "getDisplayName", name, "getAccount", account, "parent", null, "children", account["children"],
                "behaviors", new List<string> { "CanHaveChildren", "CanBeViewedAsWebPage", "CanBeSharedAsURI", "CanItemRefreshSync" }, "getIcon", null, "isOffline", false, "isInherit", false);
            root["getCurrentShareableUri"] = root["getURIToViewableWebPage"] = Note("getUrl", "", "getDisplayName", name);
            account["root"] = Engine.Items[id] = root;
            KeepAddress(account);
            return root;
        }

        /// <summary>
        /// The accounts (their provider, settings and site) and the streams an earlier run kept in data.db come back once
        /// the application has given the engine its document folder: the engine keeps them from one run to the next.
        /// </summary>
        private static void Load()
        {
            lock (Gate)
            {
                var file = Engine.AppSettings.TryGetValue("getDocPath", out var folder) && folder is string dir && dir.Length > 0 ? Path.Combine(dir, "data.db") : null;
                if (file == null || !File.Exists(file) || Engine.Accounts.Count > 0)
                    return;
                try
                {
                    using (var connection = new SQLiteConnection("Data Source=" + file))
                    {
                        connection.Open();
                        Func<string, int, List<object[]>> read = (sql, id) =>
                        {
                            var rows = new List<object[]>();
                            using (var command = new SQLiteCommand(sql, connection))
                            {
                                command.Parameters.AddWithValue("@id", id);
                                using (var reader = command.ExecuteReader())
                                    while (reader.Read())
                                    {
                                        var row = new object[reader.FieldCount];
                                        reader.GetValues(row);
                                        rows.Add(row);
                                    }
                            }
                            return rows;
                        };
                        var streams = new Dictionary<int, Native>();
                        foreach (var row in read("select a.pk, a.rootitemid, l.pk, p.itemstreamid, s.DisplayName from account a join Location l on l.itemid = a.rootitemid and l.isdefaultlocation = 1 join LocationPin p on p.locationid = l.pk join ItemStream s on s.pk = p.itemstreamid", 0))
                        {
                            int id = Convert.ToInt32(row[0]);
                            var settings = read("select FieldDisplayName, FieldType, StringValue, IntegerValue, BooleanValue from DynamicFieldInstance where FieldTargetId = @id", id);
                            var provider = Engine.Providers.Cast<Native>().FirstOrDefault(x => settings.Any(f => (string)f[0] == "provider" && (string)f[2] == (string)x["getDisplayName"]));
                            if (provider == null)
                                continue;
                            var fields = settings.Where(f => (string)f[0] != "provider").Select(f => (object)Field((string)f[0], (string)f[1],
                                (string)f[1] == "Bool" ? (object)(Convert.ToInt32(f[4]) != 0) : (string)f[1] == "Int" ? (object)Convert.ToInt32(f[3]) : f[2])).ToList();
                            var account = NewAccount(id, provider, fields);
                            var stream = NewStream((string)row[4], account);
                            stream["getId"] = Convert.ToInt32(row[3]);
                            account["getDefaultItemStream"] = streams[(int)stream["getId"]] = stream;
                            var root = NewRoot(account, Convert.ToInt32(row[1]));
                            root["getLocation"] = Note("getId", Convert.ToInt32(row[2]), "getItem", root);
                            Engine.Accounts.Add(account);
                        }
                        foreach (var row in read("select pk, DisplayName from ItemStream", 0).Where(r => !streams.ContainsKey(Convert.ToInt32(r[0]))))
                        {
                            var stream = NewStream((string)row[1], null);
                            streams[(int)(stream["getId"] = Convert.ToInt32(row[0]))] = stream;
                            Engine.Streams.Add(stream);
                        }
                        foreach (var row in read("select l.pk, l.itemid, p.itemstreamid from Location l join LocationPin p on p.locationid = l.pk where l.isdefaultlocation = 0", 0))
                            if (streams.TryGetValue(Convert.ToInt32(row[2]), out var stream) && Engine.Items.TryGetValue(Convert.ToInt32(row[1]), out var item))
                                ((List<Native>)stream["locations"]).Add(Note("getId", Convert.ToInt32(row[0]), "getItem", item));
                        foreach (var row in read("select max(pk) from (select pk from account union select pk from DynamicItem union select pk from Location union select pk from ItemStream)", 0))
                            Engine.LastId = Math.Max(Engine.LastId, row[0] is DBNull ? 0 : Convert.ToInt32(row[0]));
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceError("data.db not read: {0}", e);
                }
            }
        }

        /// <summary>The address of an account's site: the value of its settings' URL field ("" for none).</summary>
        private static string Address(Native account)
        {
            return ((List<object>)((Native)account["settings"])["fields"]).Cast<Native>().Where(IsAddress).Select(f => f["getValue"] as string).FirstOrDefault() ?? "";
        }

        /// <summary>The account's root item (its site) is found at the address its settings give.</summary>
        private static void KeepAddress(Native account)
        {
            lock (Gate)
                if (account.TryGetValue("root", out var root))
                    ((Native)((Native)root)["getCurrentShareableUri"])["getUrl"] = Address(account);
        }

        /// <summary>An account with a site is signed in once a sign-in was answered; one with nothing to sign in to always is.</summary>
        private static bool SignedIn(Native account)
        {
            lock (Gate) return (bool)account["signedIn"] || Address(account) == "";
        }

        /// <summary>
        /// Serves an account's items once it is signed in. An account that is not is first challenged to sign in, once
        /// for all the gets asked meanwhile: the answer signs it in and they are served; a cancel serves none.
        /// </summary>
        private static void WhenSignedIn(Native account, Action serve)
        {
            lock (Gate)
            {
                if (account != null && !SignedIn(account))
                {
                    bool asked = account.TryGetValue("waiting", out var waiting) && waiting != null;
                    if (!asked) account["waiting"] = waiting = new List<Action>();
                    ((List<Action>)waiting).Add(serve);
                    if (!asked) ChallengeSignIn(account);
                    return;
                }
            }
            serve();
        }

        /// <summary>A web request's result: its address, status, headers and cookies; a sign-in writes its answer in it.</summary>
        private static Native WebResult(string url, int status)
        {
            var result = Note("getRequestUrl", url, "getStatusCode", status, "getResponseHeaders", new List<object>(), "getCookies", new List<object>());
            result["getWebRWResult"] = result;
            return result;
        }

        /// <summary>
        /// Challenges the account observers to sign the account in, with the web sign-in at its site (reaching the
        /// site's address ends it) and, for the content server's accounts, the sign-in settings it keeps (the user's
        /// name or mail). The content type the answer sets signs the account in; a cancel leaves it signed out.
        /// </summary>
        private static void ChallengeSignIn(Native account)
        {
            var address = Address(account);
            var web = Note("kind", "Web", "getDisplayName", "Web Sign-In", "getWebResult", WebResult(address, 0),
                "getHints", new List<object> { Note("webResultHint", WebResult(address, 200), "isLeadToEndState", true) });
            var types = new List<object> { AuthType("Web Authentication", web) };
            var provider = (string)((Native)account["getProvider"])["getDisplayName"];
            if (ServerProviders.Contains(provider))
                types.Insert(0, AuthType("Web Authentication Settings", Field("Username or Email", "String", "")));
            var challenge = Note("getAccount", account, "getAuthContentTypes", types, "getAuthContentType", null);
            challenge["resolve"] = (Action)(() => SignIn(account, (Native)challenge["getAuthContentType"]));
            challenge["cancel"] = (Action)(() => SignIn(account, null));
            Notify("Account", "handleAuthenticationChallenge", Note("getChallenge", challenge, "getDescription", "Sign in to " + address));
        }

        private static Native AuthType(string name, Native field)
        {
            var fields = new List<object> { field };
            return Note("getName", name, "fields", fields, "getFields", fields);
        }

        /// <summary>
        /// The answer to a sign-in: with a content type the account is signed in (a web sign-in's result gives its
        /// cookies and headers), the observers are told, and the gets that waited are served. Without one it stays
        /// signed out and they are dropped.
        /// </summary>
        private static void SignIn(Native account, Native answer)
        {
            List<Action> waiting;
            lock (Gate)
            {
                waiting = account["waiting"] as List<Action> ?? new List<Action>();
                account["waiting"] = null;
                if (answer != null)
                {
                    account["signedIn"] = true;
                    var result = ((List<object>)answer["fields"]).Cast<Native>().Where(f => (string)f["kind"] == "Web").Select(f => (Native)f["getWebResult"]).FirstOrDefault();
                    if (result != null)
                    {
                        account["cookies"] = result["getCookies"];
                        account["headers"] = result["getResponseHeaders"];
                    }
                }
            }
            if (answer == null)
            {
                Notify("Account", "handleAuthenticationCancelNotification", Note("getAccount", account));
                return;
            }
            Notify("Account", "handleAuthenticationStatusNotification", Note("getAccount", account, "isAuthenticated", true));
            foreach (var serve in waiting) serve();
        }

        /// <summary>
        /// Syncs the accounts, one after another: each one's sync start, then its sync complete (under the given operation,
        /// else one of its own). An account that is not signed in is first challenged to sign in, as before its items are read.
        /// </summary>
        private static void Sync(List<Native> accounts, Native operation = null)
        {
            foreach (var account in accounts)
            {
                Native op;
                lock (Gate)
                {
                    Engine.Synced.Add(account);
                    op = operation ?? Operation();
                }
                WhenSignedIn(account, () =>
                {
                    Notify("Sync", "handleSyncAccountStartNotification", Note("getAccount", account, "getOperation", op));
                    Notify("Sync", "handleSyncAccountCompleteNotification", Note("getAccount", account, "getOperation", op));
                });
            }
        }

        /// <summary>The engine transforms its configuration and tells the configuration observers.</summary>
        private static void Transform()
        {
            Notify("HermesConfig", "handleHermesTransformStartNotification", Note());
            Notify("HermesConfig", "handleHermesTransformCompleteNotification", Note());
        }

        /// <summary>
        /// The local copy of a document that is opened, in the engine's document folder: the file as the server holds
        /// it (its size), made on the first open.
        /// </summary>
        private static string LocalCopy(Native item)
        {
            string path;
            lock (Gate)
                path = Path.Combine((string)Engine.AppSettings["getDocPath"], "Files", item["getId"].ToString(), (string)item["getFileName"]);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, new byte[item.TryGetValue("getFileSize", out var size) ? Convert.ToInt32(size) : 0]);
            }
            return path;
        }

        /// <summary>A table of data.db the engine writes: its columns, the first Keys of which find a row.</summary>
        private class Table
        {
            public string Name, Stale;
            public string[] Columns;
            public int Keys;
        }

        /// <summary>
        /// The tables the product reads from data.db. Stale: what an earlier run left that is the engine's own (not the
        /// cookies the product keeps in DynamicFieldInstance, which have no target).
        /// </summary>
        private static readonly Table[] Tables =
        {
            new Table { Name = "account", Columns = new[] { "pk", "rootitemid" }, Keys = 1, Stale = "delete from account" },
            new Table { Name = "DynamicItem", Columns = new[] { "pk", "ParentId", "ItemType" }, Keys = 1, Stale = "delete from DynamicItem" },
            new Table { Name = "DynamicFieldInstance", Columns = new[] { "FieldTargetId", "FieldDisplayName", "FieldInternalName", "FieldType", "StringValue", "IntegerValue", "BooleanValue" }, Keys = 2, Stale = "delete from DynamicFieldInstance where FieldTargetId is not null" },
            new Table { Name = "Location", Columns = new[] { "pk", "itemid", "isdefaultlocation" }, Keys = 1, Stale = "delete from Location" },
            new Table { Name = "LocationPin", Columns = new[] { "locationid", "itemstreamid" }, Keys = 2, Stale = "delete from LocationPin" },
            new Table { Name = "ItemStream", Columns = new[] { "pk", "DisplayName" }, Keys = 1, Stale = "delete from ItemStream" },
        };

        private static readonly string[] Schema =
        {
            "create table if not exists account(pk integer primary key, rootitemid integer)",
            "create table if not exists DynamicItem(pk integer primary key, ParentId integer, ItemType text)",
            "create table if not exists DynamicFieldInstance(pk integer primary key, FieldTargetId integer, FieldInternalName text, FieldDisplayName text, FieldType text, StringValue text, IntegerValue integer, BooleanValue integer)",
            "create table if not exists Location(pk integer primary key, itemid integer, isdefaultlocation integer)",
            "create table if not exists LocationPin(locationid integer, itemstreamid integer)",
            "create table if not exists ItemStream(pk integer primary key, DisplayName text)",
            "create table if not exists View(pk integer primary key, list integer, view_DATA blob)",
            "create table if not exists Field(list integer, field_name text, display_name text)",
        };

        /// <summary>
        /// The engine's state as rows of data.db, by table and key: each account and its root item (its site, whose
        /// remote_url is the account's address), the items of the accounts (type, parent, remote_url, metadata
        /// fields), the streams with their locations (the root of an account is its default stream's default location).
        /// </summary>
        private static Dictionary<string, Dictionary<string, object[]>> Rows()
        {
            var rows = Tables.ToDictionary(t => t.Name, t => new Dictionary<string, object[]>());
            Action<string, object[]> row = (table, values) => rows[table][string.Join("\u001f", values.Take(Tables.Single(t => t.Name == table).Keys))] = values;
            foreach (var account in Engine.Accounts)
            {
                var root = (Native)account["root"];
                var stream = (Native)account["getDefaultItemStream"];
                var location = (Native)root["getLocation"];
                row("account", new object[] { account["getId"], root["getId"] });
                // The account's provider and settings, which the engine reads back at its next start.
                row("DynamicFieldInstance", new object[] { account["getId"], "provider", "provider", "String", ((Native)account["getProvider"])["getDisplayName"], null, null });
                foreach (Native field in (List<object>)((Native)account["settings"])["fields"])
                {
                    var value = field["getValue"];
                    row("DynamicFieldInstance", new object[] { account["getId"], field["getDisplayName"], field["getDisplayName"], field["kind"],
                        value as string, value is int ? value : null, value is bool b ? (object)(b ? 1 : 0) : null });
                }
                row("Location", new object[] { location["getId"], root["getId"], 1 });
                row("LocationPin", new object[] { location["getId"], stream["getId"] });
            }
            foreach (var item in Engine.Items.Values.Where(i => i.ContainsKey("getAccount") && Engine.Accounts.Contains(i["getAccount"] as Native)))
            {
                var account = (Native)item["getAccount"];
                var parent = item["parent"] as Native;
                bool isRoot = item == account["root"];
                string type = isRoot ? "site" : !((List<string>)item["behaviors"]).Contains("CanHaveChildren") ? "document" : parent == null ? "list" : "folder";
                row("DynamicItem", new object[] { item["getId"], isRoot ? 0 : (parent ?? (Native)account["root"])["getId"], type });
                var url = item.TryGetValue("getCurrentShareableUri", out var link) && link is Native l ? l["getUrl"] as string : null;
                if (!string.IsNullOrEmpty(url))
                    row("DynamicFieldInstance", new object[] { item["getId"], "remote_url", "remote_url", "String", url, null, null });
                if (item.TryGetValue("contentType", out var contentType))
                    foreach (Native field in (List<object>)((Native)contentType)["fields"])
                    {
                        var value = field["getValue"];
                        row("DynamicFieldInstance", new object[] { item["getId"], field["getDisplayName"], field["getDisplayName"], field["kind"],
                            value as string, value is int ? value : null, value is bool b ? (object)(b ? 1 : 0) : null });
                    }
            }
            foreach (var stream in Engine.Accounts.Select(x => (Native)x["getDefaultItemStream"]).Concat(Engine.Streams))
            {
                row("ItemStream", new object[] { stream["getId"], stream["getDisplayName"] });
                foreach (var location in (List<Native>)stream["locations"])
                {
                    row("Location", new object[] { location["getId"], ((Native)location["getItem"])["getId"], 0 });
                    row("LocationPin", new object[] { location["getId"], stream["getId"] });
                }
            }
            return rows;
        }

        /// <summary>
        /// Writes the engine's state into data.db in the application's document folder (once its settings gave one):
        /// the rows that changed since the last write, in one transaction. A failed write is traced, as the engine logs.
        /// </summary>
        private static void Save()
        {
            lock (Gate)
            {
                if (s_state == null || !(Engine.AppSettings.TryGetValue("getDocPath", out var folder) && folder is string dir && dir.Length > 0))
                    return;
                try
                {
                    var file = Path.Combine(dir, "data.db");
                    var rows = Rows();
                    var written = File.Exists(file) ? Engine.Written : null;
                    if (written != null && Tables.All(t => rows[t.Name].Count == written[t.Name].Count && rows[t.Name].All(r => written[t.Name].TryGetValue(r.Key, out var w) && w.SequenceEqual(r.Value))))
                        return;
                    using (var connection = new SQLiteConnection("Data Source=" + file))
                    {
                        connection.Open();
                        using (var transaction = connection.BeginTransaction())
                        {
                            Func<string, string[], object[], int> run = (sql, names, values) =>
                            {
                                using (var command = new SQLiteCommand(sql, connection, transaction))
                                {
                                    for (int i = 0; i < names.Length; i++) command.Parameters.AddWithValue("@" + names[i], values[i] ?? DBNull.Value);
                                    return command.ExecuteNonQuery();
                                }
                            };
                            foreach (var sql in written == null ? Schema.Concat(Tables.Select(t => t.Stale)) : new string[0])
                                run(sql, new string[0], new object[0]);
                            foreach (var table in Tables)
                            {
                                var keys = table.Columns.Take(table.Keys).ToArray();
                                var delete = "delete from " + table.Name + " where " + string.Join(" and ", keys.Select(k => k + " = @" + k));
                                var insert = "insert into " + table.Name + " (" + string.Join(", ", table.Columns) + ") values (" + string.Join(", ", table.Columns.Select(c => "@" + c)) + ")";
                                var before = written == null ? new Dictionary<string, object[]>() : written[table.Name];
                                foreach (var gone in before.Where(w => !rows[table.Name].ContainsKey(w.Key)))
                                    run(delete, keys, gone.Value);
                                foreach (var changed in rows[table.Name].Where(r => !(before.TryGetValue(r.Key, out var w) && w.SequenceEqual(r.Value))))
                                {
                                    run(delete, keys, changed.Value);
                                    run(insert, table.Columns, changed.Value);
                                }
                            }
                            transaction.Commit();
                        }
                    }
                    Engine.Written = rows;
                }
                catch (Exception e)
                {
                    Trace.TraceError("data.db not written: {0}", e);
                }
            }
        }

        private static readonly Dictionary<string, Func<object[], object>> Entries = new Dictionary<string, Func<object[], object>>
        {
            ["HermesFactory_instance"] = a =>
            {
                lock (Gate)
                {
                    if (s_state == null)
                    {
                        s_state = new State();
                        foreach (var name in new[] { "Galsarel Content Server", "SharePointAdministrator", "Dropbox", "SharePoint" })
                            s_state.Providers.Add(Note("getId", s_state.NextId(), "getDisplayName", name, "getImage", null));
                    }
                    return s_state.Hermes;
                }
            },
            ["HermesFactory_release"] = a => { lock (Gate) s_state = null; return null; },
            ["IHermes_initialize"] = a =>
            {
                var observer = (Director)Obj(a[1]);
                lock (Gate) Engine.Observers["App"] = new List<Director> { observer };
                var settings = Engine.AppSettings;
                var challenge = Note("getContentType", settings,
                    "resolve", (Action)(() => { Load(); Notify("App", "handleInitializationCompleteNotification", Note("getAppSettings", settings)); }),
                    "cancel", (Action)(() => Notify("App", "handleInitializationFailedNotification", Note())));
                Tell(new List<Director> { observer }, "handleSettingsChallenge", Note("getChallenge", challenge, "getDescription", "Application settings"));
                return null;
            },
            // The engine asks the application for its user settings; their resolution is its settings notification, and
            // the configuration transform when an account's settings ask for it.
            ["IHermes_setAppUserSettings"] = a =>
            {
                var settings = (Native)Engine.AppSettings["getAppUserSettings"];
                var challenge = Note("getContentType", settings,
                    "resolve", (Action)(() =>
                    {
                        Notify("App", "handleSettingsNotification", Note());
                        bool transform;
                        lock (Gate) transform = Engine.Accounts.Any(account => ((List<object>)((Native)account["settings"])["fields"]).Cast<Native>()
                            .Any(f => (string)f["getDisplayName"] == "Transform Configuration" && (bool)f["getValue"]));
                        if (transform) Transform();
                    }),
                    "cancel", (Action)(() => Notify("App", "handleSettingsErrorNotification", Note())));
                Notify("App", "handleUserSettingsChallenge", Note("getChallenge", challenge, "getDescription", "Application user settings"));
                return null;
            },
            // The given proxy configuration, asked once per host; the stand-in makes no web requests, so it never asks.
            ["StandardProxyConfigurations_CreateHostCachedConfiguration"] = a => Note("internal", Obj(a[0])),
            ["IHermes_getSyncConflictManager"] = a => Engine.Hermes,
            ["ISyncConflictManager_resolveConflicts__SWIG_0"] = a => { ChallengeConflicts(); return null; },
            ["IHermes_shutdown"] = a => { lock (Gate) Engine.Observers.Clear(); return null; },
            ["IHermes_getServiceProviders"] = a => Engine.Providers,
            ["IHermes_getAccountManager"] = a => Engine.AccountManager,
            ["IHermes_getStreamManager"] = a => Engine.StreamManager,
            ["IHermes_getBehaviorConsultant"] = a => Engine.Consultant,
            ["IHermes_startSync"] = a =>
            {
                List<Native> accounts;
                lock (Gate) { accounts = Engine.Accounts.ToList(); Engine.Syncing = true; Engine.Synced.Clear(); }
                Sync(accounts);
                return null;
            },
            ["IHermes_stopSync"] = a => { lock (Gate) Engine.Syncing = false; return null; },
            ["IHermes_getQueryManager"] = a => Engine.QueryManager,
            ["IItemQuerySort_SortBy"] = a => Note("property", a[0], "order", a[1]),
            ["IChallenge_resolve"] = a => { ((Action)((Native)Obj(a[0]))["resolve"])(); return null; },
            ["IChallenge_cancel"] = a => { ((Action)((Native)Obj(a[0]))["cancel"])(); return null; },
            ["new_SyncString__SWIG_1"] = a => a[0],
            ["SyncString_std_str"] = a => Obj(a[0]),

            ["IAccountManager_supportsCanAddAccounts"] = a => Supports(Engine.AccountManager),
            ["IAccountManager_supportsCanRemoveAccounts"] = a => Supports(Engine.AccountManager),
            ["IAccountManager_getAllAccounts"] = a =>
            {
                lock (Gate) Notify("Account", "handleGetNotification", Note("getAccounts", Engine.Accounts.Cast<object>().ToList()));
                lock (Gate) Sync(Engine.Syncing ? Engine.Accounts.Where(x => !Engine.Synced.Contains(x)).ToList() : new List<Native>());
                return null;
            },
            ["ICanAddAccountsTo_canAdd"] = a => Note("provider", Obj(a[1])),
            ["ICanAddTo_IAccount_add"] = a =>
            {
                foreach (Native op in Elements(Obj(a[1])))
                    AddAccount((Native)op["provider"]);
                return Operation();
            },
            ["IAccount_setAccountSettings"] = a =>
            {
                var account = (Native)Obj(a[0]);
                var settings = (Native)account["settings"];
                var challenge = Note("getAccount", account, "getProvider", account["getProvider"], "getProviderContentType", settings,
                    "resolve", (Action)(() => { KeepAddress(account); Notify("Account", "handleSettingsNotification", Note("getAccount", account, "getAccountSettings", settings)); }),
                    "cancel", (Action)(() => Notify("Account", "handleSettingsErrorNotification", Note("getAccount", account))));
                Notify("Account", "handleSettingsChallenge", Note("getChallenge", challenge, "getDescription", "Account settings"));
                return null;
            },
            ["IAccount_supportsCanSetSyncInterval"] = a => Supports(Obj(a[0])),
            // The engine asks the account observers for the account's sync interval; resolving keeps the field's value.
            ["ICanSetSyncInterval_setSyncInterval"] = a =>
            {
                var account = (Native)Obj(a[0]);
                var field = Field("Sync Interval", "Int", account["getSyncInterval"]);
                var challenge = Note("getAccount", account, "getSyncIntervalField", field,
                    "resolve", (Action)(() =>
                    {
                        lock (Gate) account["getSyncInterval"] = field["getValue"];
                        Notify("Account", "handleSyncIntervalNotification", Note("getAccount", account, "getSyncInterval", field["getValue"]));
                    }),
                    "cancel", (Action)(() => Notify("Account", "handleSyncIntervalCancelNotification", Note("getAccount", account))));
                Notify("Account", "handleSyncIntervalChallenge", Note("getChallenge", challenge));
                return null;
            },
            ["ICanRemoveFrom_IAccount_canRemove__SWIG_1"] = a => Note("id", a[1]),
            ["ICanRemoveFrom_IAccount_remove"] = a => Remove(a, "Account", "getAccountIds", Engine.Accounts,
                id => Note("getAccountId", id, "getAccount", null, "getErrorMessage", "There is no account with id " + id)),

            ["IStreamManager_supportsCanAddItemStreams"] = a => Supports(Engine.StreamManager),
            ["IStreamManager_supportsCanRemoveItemStreams"] = a => Supports(Engine.StreamManager),
            ["IStreamManager_getAllItemStreams"] = a =>
            {
                lock (Gate)
                    Notify("ItemStream", "handleGetNotification", Note("getStreams", Engine.Accounts.Select(x => x["getDefaultItemStream"]).Concat(Engine.Streams).ToList()));
                return null;
            },
            ["ICanAddItemStreamsTo_canAdd__SWIG_0"] = a => Note("name", Obj(a[1])),
            ["ICanAddItemStreamsTo_canAdd__SWIG_1"] = a => Note("name", null),
            ["ICanAddTo_IItemStream_add"] = a => Add(a, "ItemStream", "getStreams", Engine.Streams,
                op => NewStream((string)op["name"] ?? "Stream " + (Engine.Streams.Count + 1), null)),
            ["ICanRemoveFrom_IItemStream_canRemove__SWIG_1"] = a => Note("id", a[1]),
            ["ICanRemoveFrom_IItemStream_remove"] = a => Remove(a, "ItemStream", "getStreamIds", Engine.Streams,
                id => Note("getErrorMessage", "There is no item stream with id " + id)),

            ["IItemStream_getTopLevelItems"] = a =>
            {
                var stream = (Native)Obj(a[0]);
                var account = (Native)stream["account"];
                WhenSignedIn(account, () =>
                {
                    lock (Gate)
                        Notify("Item", "handleGetItemsNotification", Note("getStream", stream, "getItems", account == null ? new List<object>() : new List<object> { account["root"] }));
                });
                return null;
            },
            ["IItemStream_getAllLocations"] = a =>
            {
                var stream = (Native)Obj(a[0]);
                lock (Gate)
                    Notify("ItemStream", "handleLocationsGetNotification", Note("getStream", stream, "getLocations", ((List<Native>)stream["locations"]).Cast<object>().ToList()));
                return Operation();
            },
            ["ICanAddLocationsTo_canAdd"] = a => Note("location", Obj(a[1])),
            // A stream's own facet adds to the stream; the stream manager's, to the stream each operation names.
            ["ICanAddTo_ILocation_add"] = a =>
            {
                foreach (var added in Elements(Obj(a[1])).Cast<Native>().GroupBy(op => (Native)(op.TryGetValue("stream", out var stream) ? stream : Obj(a[0]))))
                    AddLocations(added.Key, added.Select(op => (Native)op["location"]).ToList());
                return Operation();
            },
            ["ICanRemoveFrom_ILocation_canRemove"] = a => Note("id", ((Native)Obj(a[1]))["getId"]),
            ["ICanRemoveFrom_ILocation_remove"] = a => Remove(a, "ItemStream", "getRemovedLocationIds", (List<Native>)((Native)Obj(a[0]))["locations"],
                id => Note("getLocationIds", new List<object> { id }), "handleLocationsRemovedNotification", "handleLocationRemoveErrorNotification"),
            ["ICanTakeOffline_inherit"] = a =>
            {
                lock (Gate) { var item = (Native)Obj(a[0]); item["isInherit"] = true; item["isOffline"] = false; }
                return null;
            },
            ["IHermes_getSyncManager"] = a => Engine.SyncManager,
            ["ISyncManager_clean"] = a => null,  // the stand-in keeps no local copies to drop
            ["ISyncConflictsChallenge_visitConflicts"] = a =>
            {
                foreach (Native conflict in (List<object>)((Native)Obj(a[0]))["getConflicts"])
                    Visit((Director)Obj(a[1]), "visit" + conflict["kind"] + "Conflict", conflict);
                return null;
            },
            ["ISyncNamingConflict_renameOriginalItem"] = Resolution("getOriginalItem"),
            ["ISyncNamingConflict_renameConflictingItem"] = Resolution("getConflictingItem"),
            // Overwriting replaces the original: it goes, the conflicting item keeps the name.
            ["ISyncNamingConflict_overwriteOriginalItem"] = a =>
            {
                var conflict = (Native)Obj(a[0]);
                lock (Gate) conflict["resolution"] = (Action)(() => Removed((Native)conflict["getOriginalItem"]));
                return null;
            },
            ["ISyncConflict_isValidResolution"] = a =>
            {
                var chosen = ((Native)Obj(a[0]))["resolution"] != null;
                return Note("first", chosen, "second", chosen ? "" : "No resolution is chosen");
            },
            ["IHaveMetaData_getMetaData"] = a =>
            {
                var item = (Native)Obj(a[0]);
                Notify("Item", "handleMetaDataNotification", Note("getItem", item, "getContentType", item["contentType"]));
                return Operation();
            },
            ["IContentType_visitFields"] = a =>
            {
                List<object> fields;
                lock (Gate) fields = ((List<object>)((Native)Obj(a[0]))["fields"]).ToList();
                foreach (Native field in fields)
                    Visit((Director)Obj(a[1]), "visit" + field["kind"] + "Field", field);
                return null;
            },
            ["IHermes_getItemFactory"] = a => Engine.Hermes,
            ["IItemFactory_LoadItemById"] = a => { lock (Gate) return Engine.Items.TryGetValue((int)a[1], out var item) ? item : null; },
            ["IItemStream_getChildItems"] = a =>
            {
                var item = (Native)Obj(a[1]);
                var stream = Obj(a[0]);
                WhenSignedIn((Native)item["getAccount"], () =>
                {
                    lock (Gate)
                        Notify("Item", "handleGetChildrenNotification", Note("getStream", stream, "getItem", item, "getChildItems", ((List<object>)item["children"]).ToList()));
                });
                return Operation();
            },

            // Paged child reads and predefined views of synced folders, unpinning a location by its id, removing an account.
            ["IQueryManager_createItemQuery__SWIG_0"] = a => Note("getSort", Obj(a[1]), "getFilter", Obj(a[2])),
            ["IQueryManager_createItemQuery__SWIG_1"] = a => Note("getSort", Obj(a[1]), "getFilter", null),
            ["IQueryManager_createItemQuery__SWIG_2"] = a => Note("getSort", null, "getFilter", Obj(a[1])),
            ["IItemStream_getChildItemsByPage__SWIG_0"] = a => Page(Obj(a[0]), (Native)Obj(a[1]), Children((Native)Obj(a[1]), (Native)Obj(a[2]))),
            ["IItemStream_getChildItemsByPage__SWIG_1"] = a => Page(Obj(a[0]), (Native)Obj(a[1]), Children((Native)Obj(a[1]), (Native)((Native)Obj(a[2]))["getQuery"])),
            ["IItemStream_getChildItemsByPageContinue"] = a =>
            {
                var cursor = (Native)Obj(a[1]);
                return Page(cursor["stream"], (Native)cursor["item"], (List<object>)cursor["rest"]);
            },
            ["IHavePredefinedViews_getPredefinedViews"] = a =>
            {
                var item = (Native)Obj(a[0]);
                List<object> views;
                lock (Gate) views = ((List<object>)item["views"]).ToList();
                var op = Operation();
                Notify("Item", "handleViewsNotification", Note("getItem", item, "getOperation", op, "getDefaultView", views[0], "getViews", views));
                return op;
            },
            ["ICanRemoveFrom_ILocation_canRemove__SWIG_1"] = a => Note("id", a[1]),

            // An item's parent, the fields a view shows of an item, items by their address, stream locations added by the
            // stream manager (an account's default stream is the base of its paths).
            ["IItemStream_getParentItem"] = a =>
            {
                var stream = Obj(a[0]);
                var item = (Native)Obj(a[1]);
                WhenSignedIn((Native)item["getAccount"], () => Notify("Item", "handleGetParentNotification", Note("getStream", stream, "getItem", item, "getParentItem", Parent(item))));
                return null;
            },
            ["IView_visitItemFields"] = a =>
            {
                var item = (Native)Obj(a[2]);
                List<Native> shown;
                lock (Gate)
                {
                    var fields = ItemFields(item);
                    shown = ((List<object>)((Native)Obj(a[0]))["getProperties"]).SelectMany(p => fields.Where(f => (string)f["getDisplayName"] == (string)((Native)p)["getDisplayName"])).ToList();
                }
                foreach (var field in shown)
                    Visit((Director)Obj(a[1]), "visit" + field["kind"] + "Field", field);
                return null;
            },
            ["IAccount_supportsCanGetItemFromString"] = a => Supports(Obj(a[0])),
            ["ICanGetItemFromString_getItemFromString"] = a =>
            {
                var account = (Native)Obj(a[0]);
                var url = Uri.UnescapeDataString(((string)Obj(a[1])).TrimEnd('/'));
                WhenSignedIn(account, () =>
                {
                    Native item;
                    lock (Gate)
                        item = Engine.Items.Values.FirstOrDefault(i => i.TryGetValue("getAccount", out var owner) && owner == account && i.TryGetValue("getCurrentShareableUri", out var link)
                            && string.Equals(Uri.UnescapeDataString(((((Native)link)["getUrl"] as string) ?? "").TrimEnd('/')), url, StringComparison.OrdinalIgnoreCase));
                    if (item != null)
                        Notify("Item", "handleGetItemFromStringNotification", Note("getStream", account["getDefaultItemStream"], "getItem", item));
                    else
                        Notify("Item", "handleGetItemFromStringErrorNotification", Note("getStream", account["getDefaultItemStream"], "getItem", account["root"], "getErrorMessage", "There is no item at " + url));
                });
                return null;
            },
            ["IStreamManager_supportsCanAddLocationsTo"] = a => Supports(Engine.StreamManager),
            ["IStreamManager_supportsCanRemoveLocationsFrom"] = a => Supports(Engine.StreamManager),
            ["ICanAddLocationsTo_addLocation"] = a => { lock (Gate) return Note("stream", Obj(a[1]), "location", ((Native)Obj(a[2]))["getLocation"]); },
            ["ICanAddLocationsTo_supportsHasPath"] = a => Supports(Obj(a[0])),
            ["IHasPath_isBase"] = a => { lock (Gate) return ((Native)Obj(a[1]))["isDefaultStream"]; },

            // Accounts: sign-in, web identity, removal, account and item syncs, opening documents (helpers above).
            ["IAccount_isAuthenticated"] = a => SignedIn((Native)Obj(a[0])),
            ["IAccount_getWebIdentity"] = a =>
            {
                var account = (Native)Obj(a[0]);
                Native request;
                lock (Gate) request = Note("getRequestUrl", Address(account), "getCookies", account["cookies"], "getHeaders", account["headers"]);
                Notify("Account", "handleWebIdentityNotification", Note("getAccount", account, "getWebRequest", request));
                return null;
            },
            ["IAuthContentType_visitFields"] = a => Entries["IContentType_visitFields"](a),
            ["new_SyncStringMap__SWIG_0"] = a => new List<object>(),
            ["SyncStringMap_Add"] = a => { lock (Gate) ((List<object>)Obj(a[0])).Add(new KeyValuePair<string, string>((string)Obj(a[1]), (string)Obj(a[2]))); return null; },
            ["SyncStringMap_keyAt"] = a => { lock (Gate) return ((KeyValuePair<string, string>)((List<object>)Obj(a[0]))[(int)a[1]]).Key; },
            ["SyncStringMap_valueAt"] = a => { lock (Gate) return ((KeyValuePair<string, string>)((List<object>)Obj(a[0]))[(int)a[1]]).Value; },
            ["ICanRemoveFrom_IAccount_canRemove__SWIG_0"] = a =>
            {
                var account = (Native)Obj(a[1]);
                lock (Gate) return Engine.Accounts.Contains(account) ? Note("id", account["getId"]) : null;
            },
            ["ISyncManager_startSync"] = a =>
            {
                var op = Operation();
                Sync(new List<Native> { (Native)Obj(a[1]) }, op);
                return op;
            },
            // A refresh sync reads the item again from its server: the observers get it (a folder, its children) as updated.
            ["ISyncManager_startItemRefreshSync"] = a =>
            {
                var item = (Native)Obj(a[1]);
                var account = (Native)item["getAccount"];
                var op = Operation();
                WhenSignedIn(account, () =>
                {
                    lock (Gate)
                    {
                        bool folder = ((List<string>)item["behaviors"]).Contains("CanHaveChildren");
                        Notify("Item", "handleUpdateNotification", Note("getItem", folder ? item : item["parent"] ?? account["root"], "getStream", account["getDefaultItemStream"],
                            "getUpdatedChildItems", folder ? ((List<object>)item["children"]).ToList() : new List<object> { item }, "getOperation", op));
                    }
                });
                return op;
            },
            // Opening a document downloads it: the observers get the path of its local copy.
            ["ICanOpen_open"] = a =>
            {
                var item = (Native)Obj(a[0]);
                var account = (Native)item["getAccount"];
                var op = Operation();
                WhenSignedIn(account, () => Notify("Item", "handleOpenNotification", Note("getItem", item, "getStream", account["getDefaultItemStream"], "getItemPath", LocalCopy(item), "getOperation", op)));
                return op;
            },
        };

        private static readonly Regex Method = new Regex(@"^(?<cls>\w+?)_(?<m>[a-zA-Z][a-zA-Z0-9]*)(?:_get)?(?:__SWIG_\d+)?$");

        /// <summary>The getter a setter writes: setValue → getValue, setIsOffline → isOffline.</summary>
        private static string Getter(string setter)
        {
            return setter.StartsWith("setIs") ? "is" + setter.Substring(5) : "get" + setter.Substring(3);
        }

        /// <summary>Answers an entry point; what the answer tells goes out once it has returned.</summary>
        internal static object Call(string name, Type returnType, object[] args)
        {
            t_calls++;
            try
            {
                return Answer(name, returnType, args);
            }
            finally
            {
                if (--t_calls == 0 && t_held != null)
                {
                    var held = t_held;
                    t_held = null;
                    foreach (var tell in held)
                        s_told.Add(tell);
                }
            }
        }

        private static object Answer(string name, Type returnType, object[] args)
        {
            var entry = Regex.Replace(name, @"__SWIG_\d+$", "");
            object r;
            if (Entries.TryGetValue(name, out var f) || Entries.TryGetValue(entry, out f))
                r = f(args);
            else if (name.EndsWith("_SWIGUpcast") || name.EndsWith("_SWIGSmartPtrUpcast"))
                return args[0];
            else if (name.StartsWith("delete_") || Regex.IsMatch(name, @"^I\w*Observer_handle\w+$"))
                return null;  // handles are dropped with their wrapper; the engine's own observer handlers do nothing
            else if (name.StartsWith("new_") && args.Length == 0 && typeof(ZenvoLinPINVOKE).GetMethod(entry.Substring(4) + "_director_connect") != null)
                r = new Director();  // an object whose methods a .NET subclass supplies
            else if (name.EndsWith("_director_connect"))
            {
                ((Director)Obj(args[0])).Delegates = args.Skip(1).ToArray();
                return null;
            }
            else if (Regex.IsMatch(name, @"^IHermes_register\w+Observer$"))
            {
                lock (Gate)
                {
                    var kind = Regex.Match(name, @"register(\w+)Observer").Groups[1].Value;
                    if (!Engine.Observers.TryGetValue(kind, out var list)) Engine.Observers[kind] = list = new List<Director>();
                    list.Add((Director)Obj(args[1]));
                }
                return null;
            }
            else if (Regex.IsMatch(name, @"^new_\w+_List__SWIG_0$"))
                r = new List<object>();
            else if (Obj(args.FirstOrDefault()) is List<object> list && Regex.IsMatch(name, @"_(size|getitem|getitemcopy|Add)$"))
            {
                lock (Gate)
                {
                    if (name.EndsWith("_size")) return Convert.ChangeType(list.Count, returnType);
                    if (name.EndsWith("_Add")) { list.Add(args[1] is IntPtr ? Obj(args[1]) : args[1]); return null; }
                    r = list[(int)args[1]];
                }
            }
            else if (Obj(args.FirstOrDefault()) is Native n && Regex.IsMatch(name, @"^IBehaviorConsultant_(everS|s)upports\w+$"))
            {
                var item = (Native)Obj(args[1]);
                // An object without behaviors (a location) supports none.
                var behavior = item.TryGetValue("behaviors", out var behaviors) && ((List<string>)behaviors).Contains(Regex.Match(entry, @"_(?:everS|s)upports(\w+)").Groups[1].Value) ? item : null;
                if (args.Length == 3)
                    args[2] = Ptr(behavior);
                if (returnType == typeof(bool))
                    return behavior != null;
                r = Supports(behavior);
            }
            else if (Obj(args.FirstOrDefault()) is Native self && Method.Match(name) is Match m && m.Success && m.Groups["m"].Value.StartsWith("set") && args.Length == 2 && (self == s_state?.AppSettings || self.ContainsKey(Getter(m.Groups["m"].Value))))
            {
                lock (Gate) self[Getter(m.Groups["m"].Value)] = args[1] is IntPtr ? Obj(args[1]) : args[1];
                return returnType == typeof(bool) ? (object)true : null;
            }
            else if (Obj(args.FirstOrDefault()) is Native obj && Method.Match(name) is Match g && g.Success && obj.ContainsKey(g.Groups["m"].Value) && args.Length == 1)
                r = obj[g.Groups["m"].Value];
            else
            {
                Log(ILogger.LogVerbosity.VERBOSITY_ERROR, "no entry point " + name);
                throw new NotImplementedException("ZenvoLin engine entry point " + name);
            }

            if (returnType == typeof(void)) return null;
            if (returnType == typeof(IntPtr)) return Ptr(r);
            return r is IConvertible && returnType != typeof(string) ? Convert.ChangeType(r, returnType) : r;
        }

        // Uploads: items made from local paths join folders (naming-conflict and metadata challenges, add and add-error notifications); locations that take items only once prepared.
        private static readonly bool UploadEntriesJoined = Join(new Dictionary<string, Func<object[], object>>
        {
            // A local file, or a folder, becomes an item of its own with a temp id, not yet in any folder.
            ["IItemFactory_CreateItemFromPath"] = a =>
            {
                var path = (string)Obj(a[1]);
                var name = Path.GetFileName(path.TrimEnd('/', '\\'));
                bool folder = Directory.Exists(path);
                var item = Note("getId", Engine.NextId(), "getDisplayName", name, "path", path, "isFolder", folder,
                    "behaviors", new List<string> { "HaveTempId", folder ? "CanHaveChildren" : "CanHaveFileStats" }, "children", new List<object>(), "getIcon", null, "isOffline", false, "isInherit", false);
                item["getTempId"] = -(int)item["getId"];
                if (!folder)
                {
                    item["getFileName"] = name;
                    item["getFileExtension"] = Path.GetExtension(name);
                    item["getFileSize"] = File.Exists(path) ? (int)new FileInfo(path).Length : 0;
                }
                return item;
            },
            // The behavior is the folder itself; the add goes on as the engine's challenges are answered.
            ["ICanAddItemsTo_addItem"] = a => { AddToFolder((Native)Obj(a[0]), (Native)Obj(a[1])); return null; },
            ["IItemNamingConflictChallenge_renameConflictingItem"] = Resolution("getConflictingItem"),
            ["IItemNamingConflictChallenge_renameOriginalItem"] = Resolution("getOriginalItem"),
            // Overwriting takes the original out of its folder; the new item then joins it under the name.
            ["IItemNamingConflictChallenge_overwriteOriginalItem"] = a =>
            {
                var challenge = (Native)Obj(a[0]);
                lock (Gate) challenge["resolution"] = (Action)(() => Removed((Native)challenge["getOriginalItem"]));
                return null;
            },
            ["IBehaviorConsultant_supportsCanAddItemsTo"] = a =>
            {
                var item = (Native)Obj(a[1]);
                Native can;
                object prepare;
                lock (Gate)
                {
                    can = ((List<string>)item["behaviors"]).Contains("CanAddItemsTo") ? item : null;
                    item.TryGetValue("prepare", out prepare);
                }
                if (a.Length == 3)
                {
                    a[2] = Ptr(can);
                    return can != null;
                }
                return Note("first", can != null, "second", can, "third", prepare);
            },
            ["IBehaviorConsultant_everSupportsCanAddItemsTo"] = a =>
            {
                var item = (Native)Obj(a[1]);
                lock (Gate) return ((List<string>)item["behaviors"]).Contains("CanAddItemsTo") || item.ContainsKey("prepare");
            },
            // The prepare is a sync of the location's account: it starts, the location takes items, it completes;
            // a prepare that fails (PrepareFails) leaves the location as it was and ends in a sync error.
            ["IPrepare_Prepare"] = a =>
            {
                var prepare = (Native)Obj(a[0]);
                var item = (Native)prepare["item"];
                var operation = Operation();
                Notify("Sync", "handleSyncAccountStartNotification", Note("getAccount", item["getAccount"], "getOperation", operation));
                bool fails;
                lock (Gate)
                {
                    fails = prepare.ContainsKey("fails");
                    if (!fails && item.Remove("prepare"))
                        ((List<string>)item["behaviors"]).Add("CanAddItemsTo");
                }
                Notify("Sync", fails ? "handleSyncAccountErrorNotification" : "handleSyncAccountCompleteNotification", Note("getAccount", item["getAccount"], "getOperation", operation));
                return operation;
            },
        });

        private static bool Join(Dictionary<string, Func<object[], object>> entries)
        {
            foreach (var entry in entries)
                Entries.Add(entry.Key, entry.Value);
            return true;
        }

        /// <summary>
        /// The folder (a remote item) takes items only once the engine has prepared it, as a
        /// SharePoint library does: until then it offers the prepare.
        /// </summary>
        internal static void NeedsPrepare(int folderId)
        {
            lock (Gate)
            {
                var folder = Engine.Items[folderId];
                ((List<string>)folder["behaviors"]).Remove("CanAddItemsTo");
                folder["prepare"] = Note("item", folder);
            }
        }

        /// <summary>
        /// The prepare of a folder marked NeedsPrepare fails, as one the server refuses: the folder
        /// keeps offering it and takes no items.
        /// </summary>
        internal static void PrepareFails(int folderId)
        {
            lock (Gate)
                ((Native)Engine.Items[folderId]["prepare"])["fails"] = true;
        }

        /// <summary>
        /// Gives a folder a content type that the items added to it take, with string fields of
        /// these names, as a SharePoint library's content types; the engine asks for the new
        /// items' metadata among them.
        /// </summary>
        internal static void AddRemoteContentType(int folderId, string contentType, params string[] fieldNames)
        {
            lock (Gate)
            {
                var folder = Engine.Items[folderId];
                if (!folder.ContainsKey("contentTypes"))
                    folder["contentTypes"] = new List<Native>();
                ((List<Native>)folder["contentTypes"]).Add(Note("getName", contentType, "fieldNames", fieldNames));
            }
        }

        /// <summary>
        /// Adds an item made from a path to a folder: an item of the same name there raises the
        /// naming-conflict challenge, a folder with content types the metadata challenge for the
        /// new item; a cancelled challenge refuses the add (add-error notification). The added item
        /// is a remote item of the folder, announced with the temp id of the item it was made from.
        /// </summary>
        private static void AddToFolder(Native folder, Native item)
        {
            Native existing;
            List<Native> contentTypes;
            lock (Gate)
            {
                existing = ((List<object>)folder["children"]).Cast<Native>().FirstOrDefault(c => string.Equals((string)c["getDisplayName"], (string)item["getDisplayName"], StringComparison.OrdinalIgnoreCase));
                contentTypes = folder.TryGetValue("contentTypes", out var types) ? (List<Native>)types : null;
            }
            if (existing != null)
            {
                var challenge = Note("getOriginalItem", existing, "getConflictingItem", item, "resolution", null);
                challenge["resolve"] = (Action)(() =>
                {
                    lock (Gate) ((Action)challenge["resolution"])?.Invoke();
                    AddToFolder(folder, item);
                });
                challenge["cancel"] = (Action)(() => Refuse(folder, item, "An item named " + item["getDisplayName"] + " is already there"));
                Notify("Item", "handleNamingConflictChallenge", Note("getChallenge", challenge));
            }
            else if (contentTypes != null)
            {
                var offered = contentTypes.Select(t => (object)Note("getName", t["getName"], "fields", ((string[])t["fieldNames"]).Select(n => (object)Field(n, "String", "")).ToList())).ToList();
                var metadata = Note("getItem", item, "getSupportedContentTypes", offered, "getContentType", offered[0]);
                var challenge = Note("getChallengeItems", new List<object> { metadata },
                    "resolve", (Action)(() => Added(folder, item, (Native)metadata["getContentType"])),
                    "cancel", (Action)(() => Refuse(folder, item, "The metadata of " + item["getDisplayName"] + " was not given")));
                Notify("Item", "handleItemsMetaDataChallenge", Note("getChallenge", challenge));
            }
            else
                Added(folder, item, null);
        }

        private static void Added(Native folder, Native item, Native contentType)
        {
            Native account = (Native)folder["getAccount"];
            string name = (string)item["getDisplayName"];
            string url = (string)((Native)folder["getCurrentShareableUri"])["getUrl"] + "/" + Uri.EscapeDataString(name);
            int id = AddRemoteItem((int)account["getId"], (int)folder["getId"], name, (bool)item["isFolder"], item.TryGetValue("getFileSize", out var size) ? (int)size : 0,
                DateTime.Now, DateTime.Now, Environment.UserName, Environment.UserName, url);
            Native added;
            lock (Gate)
            {
                added = Engine.Items[id];
                if (contentType != null)
                {
                    added["contentType"] = contentType;
                    ((List<string>)added["behaviors"]).Add("HaveMetaData");
                }
            }
            Notify("Item", "handleAddNotification", Note("getItem", folder, "getStream", account["getDefaultItemStream"],
                "getAddedChildItems", new List<object> { added }, "getTempIds", new List<object> { item["getTempId"] }));
        }

        private static void Refuse(Native folder, Native item, string message)
        {
            Notify("Item", "handleAddErrorNotification", Note("getItem", folder, "getStream", ((Native)folder["getAccount"])["getDefaultItemStream"],
                "getFailedItems", new List<object> { item }, "getErrorMessage", message));
        }

        // The engine's logger: the callbacks registered with it get the engine's log, at the verbosity set (errors until then).
        private static readonly bool LoggerEntriesJoined = Join(new Dictionary<string, Func<object[], object>>
        {
            ["IHermes_getLogger"] = a => Engine.Logger,
            ["ILogger_registerCallback"] = a => { lock (Gate) ((List<Director>)Engine.Logger["callbacks"]).Add((Director)Obj(a[1])); return null; },
            ["ILogger_setVerbosity"] = a =>
            {
                List<Director> callbacks;
                lock (Gate)
                {
                    Engine.Logger["verbosity"] = (int)a[1];
                    callbacks = ((List<Director>)Engine.Logger["callbacks"]).ToList();
                }
                foreach (var callback in callbacks)
                    Callback(callback, "verbosityChanged", (int)a[1]);
                return null;
            },
        });

        [ThreadStatic] private static bool t_logging;

        /// <summary>
        /// Logs the engine's work to the logger's callbacks, at once on the working thread, when the
        /// verbosity set takes messages of this level; what a callback calls meanwhile is not logged.
        /// </summary>
        private static void Log(ILogger.LogVerbosity level, string message)
        {
            List<Director> callbacks;
            lock (Gate)
            {
                if (t_logging || s_state == null || (int)level > (int)s_state.Logger["verbosity"]) return;
                callbacks = ((List<Director>)s_state.Logger["callbacks"]).ToList();
            }
            t_logging = true;
            try
            {
                foreach (var callback in callbacks)
                    Callback(callback, "messageLogged", Ptr(Date(DateTime.UtcNow)), (int)level, Ptr(message));
            }
            finally
            {
                t_logging = false;
            }
        }

        /// <summary>Calls a callback's handler at once, on the caller's thread.</summary>
        private static void Callback(Director callback, string handler, params object[] args)
        {
            callback.Delegates.OfType<Delegate>().FirstOrDefault(x => x.Method.Name == "SwigDirectorMethod" + handler)?.DynamicInvoke(args);
        }
    }
}

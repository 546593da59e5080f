// Stand-in for the native Hermes sync engine behind ZenvoLinPINVOKE (the SWIG bridge in
// 012_ZenvoLin/src/Generated/ZenvoLinPINVOKE.g.cs calls ZenvoLinEngine.Call for every entry point).
// The real engine is a native program that syncs accounts with content servers; it can't be had here.
// This stand-in keeps its state in memory (app settings, providers, accounts with their remote items,
// item streams) and answers the entry points that the client jobs reach from that state. Replies go
// to the registered observers (SWIG directors) on engine threads, as the engine sends them.
// Any other entry point throws NotImplementedException naming it.
using System;
using System.Collections.Generic;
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
            public Native AppSettings = new Native { ["getAppUserSettings"] = new Native() };
            public List<object> Providers = new List<object>();
            public List<Native> Accounts = new List<Native>(), Streams = new List<Native>(), Conflicts = new List<Native>();
            public Dictionary<int, Native> Items = new Dictionary<int, Native>();
            public Dictionary<string, List<Director>> Observers = new Dictionary<string, List<Director>>();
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
        /// Sends a notification to every observer registered for kind, on an engine thread, by
        /// calling the director delegate bound to the observer's override of handler.
        /// </summary>
        private static void Notify(string kind, string handler, Native notification)
        {
            List<Director> observers;
            lock (Gate)
                observers = Engine.Observers.TryGetValue(kind, out var l) ? l.ToList() : new List<Director>();
            foreach (var observer in observers)
                Post(observer, handler, notification);
        }

        private static void Post(Director observer, string handler, Native notification)
        {
            var d = observer.Delegates.OfType<Delegate>().FirstOrDefault(x => x.Method.Name == "SwigDirectorMethod" + handler);
            if (d == null) return;
            new Thread(() =>
            {
                try { d.DynamicInvoke(Ptr(notification)); }
                catch (Exception e) { Trace.TraceError("observer {0} failed: {1}", handler, e.InnerException ?? e); }
            }) { IsBackground = true }.Start();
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
                    "behaviors", new List<string> { "CanHaveModificationStats", "CanHaveUserModificationStats", "CanBeSharedAsURI", "CanBeLocation", "CanTakeOffline", folder ? "CanHaveChildren" : "CanHaveFileStats" },
                    "children", new List<object>(), "getIcon", null, "isOffline", false, "isInherit", false);
                item["getLocation"] = Note("getId", Engine.NextId(), "getItem", item);
                if (folder) ((List<string>)item["behaviors"]).AddRange(new[] { "CanAddItemsTo", "CanBeViewedAsWebPage" });
                if (folder) item["getURIToViewableWebPage"] = item["getCurrentShareableUri"];
                if (!folder)
                {
                    item["getFileName"] = name;
                    item["getFileExtension"] = Path.GetExtension(name);
                    item["getFileSize"] = size;
                }
                item["parent"] = parentId == 0 ? null : Engine.Items[parentId];
                Engine.Items[(int)item["getId"]] = item;
                ((List<object>)(parentId == 0 ? account["children"] : Engine.Items[parentId]["children"])).Add(item);
                return (int)item["getId"];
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
            Notify("Item", "handleAddNotification", Note("getItem", item["parent"], "getStream", ((Native)item["getAccount"])["getDefaultItemStream"],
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
                var field = Note("kind", "String", "getDisplayName", name, "getValue", value);
                field["getRWField"] = field;
                ((List<object>)((Native)item["contentType"])["fields"]).Add(field);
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

        /// <summary>A settings field of an account: its writable form is the field itself.</summary>
        private static Native Field(string name, string kind, object value)
        {
            var field = Note("getDisplayName", name, "kind", kind, "getValue", value);
            field["getRWField"] = field;
            return field;
        }

        private static Native NewStream(string name, Native account)
        {
            return Note("getId", Engine.NextId(), "getDisplayName", name, "account", account, "isDefaultStream", account != null,
                "behaviors", new List<string> { "CanAddLocationsTo", "CanRemoveLocationsFrom" }, "locations", new List<Native>());
        }

        private static IEnumerable<object> Elements(object listOrOne)
        {
            return listOrOne as List<object> ?? new List<object> { listOrOne };
        }

        /// <summary>Carries out add operations: makes each object, keeps it and tells the observers.</summary>
        private static object Add(object[] a, string kind, string listKey, List<Native> into, Func<Native, Native> make, string handler = "handleAddNotification")
        {
            var added = new List<object>();
            lock (Gate)
                foreach (Native op in Elements(Obj(a[1])))
                {
                    var o = make(op);
                    into.Add(o);
                    added.Add(o);
                }
            Notify(kind, handler, Note(listKey, added));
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
        /// default), as the server holds the folder's views; the next views get of it returns it.
        /// </summary>
        internal static int AddRemoteView(int itemId, string name)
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
                    "getProperties", new List<object>(), "getIsFlat", false);
                ((List<object>)item["views"]).Add(view);
                return (int)view["getId"];
            }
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
            Notify("Item", "handleGetChildrenByPageNotification", Note("getStream", stream, "getItem", item,
                "getChildItems", children.Take(PageSize).ToList(), "getNextPageCursor", cursor, "getOperation", op));
            return op;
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
                    "resolve", (Action)(() => Notify("App", "handleInitializationCompleteNotification", Note("getAppSettings", settings))),
                    "cancel", (Action)(() => Notify("App", "handleInitializationFailedNotification", Note())));
                Post(observer, "handleSettingsChallenge", Note("getChallenge", challenge, "getDescription", "Application settings"));
                return null;
            },
            // The engine asks the application for its user settings; their resolution is its settings notification.
            ["IHermes_setAppUserSettings"] = a =>
            {
                var challenge = Note("getContentType", Engine.AppSettings["getAppUserSettings"],
                    "resolve", (Action)(() => Notify("App", "handleSettingsNotification", Note())),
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
                lock (Gate) { accounts = Engine.Accounts.ToList(); Engine.Syncing = true; }
                foreach (var account in accounts)
                {
                    Notify("Sync", "handleSyncAccountStartNotification", Note("getAccount", account, "getOperation", Operation()));
                    Notify("Sync", "handleSyncAccountCompleteNotification", Note("getAccount", account, "getOperation", Operation()));
                }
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
                return null;
            },
            ["ICanAddAccountsTo_canAdd"] = a => Note("provider", Obj(a[1])),
            ["ICanAddTo_IAccount_add"] = a => Add(a, "Account", "getAccounts", Engine.Accounts, op =>
            {
                var provider = (Native)op["provider"];
                var account = Note("getId", Engine.NextId(), "getDisplayName", provider["getDisplayName"], "getProvider", provider, "children", new List<object>(), "getSyncInterval", 900);
                account["settings"] = Note("getName", provider["getDisplayName"], "fields", new List<object> { Field("Content Server URL", "String", ""), Field("Transform Configuration", "Bool", false) });
                account["getDefaultItemStream"] = NewStream((string)provider["getDisplayName"], account);
                return account;
            }),
            ["IAccount_setAccountSettings"] = a =>
            {
                var account = (Native)Obj(a[0]);
                var settings = (Native)account["settings"];
                var challenge = Note("getAccount", account, "getProvider", account["getProvider"], "getProviderContentType", settings,
                    "resolve", (Action)(() => Notify("Account", "handleSettingsNotification", Note("getAccount", account, "getAccountSettings", settings))),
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
                lock (Gate)
                    Notify("Item", "handleGetItemsNotification", Note("getStream", stream, "getItems", account == null ? new List<object>() : ((List<object>)account["children"]).ToList()));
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
            ["ICanAddTo_ILocation_add"] = a =>
            {
                var stream = (Native)Obj(a[0]);
                return Add(a, "ItemStream", "getAddedLocations", (List<Native>)stream["locations"], op => (Native)op["location"], "handleLocationsAddedNotification");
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
            ["ISyncNamingConflict_overwriteOriginalItem"] = Resolution("getOriginalItem"),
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
                lock (Gate)
                    Notify("Item", "handleGetChildrenNotification", Note("getStream", Obj(a[0]), "getItem", item, "getChildItems", ((List<object>)item["children"]).ToList()));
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
            ["ICanRemoveFrom_IAccount_canRemove__SWIG_0"] = a => Note("id", ((Native)Obj(a[1]))["getId"]),
        };

        private static readonly Regex Method = new Regex(@"^(?<cls>\w+?)_(?<m>[a-zA-Z][a-zA-Z0-9]*)(?:_get)?(?:__SWIG_\d+)?$");

        /// <summary>The getter a setter writes: setValue → getValue, setIsOffline → isOffline.</summary>
        private static string Getter(string setter)
        {
            return setter.StartsWith("setIs") ? "is" + setter.Substring(5) : "get" + setter.Substring(3);
        }

        internal static object Call(string name, Type returnType, object[] args)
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
                var behavior = ((List<string>)item["behaviors"]).Contains(Regex.Match(entry, @"_(?:everS|s)upports(\w+)").Groups[1].Value) ? item : null;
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
                throw new NotImplementedException("ZenvoLin engine entry point " + name);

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
                var original = (Native)challenge["getOriginalItem"];
                lock (Gate) challenge["resolution"] = (Action)(() =>
                {
                    ((List<object>)((Native)original["parent"] ?? (Native)original["getAccount"])["children"]).Remove(original);
                    Engine.Items.Remove((int)original["getId"]);
                });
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
            // The prepare is a sync of the location's account: it starts, the location takes items, it completes.
            ["IPrepare_Prepare"] = a =>
            {
                var item = (Native)((Native)Obj(a[0]))["item"];
                var operation = Operation();
                Notify("Sync", "handleSyncAccountStartNotification", Note("getAccount", item["getAccount"], "getOperation", operation));
                lock (Gate)
                {
                    if (item.Remove("prepare"))
                        ((List<string>)item["behaviors"]).Add("CanAddItemsTo");
                }
                Notify("Sync", "handleSyncAccountCompleteNotification", Note("getAccount", item["getAccount"], "getOperation", operation));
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
    }
}

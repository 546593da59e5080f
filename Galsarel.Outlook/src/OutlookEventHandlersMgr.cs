/*
 * Process-wide registry of Outlook event handler objects, held in a static dictionary keyed by
 * handler ID. Add decides, from a handler's Key, Kind and ID, whether to reject it, add it, or
 * replace existing handlers of the same key and kind. Remove(handler) also calls Release on the
 * handler. Lookups by key scan all values, and Add and both Remove overloads lock on the
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsarel.Outlook.EventHandlers;
using System.Diagnostics;
using Galsarel.General;

namespace Galsarel.Outlook
{
    public class OutlookEventHandlersMgr
    {
        private OutlookEventHandlersMgr() { }

        public static OutlookEventHandlersMgr Instance
        {
            get
            {
                // Lazily created on first access without a lock. The dictionary itself is static
                // and exists before any instance.
                if (m_singleton == null)
                    m_singleton = new OutlookEventHandlersMgr();
                return m_singleton;
            }
        }

        public OutlookEventHandlersBase this[Guid id]
        {
            // Throws KeyNotFoundException when no handler has this ID.
            get { return m_handlers[id]; }
        }

        public OutlookEventHandlersBase this[string id] {
          get {
            // Returns the first handler with this key. Throws ArgumentOutOfRangeException when
            // none matches.
            return FindByKey(id)[0];
          } 
        }

        public List<OutlookEventHandlersBase> FindByKey(string id)
        {
            return m_handlers.Values.ToList().FindAll(e => { return e.Key == id; });
        }

        public List<OutlookEventHandlersBase> FindByName(string name)
        {
            return m_handlers.Values.ToList().FindAll(e => { return e.Name == name; });
        }

        public IEnumerable<OutlookEventHandlersBase> Handlers
        {
            // Evaluated lazily: each enumeration sorts the current dictionary contents by Key.
            get { return m_handlers.Values.OrderBy(e => { return e.Key; }); }
        }

        public bool Contains(Guid id)
        {
            return m_handlers.ContainsKey(id);
        }

        public bool Contains(string id)
        {
            return FindByKey(id).Count > 0;
        }

        public bool Contains(OutlookEventHandlersBase handler)
        {
            return m_handlers.Values.ToList().FindAll(e =>
            {
                // Matches on ID, Key and Kind together. A different object with the same three
                // values counts as contained.
                return e.ID == handler.ID && e.Key == handler.Key && e.Kind == handler.Kind;
            }).Count > 0;
        }

        public void Add(OutlookEventHandlersBase handler)
        {
            // Locking on m_singleton assumes Instance has already created it. The private
            // constructor means any instance calling Add is that singleton.
            lock (m_singleton)
            {
                if (string.IsNullOrEmpty(handler.Key))
                    handler.Key = handler.ID.ToString();

                var sameKeys = m_handlers.Values.ToList().FindAll(e => { return e.Key == handler.Key; });

                if (sameKeys.Count > 0)
                {
                    var samekind = sameKeys.FindAll(eH => { return eH.Kind == handler.Kind; });
                    if (samekind.Count > 0)
                    {
                        // The ID is compared across all same-key handlers, not just same-kind
                        // ones. Example: key "A" holds ID 1 of kind X, and a new handler with key
                        // "A", ID 1 and kind X arrives, so it is rejected unchanged.
                        var sameids = sameKeys.FindAll(e => { return e.ID == handler.ID; });
                        if (sameids.Count > 0)
                        {
                            LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding rejected +++ event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                            return;
                        }
                        else
                        {
                            // Same key and kind with a new ID: every existing handler of that key
                            // and kind is released and removed, then the newcomer takes their
                            // place.
                            foreach (var sk in samekind)
                            {
                                LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding failed ++- removing event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                                this.Remove(sk);
                            }

                            LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding failed ++- adding event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                            m_handlers.Add(handler.ID, handler);
                        }
                    }
                    else
                    {
                        // another handler with same ids can be added
                        if (sameKeys.FindAll(e => { return e.ID == handler.ID; }).Count > 0)
                        {
                            LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding failed +-+ event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                        }
                        else
                        {
                            LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding +-- event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                            m_handlers.Add(handler.ID, handler);
                        }
                    }
                }
                else
                {
                    // Unused key: the handler is added unless its ID is already registered under
                    // some other key.
                    if (m_handlers.ContainsKey(handler.ID))
                    {
                        LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding failed -*+ event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                    }
                    else
                    {
                        LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Adding -*- event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);
                        m_handlers.Add(handler.ID, handler);
                    }
                }
            }
            return;
        }

        public void Remove(OutlookEventHandlersBase handler)
        {
            lock (m_singleton)
            {
                LocalLogger.Instance.Debug(Galsarel.General.Interfaces.DebugTags.EventHandlers, "Removing  event handler ID={0} Name={1} key={2}", handler.ID, handler.Name, handler.Key);

                if (m_handlers.ContainsKey(handler.ID))
                {
                    // Release is called on the passed handler, and the entry is removed by its ID.
                    // Nothing happens when the ID is not registered.
                    handler.Release();
                    m_handlers.Remove(handler.ID);
                }
            }
            return;
        }

        public void Remove(string key)
        {
            lock (m_singleton)
            {
                // Unlike Remove(handler), this removes every handler with the key without calling
                // Release on them.
                var handlers = m_handlers.Values.ToList().FindAll(e => { return e.Key == key; });
                foreach (var handler in handlers)
                    m_handlers.Remove(handler.ID);
            }
            return;
        }

        #region Private Members
        static OutlookEventHandlersMgr m_singleton;
        static Dictionary<Guid, OutlookEventHandlersBase> m_handlers = new Dictionary<Guid, OutlookEventHandlersBase>();
        #endregion
    }
}

using System;
using System.Linq;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.Notifications.Interface;
using Galsarel.Outlook.Utilities;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking explorers, inspectors, folders, and items
    /// </summary>
    public abstract class OutlookEventHandlersBase : IDisposable
    {
        #region Public Event Handlers
        public EventHandler<AlertEventArgs> AlertNotification;
        #endregion

        private object m_initLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public OutlookEventHandlersBase()
        {
            // generate id
            this.ID = Guid.NewGuid();
        }

        /// <summary>
        /// Indicates if the Object is attached to an
        /// explorer, inspector, folder, or item event handlers.
        /// </summary>
        public bool Attached
        {
            get;
            set;
        }

        /// <summary>
        /// Object Id
        /// </summary>
        public Guid ID
        {
            get;
            private set;
        }

        /// <summary>
        /// Object Key
        /// </summary>
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// Object Name
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Return type (Folder, Item)
        /// </summary>
        public string Kind
        {
            get
            {
                // Takes the text after the last dot of the runtime type name, e.g.
                // "Galsarel.Outlook.EventHandlers.DocumentEventHandlers" gives
                // "DocumentEventHandlers".
                return Enumerable.Reverse(GetType().ToString().Split('.')).First();
            }
        }

        /// <summary>
        /// Indexer reference using Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public OutlookEventHandlersBase this[Guid id]
        {
            get
            {
                // Both indexers read the shared registry, not this instance; any handler can look
                // up any other by ID or key.
                return OutlookEventHandlersMgr.Instance[id];
            }
        }

        /// <summary>
        /// Indexer reference using Key
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public OutlookEventHandlersBase this[string id]
        {
            get
            {
                return OutlookEventHandlersMgr.Instance[id];
            }
        }

        /// <summary>
        /// Return true if an handler exists with given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Contains(Guid id)
        {
            return OutlookEventHandlersMgr.Instance.Contains(id);
        }

        /// <summary>
        /// Return true if an handler exists with given key
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Contains(string id)
        {
            return OutlookEventHandlersMgr.Instance.Contains(id);
        }

        /// <summary>
        /// Register and attach event handlers
        /// </summary>
        protected void Init()
        {
            // synchronize init
            lock (m_initLock)
            {
                // add to manager
                OutlookEventHandlersMgr.Instance.Add(this);

                // attach
                Attach();
            }
        }

        /// <summary>
        /// Detach event handlers
        /// </summary>
        public virtual void Release()
        {
            // synchronize release
            lock (m_initLock)
            {
                // release
                if (Attached)
                {
                    // Release does not remove the handler from the registry; only the event wiring
                    // is undone.
                    Detach();
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Attach event handlers
        /// </summary>
        virtual protected void Attach()
        {
            // Overrides must call the base so Attached becomes true; otherwise Release never calls
            // Detach.
            Attached = true;
        }

        /// <summary>
        /// Detach event handlers
        /// </summary>
        virtual protected void Detach()
        {
            // Overrides must call the base so Attached becomes false; a repeated Release then
            // skips Detach.
            Attached = false;
        }

        /// <summary>
        /// Attempt to get name any item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetItemName(object item)
        {
            try
            {
                string name = string.Empty;
                // GetName reports failure for types it does not handle; that case and any thrown
                // error both map to fixed text, so this method never throws.
                if (!OutlookItemUtility.GetName(item, out name))
                {
                    name = "Unknown type";
                }
                return name;
            }
            catch (Exception)
            {
                return "Error accessing name";
            }
        }

        /// <summary>
        /// Attempt to get type of any item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetItemType(object item)
        {
            // Unlike GetItemName, this throws on a null item.
            Type typeInfo = item.GetType();
            return typeInfo.ToString();
        }

        /// <summary>
        /// ShowAlert
        /// </summary>
        /// <param name="paneTitle"></param>
        /// <param name="tileTitle"></param>
        /// <param name="body"></param>
        protected void ShowAlert(string paneTitle, string tileTitle, string body = null)
        {
            // With no subscriber the alert is silently dropped.
            if (this.AlertNotification != null)
            {
                AlertEventArgs e = new AlertEventArgs()
                {
                    PaneTitle = paneTitle,
                    TileTitle = tileTitle,
                    Body = body,
                };
                // The delegate is a public field, not an event, so any caller can replace or
                // invoke it.
                this.AlertNotification(this, e);
            }
        }

        /// <summary>
        /// Check if selection is a tracked content manager item
        /// </summary>
        /// <param name="selection"></param>
        /// <returns></returns>
        protected bool IsInContentManager(System.Collections.IEnumerable selection)
        {
            // The result is true if any selected mail or document item is tracked; other item
            // types are ignored, and an empty selection gives false.
            bool result = false;
            foreach (object item in selection)
            {
                if (item is OutlookInterop.MailItem)
                {
                    OutlookInterop.MailItem mail = item as OutlookInterop.MailItem;
                    // |= keeps looping after a match, so every item's EntryID is still read.
                    result |= ContentManager.Instance.Contains(mail.EntryID);
                }
                else if (item is OutlookInterop.DocumentItem)
                {
                    OutlookInterop.DocumentItem document = item as OutlookInterop.DocumentItem;
                    result |= ContentManager.Instance.Contains(document.EntryID);
                }
            }

            return result;
        }
    }
}

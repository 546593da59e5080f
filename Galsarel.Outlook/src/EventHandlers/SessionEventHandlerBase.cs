/*
 * Tracks the Outlook session together with its default Inbox and Sent Items folders. The
 * constructor looks up both folders, gives the handler the fixed name and key "Session", and then
 * calls Init. Init registers the handler with OutlookEventHandlersMgr and runs Attach, which hooks
 * BeforeItemMove on both folders to one handler; Detach unhooks it. The shown handlers only log or
 * do nothing, and each is virtual for derived classes.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking Session
    /// </summary>
    public class SessionEventHandlerBase : OutlookEventHandlersBase
    {
        protected OutlookInterop.NameSpace m_session;
        /// <summary>
        /// Static, so all instances share these folders, and each constructor call replaces them
        /// with its own session's defaults.
        /// </summary>
        protected static OutlookInterop.Folder m_inbox;
        protected static OutlookInterop.Folder m_sentItems;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        public SessionEventHandlerBase(OutlookInterop.NameSpace session)
        {
            m_session = session;
            // The cast to Folder gives access to the BeforeItemMove event that Attach subscribes.
            m_inbox = (OutlookInterop.Folder)m_session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
            m_sentItems = (OutlookInterop.Folder)m_session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail);
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Name = "Session";
            }

            if (string.IsNullOrEmpty(this.Key))
            {
                // The key is the same constant for every instance, whereas mail item handlers take
                // their item's EntryID.
                this.Key = "Session";
            }

            // Must follow the folder lookups, because Init calls Attach, which subscribes to both
            // folders.
            Init();
        }

        /// <summary>
        /// Session
        /// </summary>
        public OutlookInterop.NameSpace Session
        {
            get
            {
                return m_session;
            }
        }

        /// <summary>
        /// Inbox
        /// </summary>
        public OutlookInterop.Folder Inbox
        {
            get
            {
                return m_inbox;
            }
        }

        /// <summary>
        /// Moves out of the Inbox and Sent Items reach Folder_BeforeItemMove.
        /// </summary>
        protected override void Attach()
        {
            m_inbox.BeforeItemMove += Folder_BeforeItemMove;
            m_sentItems.BeforeItemMove += Folder_BeforeItemMove;
            base.Attach();
        }

        protected override void Detach()
        {
            m_inbox.BeforeItemMove -= Folder_BeforeItemMove;
            m_sentItems.BeforeItemMove -= Folder_BeforeItemMove;
            base.Detach();
        }

        #region Event Handlers

        /// <summary>
        /// Session.OptionsPagesAdd event handler
        /// </summary>
        /// <param name="Pages"></param>
        /// <param name="Folder"></param>
        protected virtual void Session_OptionsPagesAdd(OutlookInterop.PropertyPages Pages, OutlookInterop.MAPIFolder Folder)
        {
            // Not subscribed in Attach; when called, it logs the current user's name and the
            // folder whose options pages are being added.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERSESSION, "Session '{0}' OptionsPagesAdd '{1}'", m_session.CurrentUser.Name, Folder.Name);
        }

        /// <summary>
        /// Session.AutoDiscoverComplete event handler
        /// </summary>
        protected virtual void Session_AutoDiscoverComplete()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERSESSION, "Session '{0}' AutoDiscoverComplete", m_session.CurrentUser.Name);
        }

        #endregion

        #region Private Event Handlers

        /// <summary>
        /// Item is the item being moved and MoveTo is the destination folder. The empty body leaves
        /// Cancel false, so the move goes ahead unless an override sets it.
        /// </summary>
        protected virtual void Folder_BeforeItemMove(object Item, OutlookInterop.MAPIFolder MoveTo, ref bool Cancel)
        {
        }
        #endregion
    }
}

/*
 * Subscribes to a document item's Write, PropertyChange and BeforeDelete events and logs each at
 * debug level, with virtual handlers for subclasses to override. The constructor stores the item,
 * fills Name from its subject and Key from its entry ID only when they are still empty, and calls
 * Init last. Attach adds the three handlers before calling the base, and Detach removes the same
 * three before calling the base, so wiring stays symmetric.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking a document item
    /// </summary>
    public class DocumentEventHandlerBase : OutlookEventHandlersBase
    {
        protected OutlookInterop.DocumentItem m_document;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document"></param>
        public DocumentEventHandlerBase(OutlookInterop.DocumentItem document)
        {
            m_document = document;
            // Name and Key are filled only when still empty after base construction, so earlier
            // values win.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Name = document.Subject;
            }

            if (string.IsNullOrEmpty(this.Key))
            {
                this.Key = document.EntryID;
            }

            // Init comes after the item, Name and Key are set, so whatever it does sees them.
            Init();
        }

        protected override void Attach()
        {
            // The events are reached through the item's ItemEvents_10_Event interface.
            OutlookInterop.ItemEvents_10_Event events = m_document;
            events.Write += Document_Write;
            events.PropertyChange += Document_PropertyChange;
            events.BeforeDelete += Document_BeforeDelete;
            base.Attach();
        }

        protected override void Detach()
        {
            OutlookInterop.ItemEvents_10_Event events = m_document;
            // Each removal mirrors an addition in Attach; any handler left out would stay wired to
            // the item.
            events.Write -= Document_Write;
            events.PropertyChange -= Document_PropertyChange;
            events.BeforeDelete -= Document_BeforeDelete;
            base.Detach();
        }

        #region Event Handlers
        /// <summary>
        /// Cancel is left unchanged, so the save goes ahead.
        /// </summary>
        protected virtual void Document_Write(ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Document '{0}' Write", GetItemName(m_document));
        }

        protected virtual void Document_PropertyChange(string Name)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Document '{0}' PropertyChange '{1}'", GetItemName(m_document), Name);
        }

        /// <summary>
        /// Cancel is left unchanged, so the delete goes ahead.
        /// </summary>
        protected virtual void Document_BeforeDelete(object Item, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Document '{0}' BeforeDelete", GetItemName(m_document));
        }
        #endregion
    }
}

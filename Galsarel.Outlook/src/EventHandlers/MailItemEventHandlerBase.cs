/*
 * Tracks one Outlook mail item. The constructor stores the item and fills the inherited Name and
 * Key from the item's subject and EntryID. It then calls Init, which adds the handler to
 * OutlookEventHandlersMgr and runs Attach under the base class lock. Attach subscribes four item
 * events to the virtual handlers below, and Detach removes the same four. Detach is reached
 * through Release or Dispose, but only while Attached is true. Every handler here only writes a
 * debug log line, and each is virtual so a derived class can act on its event.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;


namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking selected mail item
    /// </summary>
    public class MailItemEventHandlerBase : OutlookEventHandlersBase
    {
        /// <summary>
        /// Set once in the constructor before Init, so Attach has an object to subscribe to, and
        /// read by every handler for its log name.
        /// </summary>
        protected OutlookInterop.MailItem m_mailItem;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mailItem"></param>
        public MailItemEventHandlerBase(OutlookInterop.MailItem mailItem)
        {
            // Subject is read before the field is stored, so a null mailItem throws here rather
            // than inside Attach.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "--- Tracking MailItem '{0}' ", mailItem.Subject);
            m_mailItem = mailItem;
            // The base constructor assigns only ID, so Name arrives empty here and takes the
            // mail's subject.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Name = mailItem.Subject;
            }

            // EntryID becomes the Key before Init runs, so the Key is already set when Init hands
            // the handler to OutlookEventHandlersMgr.
            if (string.IsNullOrEmpty(this.Key))
            {
                this.Key = mailItem.EntryID;
            }

            // Must stay last, because Init calls the overridden Attach, which subscribes to
            // m_mailItem's events. The field has to be assigned before that, or the subscription
            // fails on a null reference.
            Init();
        }

        /// <summary>
        /// Mail Item
        /// </summary>
        public OutlookInterop.MailItem MailItem
        {
            get
            {
                return m_mailItem;
            }
        }

        /// <summary>
        /// Only Write, PropertyChange, AttachmentAdd and BeforeDelete are subscribed here. The
        /// other handlers in this class receive events only if a derived class subscribes them.
        /// </summary>
        protected override void Attach()
        {
            // The item is viewed through ItemEvents_10_Event because the MailItem interop
            // interface has methods that share names with some of its events, so the events are
            // reached through the event interface.
            OutlookInterop.ItemEvents_10_Event events = m_mailItem;
            events.Write += MailItem_Write;
            events.PropertyChange += MailItem_PropertyChange;
            events.AttachmentAdd += MailItem_AttachmentAdd;
            events.BeforeDelete += MailItem_BeforeDelete;
            // base.Attach runs after the subscriptions and sets Attached to true, which is the
            // flag Release checks before calling Detach.
            base.Attach();
        }

        protected override void Detach()
        {
            // Removes exactly the four handlers added in Attach through the same interface view,
            // so each subscription has a matching removal.
            OutlookInterop.ItemEvents_10_Event events = m_mailItem;
            events.Write -= MailItem_Write;
            events.PropertyChange -= MailItem_PropertyChange;
            events.AttachmentAdd -= MailItem_AttachmentAdd;
            events.BeforeDelete -= MailItem_BeforeDelete;
            // base.Detach clears Attached, so a second Release or Dispose does nothing.
            base.Detach();
        }

        #region Event Handlers
        /// <summary>
        /// MailItem.Write event handler
        /// </summary>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_Write(ref bool Cancel)
        {
            // Cancel is left unchanged, so Outlook goes ahead with the save; an override can set
            // it to true to stop the write. GetItemName returns "Unknown type" when
            // OutlookItemUtility cannot name the object, and "Error accessing name" if that lookup
            // throws, so every log call here receives a string.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' Write", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.Unload event handler
        /// </summary>
        protected virtual void MailItem_Unload()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' Unload", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.ReadComplete event handler
        /// </summary>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_ReadComplete(ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' ReadComplete", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.Read event handler
        /// </summary>
        protected virtual void MailItem_Read()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' Read", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.PropertyChange event handler
        /// </summary>
        /// <param name="Name"></param>
        protected virtual void MailItem_PropertyChange(string Name)
        {
            // Name is the name of the property that changed, logged next to the item's own name.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' PropertyChange '{1}'", GetItemName(m_mailItem), Name);
        }

        /// <summary>
        /// MailItem.Open event handler
        /// </summary>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_Open(ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' Open", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.CustomPropertyChange event handler
        /// </summary>
        /// <param name="Name"></param>
        protected virtual void MailItem_CustomPropertyChange(string Name)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' CustomPropertyChange '{1}'", GetItemName(m_mailItem), Name);
        }

        /// <summary>
        /// MailItem.CustomAction event handler
        /// </summary>
        /// <param name="Action"></param>
        /// <param name="Response"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_CustomAction(object Action, object Response, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' CustomAction", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.BeforeRead event handler
        /// </summary>
        protected virtual void MailItem_BeforeRead()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeRead", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.BeforeDelete event handler
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeDelete(object Item, ref bool Cancel)
        {
            // Item is the item about to be deleted. It goes through GetItemName like the tracked
            // mail, so a failed name lookup logs placeholder text instead of throwing.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeDelete '{1}'", GetItemName(m_mailItem), GetItemName(Item));
        }

        /// <summary>
        /// MailItem.BeforeCheckNames event handler
        /// </summary>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeCheckNames(ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeCheckNames", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.BeforeAutoSave event handler
        /// </summary>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAutoSave(ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAutoSave", GetItemName(m_mailItem));
        }

        /// <summary>
        /// MailItem.BeforeAttachmentWriteToTempFile event handler
        /// </summary>
        /// <param name="Attachment"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAttachmentWriteToTempFile(OutlookInterop.Attachment Attachment, ref bool Cancel)
        {
            // Each attachment handler reads Attachment.DisplayName directly, so that value has no
            // placeholder fallback like the item name.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAttachmentWriteToTempFile '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.BeforeAttachmentSave event handler
        /// </summary>
        /// <param name="Attachment"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAttachmentSave(OutlookInterop.Attachment Attachment, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAttachmentSave '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.BeforeAttachmentRead event handler
        /// </summary>
        /// <param name="Attachment"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAttachmentRead(OutlookInterop.Attachment Attachment, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAttachmentRead '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.BeforeAttachmentPreview event handler
        /// </summary>
        /// <param name="Attachment"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAttachmentPreview(OutlookInterop.Attachment Attachment, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAttachmentPreview '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.BeforeAttachmentAdd event handler
        /// </summary>
        /// <param name="Attachment"></param>
        /// <param name="Cancel"></param>
        protected virtual void MailItem_BeforeAttachmentAdd(OutlookInterop.Attachment Attachment, ref bool Cancel)
        {
            // Leaving Cancel false lets Outlook add the attachment; an override that sets it to
            // true stops the add.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' BeforeAttachmentAdd '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.AttachmentRemove event handler
        /// </summary>
        /// <param name="Attachment"></param>
        protected virtual void MailItem_AttachmentRemove(OutlookInterop.Attachment Attachment)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' AttachmentRemove '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.AttachmentAdd event handler
        /// </summary>
        /// <param name="Attachment"></param>
        protected virtual void MailItem_AttachmentAdd(OutlookInterop.Attachment Attachment)
        {
            // This is the only attachment event subscribed in Attach, so it is the one attachment
            // line these handlers log by default.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' AttachmentAdd '{1}'", GetItemName(m_mailItem), Attachment.DisplayName);
        }

        /// <summary>
        /// MailItem.MailItem_AfterWrite event handler
        /// </summary>
        protected virtual void MailItem_AfterWrite()
        {
            // Takes no Cancel argument, so an override can only react to a completed save, not
            // stop it.
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "MailItem '{0}' AfterWrite", GetItemName(m_mailItem));
        }
        #endregion
    }
}

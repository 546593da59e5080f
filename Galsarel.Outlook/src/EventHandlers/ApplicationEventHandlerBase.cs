using System;
using Galsarel.Diagnostics.Client;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Contains all the event handers for the current outlook application object.
    /// </summary>
    public class ApplicationEventHandlerBase : OutlookEventHandlersBase
    {
        #region CTOR

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">Outlook application object instance.</param>
        public ApplicationEventHandlerBase(Microsoft.Office.Interop.Outlook.Application application):base()
        {
            // This entry is written before the application is stored and before Name and Key are
            // defaulted, so it carries only a fixed text and names no tracked object.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event,"---Tracking Application");
            // The reference is stored with no null check, so a null application is accepted here.
            // It then shows up only when Application or m_application is used.
            m_application = application;
            
            // The default is applied only when the base constructor left Name null or empty. A
            // value set earlier in construction is kept, and only a missing one becomes
            // "Application".
            if (String.IsNullOrEmpty(this.Name))
            {
                this.Name = "Application";
            }
            // The Key default follows the same rule as Name: an existing non-empty key is kept,
            // and only a null or empty one is replaced.
            if (String.IsNullOrEmpty(this.Key))
            {
                this.Key = "Application";
            }

            // Init runs only after m_application, Name and Key are set, so anything it does,
            // including subclass work, can rely on all three. Moving this call above those
            // assignments would let it run with a null application and an empty name or key.
            this.Init();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Get the outlook application COM object instance current object instance represents.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Application Application
        {
            get
            {
                return m_application ;
            }
        }
        
        #endregion
        /// <summary>
        /// This is protected so that subclasses can reach the application object directly.
        /// Reassigning it after construction changes what the Application property returns.
        /// </summary>
        protected Microsoft.Office.Interop.Outlook.Application m_application;

        /// <summary>
        /// Sending and new mail reach the handlers below.
        /// </summary>
        protected override void Attach()
        {
            ApplicationEvents_11_Event events = m_application;
            events.ItemSend += Application_ItemSend;
            events.NewMailEx += Application_NewMailEx;
            base.Attach();
        }

        protected override void Detach()
        {
            ApplicationEvents_11_Event events = m_application;
            events.ItemSend -= Application_ItemSend;
            events.NewMailEx -= Application_NewMailEx;
            base.Detach();
        }

        #region Outlook Application Event Handlers

        /// <summary>
        /// Event handler for Application ViewContextMenuDisplay event
        /// Occurs immediately before a shortcut context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar object.</param>
        /// <param name="View">Current View object.</param>
        protected virtual void Application_ViewContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.View View)
        {
            // Each handler in this region only writes one debug entry under the Event tag, using
            // the handler's own name as the text. An override that skips the base call writes no
            // such entry.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ViewContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application StoreContextMenuDisplay event.
        /// Occurs immediately before a shortcut context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar object.</param>
        /// <param name="Store">Current Store object.</param>
        protected virtual void Application_StoreContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.Store Store)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_StoreContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application Startup event.
        /// Occurs after the run-time environment is initialized and just before the Explorer window with the current folder is displayed.
        /// </summary>
        protected virtual void Application_Startup()
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_Startup");
        }

        /// <summary>
        /// Event handler for Application ShortcutContextMenuDisplay event.
        /// Occurs immediately before a shortcut context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar object.</param>
        /// <param name="Shortcut">Current shortcut.</param>
        protected virtual void Application_ShortcutContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.OutlookBarShortcut Shortcut)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ShortcutContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application Reminder event.
        /// Occurs when a reminder is fired on individual items.
        /// </summary>
        /// <param name="Item">Current Item object.</param>
        protected virtual void Application_Reminder(object Item)
        {
            // Item is typed as object because the item can be of more than one kind. An override
            // has to test the actual type before casting.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_Reminder");
        }

        /// <summary>
        /// Event handler for Application OptionsPagesAdd event.
        /// </summary>
        /// <param name="Pages">Instance of the PropertyPages object that represents the dialog that the client will be displayed on.</param>
        protected virtual void Application_OptionsPagesAdd(Microsoft.Office.Interop.Outlook.PropertyPages Pages)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_OptionsPagesAdd");
        }

        /// <summary>
        /// Event handler for Application NewMailEx event.
        /// Occurs when a new Message object is delivered to the Inbox folder.
        /// </summary>
        /// <param name="EntryIDCollection">Comma delimited string of EntryIDs.</param>
        protected virtual void Application_NewMailEx(string EntryIDCollection)
        {
            // EntryIDCollection is not read here. An override that splits it on commas has to
            // handle a single ID with no comma, as well as an empty string.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_NewMailEx");
        }

        /// <summary>
        /// Event handler for Application NewMail event.
        /// Occurs when a new Item is delivered to the Inbox folder.
        /// </summary>
        protected virtual void Application_NewMail()
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_NewMail");
        }

        /// <summary>
        /// Event handler for Application MAPILogonComplete event.
        /// Occurs after the MAPI logon process has completed.
        /// </summary>
        protected virtual void Application_MAPILogonComplete()
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_MAPILogonComplete");
        }

        /// <summary>
        /// Event handler for Application ItemSend event.
        /// Occurs after the Send button is selected and all UI validation is complete.
        /// </summary>
        /// <param name="Item">Item being sent.</param>
        /// <param name="Cancel">Sets the value to indicate whether the item was cancelled.</param>
        protected virtual void Application_ItemSend(object Item, ref bool Cancel)
        {
            // Cancel is passed by reference and this base version never writes to it, so the value
            // the caller passed in stays as it was. An override that sets it to true is the only
            // way this class lets a send be stopped.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ItemSend");
        }

        /// <summary>
        /// Event handler for Application ItemLoad event
        /// Generated when a new instance of an Outlook item is created or an existing item is loaded.
        /// </summary>
        /// <param name="Item">Current instance of item.</param>
        protected virtual void Application_ItemLoad(object Item)
        {
            // Item is typed as object here as well, so an override has to check its type before
            // using it.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ItemLoad");
        }

        /// <summary>
        /// Event handler for Application ItemContextMenuDisplay event
        /// Occurs immediately before an item context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar object.</param>
        /// <param name="Selection">Current selection object.</param>
        protected virtual void Application_ItemContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.Selection Selection)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ItemContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application FolderContextMenuDisplay event.
        /// Occurs immediately before a folder context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar instance.</param>
        /// <param name="Folder">Current folder object</param>
        protected virtual void Application_FolderContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.MAPIFolder Folder)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_FolderContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application ContextMenuClose event
        /// Occurs immediately before any context menu is closed.
        /// </summary>
        /// <param name="ContextMenu">Context menu type.</param>
        protected virtual void Application_ContextMenuClose(Microsoft.Office.Interop.Outlook.OlContextMenu ContextMenu)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_ContextMenuClose");
        }

        /// <summary>
        /// Event handler for Application BeforeFolderSharingDialog event.
        /// Occurs before the Properties dialog box is displayed for the specified folder.
        /// </summary>
        /// <param name="FolderToShare">Folder being shared.</param>
        /// <param name="Cancel">Indicates whether the displaying of the Properties dialog for the specified folder is cancelled. </param>
        protected virtual void Application_BeforeFolderSharingDialog(Microsoft.Office.Interop.Outlook.MAPIFolder FolderToShare, ref bool Cancel)
        {
            // This base version leaves Cancel untouched, so the caller's value stays as it was
            // unless an override sets it.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_BeforeFolderSharingDialog");
        }

        /// <summary>
        /// Event handler for Application AttachmentContextMenuDisplay event.
        /// Generated immediately before an attachment context menu is displayed.
        /// </summary>
        /// <param name="CommandBar">Context menu bar object.</param>
        /// <param name="Attachments">Current attachment object.</param>
        protected virtual void Application_AttachmentContextMenuDisplay(Microsoft.Office.Core.CommandBar CommandBar, Microsoft.Office.Interop.Outlook.AttachmentSelection Attachments)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_AttachmentContextMenuDisplay");
        }

        /// <summary>
        /// Event handler for Application AdvancedSearchStopped event.
        /// Occurs when a search initiated by the Search method is stopped before all items are searched.
        /// </summary>
        /// <param name="SearchObject">Search object.</param>
        protected virtual void Application_AdvancedSearchStopped(Microsoft.Office.Interop.Outlook.Search SearchObject)
        {
            // Stopped and Complete are kept as separate handlers, so an override that reacts to
            // the end of a search may need to handle both.
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_AdvancedSearchStopped");
        }

        /// <summary>
        /// Event handler for Application AdvancedSearchComplete event.
        /// Occurs when an asynchronous search initiated by the AdvancedSearch method is completed.
        /// </summary>
        /// <param name="SearchObject">Object that represents the completed asynchronous search.</param>
        protected virtual void Application_AdvancedSearchComplete(Microsoft.Office.Interop.Outlook.Search SearchObject)
        {
            LoggingManager.Instance.Debug(General.Interfaces.DebugTags.Event, "Application_AdvancedSearchComplete");
        }

        #endregion
    }
}

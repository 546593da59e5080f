/*
 * Subscribes to an explorer window's folder-switch, selection, paste and close events and logs
 * each at debug level through virtual handlers. The constructor takes Name from the explorer's
 * caption and Key from the handler's own ID, each only when empty, then calls Init. Attach and
 * Detach add and remove the same five handlers through ExplorerEvents_10_Event, each before
 * calling the base. Close is the one handler that acts: after logging, it calls Release, ending
 * the tracking of that explorer.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking an explorer
    /// </summary>
    public class ExplorerEventHandlerBase : OutlookEventHandlersBase
    {
        protected OutlookInterop.Explorer m_explorer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="explorer"></param>
        public ExplorerEventHandlerBase(OutlookInterop.Explorer explorer)
        {
            m_explorer = explorer;
            if (string.IsNullOrEmpty(this.Name))
            {
                // The caption stands as the name used in every log line below.
                this.Name = explorer.Caption;
            }

            if (string.IsNullOrEmpty(this.Key))
            {
                // An explorer has no entry ID, so the key comes from this handler's ID.
                this.Key = this.ID.ToString();
            }

            // Init comes only after the explorer, Name and Key are set.
            Init();
        }

        protected override void Attach()
        {
            // The events are reached through the explorer's ExplorerEvents_10_Event interface.
            OutlookInterop.ExplorerEvents_10_Event events = m_explorer;
            events.BeforeFolderSwitch += Explorer_BeforeFolderSwitch;
            events.FolderSwitch += Explorer_FolderSwitch;
            events.SelectionChange += Explorer_SelectionChange;
            events.BeforeItemPaste += Explorer_BeforeItemPaste;
            events.Close += Explorer_Close;
            base.Attach();
        }

        protected override void Detach()
        {
            OutlookInterop.ExplorerEvents_10_Event events = m_explorer;
            // Each removal mirrors an addition in Attach, so none of the five handlers stays
            // wired.
            events.BeforeFolderSwitch -= Explorer_BeforeFolderSwitch;
            events.FolderSwitch -= Explorer_FolderSwitch;
            events.SelectionChange -= Explorer_SelectionChange;
            events.BeforeItemPaste -= Explorer_BeforeItemPaste;
            events.Close -= Explorer_Close;
            base.Detach();
        }

        #region Event Handlers
        /// <summary>
        /// Cancel is left false, so the switch to NewFolder goes ahead.
        /// </summary>
        protected virtual void Explorer_BeforeFolderSwitch(object NewFolder, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Explorer '{0}' BeforeFolderSwitch", Name);
        }

        protected virtual void Explorer_FolderSwitch()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Explorer '{0}' FolderSwitch", Name);
        }

        protected virtual void Explorer_SelectionChange()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Explorer '{0}' SelectionChange", Name);
        }

        /// <summary>
        /// Cancel is left false, so the paste goes ahead.
        /// </summary>
        protected virtual void Explorer_BeforeItemPaste(ref object ClipboardContent, OutlookInterop.MAPIFolder Target, ref bool Cancel)
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Explorer '{0}' BeforeItemPaste", Name);
        }

        /// <summary>
        /// A closed explorer raises nothing more, so its handlers are released.
        /// </summary>
        protected virtual void Explorer_Close()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Explorer '{0}' Close", Name);
            // Release comes after logging, while Name is still known; an override that skips this
            // base method must call Release itself to end the tracking.
            Release();
        }
        #endregion
    }
}

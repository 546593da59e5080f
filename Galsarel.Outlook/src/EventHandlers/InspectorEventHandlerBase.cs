/*
 * Tracks an inspector window and listens only for its Close event. The constructor names the
 * tracker after the item the inspector shows, keys it by the handler's ID, and calls Init. On
 * close, the handler logs and calls Release, ending the tracking of that inspector.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Base class for tracking an inspector
    /// </summary>
    public class InspectorEventHandlerBase : OutlookEventHandlersBase
    {
        protected OutlookInterop.Inspector m_inspector;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inspector"></param>
        public InspectorEventHandlerBase(OutlookInterop.Inspector inspector)
        {
            m_inspector = inspector;
            if (string.IsNullOrEmpty(this.Name))
            {
                // The name comes from the inspector's current item through GetItemName.
                this.Name = GetItemName(inspector.CurrentItem);
            }

            if (string.IsNullOrEmpty(this.Key))
            {
                // An inspector has no entry ID of its own, so the handler's ID is the key.
                this.Key = this.ID.ToString();
            }

            Init();
        }

        /// <summary>
        /// The cast to InspectorEvents_10_Event is needed because Inspector also has a Close
        /// method, which the Close event's name would otherwise clash with.
        /// </summary>
        protected override void Attach()
        {
            ((OutlookInterop.InspectorEvents_10_Event)m_inspector).Close += Inspector_Close;
            base.Attach();
        }

        protected override void Detach()
        {
            ((OutlookInterop.InspectorEvents_10_Event)m_inspector).Close -= Inspector_Close;
            base.Detach();
        }

        #region Event Handlers
        /// <summary>
        /// A closed inspector raises nothing more, so its handlers are released.
        /// </summary>
        protected virtual void Inspector_Close()
        {
            LoggingManager.Instance.Debug(DebugTags.OUTLOOK_EVENTHANDLERS, "Inspector '{0}' Close", Name);
            // Release comes after logging; an override that skips this base method must call
            // Release itself.
            Release();
        }
        #endregion
    }
}

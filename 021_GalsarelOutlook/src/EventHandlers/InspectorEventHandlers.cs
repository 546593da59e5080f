using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Intercepts inspector events.
    /// </summary>
    public class InspectorEventHandlers : InspectorEventHandlerBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inspector">Outlook Inspector object.</param>
        public InspectorEventHandlers(Inspector inspector) : base(inspector) { }

        #endregion
    }
}

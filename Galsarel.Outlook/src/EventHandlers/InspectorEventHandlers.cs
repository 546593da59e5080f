using System;
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Intercepts inspector events.
    /// </summary>
    public class InspectorEventHandlers : InspectorEventHandlerBase
    {
        /// <summary>
        /// Raised once an inspector's form region has sent its first page.
        /// </summary>
        public static event EventHandler IsFormRegionFirstPageSent;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inspector">Outlook Inspector object.</param>
        public InspectorEventHandlers(Inspector inspector) : base(inspector) { }

        #endregion
    }
}

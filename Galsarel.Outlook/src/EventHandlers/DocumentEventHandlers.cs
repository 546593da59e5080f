using OutlookInterop = Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Handler class for tracking document events
    /// </summary>
    public class DocumentEventHandlers : DocumentEventHandlerBase
    {
        /// <summary>
        /// Adds no behaviour; all tracking comes from DocumentEventHandlerBase.
        /// </summary>
        public DocumentEventHandlers(OutlookInterop.DocumentItem document)
            : base(document)
        {
        }
    }
}

using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.Hermes;

using Microsoft.Office.Interop.Outlook;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.Hermes.Content;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Interfaces;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Intercepts MailItem events.
    /// </summary>
    public class MailItemEventHandlers : MailItemEventHandlerBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mailItem">Outlook MailItem object.</param>
        public MailItemEventHandlers(MailItem mailItem) : base(mailItem) { }

        #endregion
    }
}

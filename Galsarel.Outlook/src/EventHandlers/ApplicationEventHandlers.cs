namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Intercepts application events.
    /// </summary>
    public class ApplicationEventHandlers : ApplicationEventHandlerBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">Outlook Application object.</param>
        public ApplicationEventHandlers(Microsoft.Office.Interop.Outlook.Application application) : base(application) { }

        #endregion
    }
}

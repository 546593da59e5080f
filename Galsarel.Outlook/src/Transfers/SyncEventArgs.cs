using System;

namespace Galsarel.Outlook.Transfers
{
    #region Public Classes
    /// <summary>
    /// Event args for sync entities, used to pass the sync entity object
    /// </summary>
    public class SyncEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as object, so handlers must cast it to the entity type they expect.
        /// </summary>
        public object SyncEntity { get; set; }

        public SyncEventArgs() : base() { }
    }
    #endregion
}

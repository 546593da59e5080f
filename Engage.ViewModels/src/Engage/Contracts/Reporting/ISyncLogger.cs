using System;

namespace Engage.Contracts.Reporting
{
    /// <summary>
    /// Provides the sync log folder to the given Action.
    /// </summary>
    public interface ISyncLogger
    {
        /// <summary>
        /// The implementation picks the log folder and passes it to shareAction.
        /// </summary>
        void ShareSyncLogFolder(Action<string> shareAction);
    }
}

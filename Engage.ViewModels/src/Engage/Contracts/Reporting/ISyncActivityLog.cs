using System;

namespace Engage.Contracts.Reporting
{
    /// <summary>
    /// Gives a subscriber access to the log events logged.
    /// </summary>
    public interface ISyncActivityLog
    {
        /// <summary>
        /// Handlers receive each logged message as plain text.
        /// </summary>
        event EventHandler<string> OnMessageLogged;
    }
}

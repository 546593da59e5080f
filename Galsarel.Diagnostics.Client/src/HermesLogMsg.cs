namespace Galsarel.Hermes.Interfaces
{
    using System.Diagnostics;

    /// <summary>
    /// A log line broadcast to the viewer with its level. Kept here, below Galsarel.Hermes, which
    /// references this assembly.
    /// </summary>
    public class HermesLogMsg
    {
        public EventLogEntryType Level { get; set; }
        public string Message { get; set; }
    }
}

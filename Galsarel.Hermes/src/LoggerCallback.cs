/*
 * Forwards log callbacks from the native engine to the shared EventLoggingProvider instance. The
 * three activity overloads discard their input, while gesture and verbosity-change callbacks are
 * written at Debug level. Plain messages get the timestamp and verbosity name as a prefix, then
 * pass through two switches: the engine verbosity becomes an EventLogEntryType, and that type
 * picks the provider method.
 */
using System;
using System.Diagnostics;
using Galsarel.Diagnostics.Logging;
using ZenvoLin;
using ZenvoLin.Client.Extensions;

namespace Galsarel.Hermes
{
    /// <summary>
    /// A class which derives from Galsarel's native ILoggerCallback 
    /// and implements a callback to receive log messages from the 
    /// Galsarel Synchronization Engine
    /// </summary>
    class LoggerCallback : ILoggerCallback
    {
        /// <summary>
        /// The empty bodies mean activity events are dropped with no log output at all.
        /// </summary>
        public override void activityLogged(IDateTime timestamp, IItem source, ActivityVerb verb, IItem target)
        {
        }

        public override void activityLogged(IDateTime timestamp, IAccount source, ActivityVerb verb)
        {
        }

        public override void activityLogged(IDateTime timestamp, SyncString sourcePath, SyncString sourceId, SyncString verb,
            SyncString targetPath, SyncString targetId, IActivityItemMetadata metadata)
        {
        }

        public override void gestureLogged(IDateTime timestamp, ILogger.GestureType gesture, SyncString uiElementId)
        {
            // Only the element id reaches the log; the timestamp and gesture type are not used.
            String elementId = uiElementId.std_str();
            EventLoggingProvider.Instance.Debug(String.Format("Gesture logged: Element=\"{0}\".", elementId));
        }

        public override void messageLogged(IDateTime timestamp, ILogger.LogVerbosity verbosity, SyncString message)
        {
            String messageString = message.std_str();
            String verbosityName = Enum.GetName(typeof(ILogger.LogVerbosity), verbosity);
            DateTime timestampDate = timestamp.ToDateTime();
            // Example: an error message "x" produces "[<timestamp>][VERBOSITY_ERROR] x".
            // Enum.GetName returns null for a value with no defined name, which String.Format
            // writes as empty brackets.
            String entireMessage = String.Format(@"[{0}][{1}] {2}", timestampDate, verbosityName, messageString);

            EventLogEntryType eventLogVerbosity = ToEventLogEntryType(verbosity);
            WriteMessageWithVerbosity(entireMessage, eventLogVerbosity);
        }

        /// <summary>
        /// SuccessAudit is the marker that routes a message to Debug. Any type without its own
        /// case, such as FailureAudit, falls back to Info.
        /// </summary>
        private static void WriteMessageWithVerbosity(String message, EventLogEntryType eventLogVerbosity)
        {
            switch (eventLogVerbosity)
            {
                case EventLogEntryType.Error:
                    EventLoggingProvider.Instance.Error(message);
                    break;
                case EventLogEntryType.Information:
                    EventLoggingProvider.Instance.Info(message);
                    break;
                case EventLogEntryType.Warning:
                    EventLoggingProvider.Instance.Warn(message);
                    break;
                case EventLogEntryType.SuccessAudit:
                    EventLoggingProvider.Instance.Debug(message);
                    break;
                default:
                    EventLoggingProvider.Instance.Info(message);
                    break;
            }
        }

        /// <summary>
        /// Verbose and debug both map to SuccessAudit, so they end up at Debug level. Any other
        /// value, including VERBOSITY_SILENT, maps to Information and is logged as Info.
        /// </summary>
        private static EventLogEntryType ToEventLogEntryType(ILogger.LogVerbosity verbosity)
        {
            EventLogEntryType eventLogVerbosity;

            switch (verbosity)
            {
                case ILogger.LogVerbosity.VERBOSITY_ERROR:
                    eventLogVerbosity = EventLogEntryType.Error;
                    break;
                case ILogger.LogVerbosity.VERBOSITY_WARNING:
                    eventLogVerbosity = EventLogEntryType.Warning;
                    break;
                case ILogger.LogVerbosity.VERBOSITY_INFORMATIONAL:
                    eventLogVerbosity = EventLogEntryType.Information;
                    break;
                case ILogger.LogVerbosity.VERBOSITY_VERBOSE:
                    eventLogVerbosity = EventLogEntryType.SuccessAudit;
                    break;
                case ILogger.LogVerbosity.VERBOSITY_DEBUG:
                    eventLogVerbosity = EventLogEntryType.SuccessAudit;
                    break;
                default:
                    eventLogVerbosity = EventLogEntryType.Information;
                    break;
            }

            return eventLogVerbosity;
        }

        public override void verbosityChanged(ILogger.LogVerbosity newVerbosity)
        {
            // Any verbosity other than error or silent keeps this ALL text, including
            // informational and warning.
            String verbosity = "Application: The logging verbosity is set to record ALL messages to the Windows Event Log.";
            if (newVerbosity == ILogger.LogVerbosity.VERBOSITY_ERROR)
            {
                verbosity = "Application: The logging verbosity is set to record ONLY ERROR messages to the Windows Event Log.";
            }
            else if (newVerbosity == ILogger.LogVerbosity.VERBOSITY_SILENT)
            {
                verbosity = "Application: The logging verbosity is set to record MINIMAL messages to the Windows Event Log.";
            }

            // The notice goes out at Debug level whatever the new verbosity is.
            EventLoggingProvider.Instance.Debug(verbosity);
        }
    }
}

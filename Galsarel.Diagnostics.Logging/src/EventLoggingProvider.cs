/*
 * Writes formatted log messages to the Windows event log under a fixed log and source name on the
 * local machine. Callers reach it through a single shared instance that is created lazily on first
 * access. Each level method passes its level to WriteMessage, which stamps and formats the text,
 * cuts it to the length cap, then writes it. Any failure while writing is swallowed.
 */
using System;
using System.Diagnostics;

namespace Galsarel.Diagnostics.Logging
{
    public class EventLoggingProvider : ILoggingProvider
    {
        /// <summary>
        /// Set only by the Instance getter; it holds the one object every caller shares.
        /// </summary>
        private static EventLoggingProvider m_instance;
        private static string m_logName = "Galsarel";
        private static string m_machineName = Environment.MachineName;
        private static string m_sourceName = "OutlookApp";
        private EventLog m_eventLog;
        /// <summary>
        /// Backing field for ShowInOutput; it is static, so it belongs to the class rather than to
        /// an instance.
        /// </summary>
        private static bool m_ShowInOutput = false;

        private EventLoggingProvider()
        {
            // Binds the log to the fixed log, machine and source names, so every entry from this
            // provider goes to that one place.
            this.m_eventLog = new EventLog(m_logName, m_machineName, m_sourceName);
        }
        public bool ShowInOutput
        {
            get { return m_ShowInOutput; }
            set { m_ShowInOutput = value; }
        }
        public static EventLoggingProvider Instance
        {
            get
            {
                // The first read creates the provider; later reads return the same object.
                if (m_instance == null)
                    m_instance = new EventLoggingProvider();

                return m_instance;
            }
        }

        public void Debug(string message, params object[] args)
        {
            // Debug entries use the SuccessAudit entry type, because EventLogEntryType has no
            // debug level.
            WriteMessage(EventLogEntryType.SuccessAudit, message, args);
        }

        public void Info(string message, params object[] args)
        {
            WriteMessage(EventLogEntryType.Information, message, args);
        }

        public void Warn(string message, params object[] args)
        {
            WriteMessage(EventLogEntryType.Warning, message, args);
        }

        public void Error(string message, params object[] args)
        {
            WriteMessage(EventLogEntryType.Error, message, args);
        }

        private void WriteMessage(EventLogEntryType level, string message, object[] args)
        {
            // The timestamp is added before the cap, so the prefix counts toward the length limit.
            string newMessage = SafeFormat(message, args);
            newMessage = CapMessageLength(newMessage);

            // Any exception from WriteEntry is ignored, so a logging call never throws into its
            // caller.
            try
            {
                if (this.m_eventLog != null)
                {
                    this.m_eventLog.WriteEntry(newMessage, level);
                }
            }
            catch (Exception)
            {
                // ignore.
            }
        }

        private string SafeFormat(string message, params object[] args)
        {
            try
            {
                // With no args, the message is used as given, so braces in it are not read as
                // format items. For example, 'x={0}' with argument 5 becomes the timestamp prefix
                // followed by 'x=5'.
                return DateTime.Now.ToString("|yyyy/MM/dd HH:mm:ss.fff| ") + (args.Length == 0 ? message : string.Format(message, args)); ;
            }
            catch (Exception)
            {
                // An invalid format string ends up here. The fallback text keeps the raw message
                // but has no timestamp.
                return string.Format("Formatting of error message caused exception '{0}'", message);
            }
        }

        // See http://msdn.microsoft.com/en-us/library/system.diagnostics.eventlog.writeentry.aspx
        private const int c_maxLength = 16383;
        private string CapMessageLength(string message)
        {
            // A message of c_maxLength characters or more is cut to exactly c_maxLength. For
            // example, 20000 characters become 16383.
            if (message.Length >= c_maxLength)
            {
                message = message.Substring(0, c_maxLength);
            }

            return message;
        }
    }
}

/*
 * Has the same shape as the event log provider: a lazily created single instance and the same log,
 * machine and source names. Its level methods only format the message and, except for Debug, cap
 * its length; nothing is written to the event log. The class is not declared as implementing
 * ILoggingProvider. Formatting calls string.Format directly, so a bad format string throws to the
 * caller.
 */
using System;
using System.Diagnostics;

namespace Galsarel.Diagnostics.Logging
{
    public class MockLoggingProvider
    {
        private static MockLoggingProvider m_instance;
        private static string m_logName = "Galsarel";
        private static string m_machineName = Environment.MachineName;
        private static string m_sourceName = "OutlookApp";
        private EventLog m_eventLog;

        private MockLoggingProvider()
        {
            this.m_eventLog = new EventLog(m_logName, m_machineName, m_sourceName);
        }

        public static MockLoggingProvider Instance
        {
            get
            {
                // Created on first access; every later access returns the same object.
                if (m_instance == null)
                    m_instance = new MockLoggingProvider();

                return m_instance;
            }
        }

        public void Debug(string message, params object[] args)
        {
            // The formatted text is discarded and LogMessage is not called, so a format error is
            // the only visible effect.
            string.Format(message, args);
        }

        public void Info(string message, params object[] args)
        {
            string newMessage = string.Format(message, args);
            LogMessage(newMessage, EventLogEntryType.Information);
        }

        public void Warn(string message, params object[] args)
        {
            string newMessage = string.Format(message, args);
            LogMessage(newMessage, EventLogEntryType.Warning);
        }

        public void Error(string message, params object[] args)
        {
            string newMessage = string.Format(message, args);
            LogMessage(newMessage, EventLogEntryType.Error);
        }

        private void LogMessage(string message, EventLogEntryType verbosity)
        {
            message = CapMessageLength(message);
        }

        // See http://msdn.microsoft.com/en-us/library/system.diagnostics.eventlog.writeentry.aspx
        //  "Windows NT It receives the first 32766 Unicode characters in message; it truncates the remaining characters." 
        private string CapMessageLength(string message)
        {
            // A message of 32767 characters or more is cut to its first 32766. For example, 40000
            // characters become 32766, while a message of 32766 stays whole.
            if (message.Length >= 32767)
            {
                message = message.Substring(0, 32766);
            }

            return message;
        }
    }
}

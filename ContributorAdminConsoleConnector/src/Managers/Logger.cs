/*
 * Formats one log entry per call and sends it to the shared text log, to the trace listeners and,
 * except for debug entries, to the console. Each public method only fixes a level label and passes
 * its exception and message to Log, which merges the two into one text.
 */
using System;
using System.Diagnostics;
using ContributorAdminConsoleConnector.Classes;


namespace ContributorAdminConsoleConnector.Managers
{
    public class Logger
    {
        private const string INFO = "INFO";
        private const string DEBUG = "DEBUG";
        private const string WARN = "WARN";
        private const string ERROR = "ERROR";

        private string _loggerName;

        public Logger(string loggerName)
        {
            _loggerName = loggerName;
        }

        public void Info(string message)
        {
            Log(INFO, null, message);
        }

        public void Debug(string message)
        {
            Log(DEBUG, null, message);
        }

        public void Warn(string message)
        {
            Log(WARN, null, message);
        }

        public void Error(Exception exc)
        {
            Log(ERROR, exc, null);
        }

        public void Error(Exception exc, string message)
        {
            Log(ERROR, exc, message);
        }

        private void Log(string logLevel, Exception exception, string message)
        {
            // With no message, the exception's own text becomes the message. With neither a
            // message nor an exception, nothing is written.
            if (String.IsNullOrEmpty(message))
            {
                if (exception != null)
                {
                    message = exception.ToString();
                }
            }
            else
            {
                if (exception != null)
                {
                    // When both are present, the message comes first and the exception text
                    // follows on a new line.
                    message = message + " (exception on next line)" + Environment.NewLine + exception.ToString();
                }
            }

            if (!String.IsNullOrEmpty(message))
            {
                // For example: 2024-01-05
                // 9:03:07.042|INFO|ContributorAdminConsoleConnector.Program|Exiting QUASADEX Connector.
                string outMessage = String.Format("{0:yyyy-MM-dd H:mm:ss.fff}|{1}|{2}|{3}", DateTime.Now, logLevel, _loggerName, message);
                TextLogger.GetInstance().LogEntry(outMessage);
                Trace.WriteLine (outMessage);
                // The console gets only the bare message, without time, level or logger name, and
                // debug entries never reach it.
                if (logLevel != DEBUG)
                {
                    Console.WriteLine(message);
                }

            }
        }
    }
}

/*
 * Formats log lines with a timestamp and optional level and tag prefixes, and appends them to a
 * StreamWriter that the caller supplies. Every public Debug, Info, Warn and Error overload calls
 * WriteDebug, which formats through SafeFormat and writes under m_writeLock. The AppDomain
 * handlers send unhandled exceptions to Error and first-chance exceptions to Warn. Close takes the
 * writer out of LogStream before closing it, so later writes find null and skip.
 */
using Galsarel.General.Interfaces;
using Galsarel.General.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Galsarel.General
{
    /// <summary>
    /// Process-wide logger. Creating it hooks the AppDomain exception events, so first use of
    /// Instance starts error capture. Lines are written only after LogStream is set and DebugFilter
    /// has LoggingIsActive.
    /// </summary>
    public class LocalLogger
    {
        /// <summary>
        /// A static field initializer creates the one instance when the type is first used, and the
        /// field is never reassigned.
        /// </summary>
        static LocalLogger m_instance = new LocalLogger();
        public static LocalLogger Instance { get { return m_instance; } }

        /// <summary>
        /// Holds each WriteLine and Flush pair together so lines from different threads do not
        /// interleave. A separate object is used because LogStream can be swapped or set to null.
        /// </summary>
        private readonly object m_writeLock = new object();

        /// <summary>
        /// Guards against re-entry on each thread. Logging a first-chance exception can itself
        /// throw, for example inside SafeFormat, which raises the event again on the same thread.
        /// Because the flag is ThreadStatic, exceptions on other threads are still logged.
        /// </summary>
        [ThreadStatic]
        private static bool t_inFirstChance;

        private LocalLogger()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.FirstChanceException += CurrentDomain_FirstChanceException;
        }
        public StreamWriter LogStream { get; set; }
        public string LogFile { get; set; }
        public string LogFolder { get; set; }

        public void Close()
        {
            // Copying to a local makes the null check and the Close act on the same writer, even
            // if another thread reassigns LogStream in between.
            var writer = LogStream;
            if (writer != null)
            {
                // Stream references cannot be lock()ed, don't care if it has been set to null since last check
                LogStream = null;
                writer.Close();
            }
        }

        #region logging

        /// <summary>
        /// A bit-flag set. LoggingIsActive gates all output, ShowLevels and ShowTags add prefixes
        /// in SafeFormat, and the other bits choose which message tags pass.
        /// </summary>
        public DebugTags DebugFilter
        {
            get;
            set;
        }

        public void Debug(string message, params object[] args)
        {
            // DebugTags.Any sets only the top bit. WriteDebug always ORs that bit into the
            // filter, so untagged calls pass whenever logging is enabled.
            Debug(DebugTags.Any, message, args);
        }

        public void Debug(DebugTags tags, string message, params object[] args)
        {
            Debug(tags, null, message, args);
        }

        /// <summary>
        /// Exceptions passed to Debug are logged at Information level, the same level as Info.
        /// </summary>
        public void Debug(DebugTags tags, Exception ex, string message, params object[] args)
        {
            WriteDebug(tags, EventLogEntryType.Information, ex, message, args);
        }

        public void Info(string message, params object[] args)
        {
            Info(DebugTags.Any, message, args);
        }

        public void Info(DebugTags tags, string message, params object[] args)
        {
            WriteDebug(tags, EventLogEntryType.Information, null, message, args);
        }

        public void Warn(string message, params object[] args)
        {
            Warn(DebugTags.Any, message, args);
        }
        public void Warn(DebugTags tags, string message, params object[] args)
        {
            WriteDebug(tags, EventLogEntryType.Warning, null, message, args);
        }

        /// <summary>
        /// Because the tag is Any, this overload passes the tag test whenever LoggingIsActive is
        /// set.
        /// </summary>
        public void Warn(Exception ex, string message, params object[] args)
        {
            WriteDebug(DebugTags.Any, EventLogEntryType.Warning, ex, message, args);
        }

        public void Error(string message, params object[] args)
        {
            Error(DebugTags.Any, message, args);
        }
        public void Error(DebugTags tags, string message, params object[] args)
        {
            WriteDebug(tags, EventLogEntryType.Error, null, message, args);
        }
        public void Error(Exception ex, string message, params object[] args)
        {
            Error(DebugTags.Any, ex, message, args);
        }

        public void Error(DebugTags tags, Exception ex, string message, params object[] args)
        {
            WriteDebug(tags, EventLogEntryType.Error, ex, message, args);
        }

        private void WriteDebug(DebugTags tags, EventLogEntryType level, Exception ex, string message, params object[] args)
        {
            // Example: a call tagged with a flag whose bits are in neither DebugFilter nor Any
            // gives (dbgTag & tags) == 0, so it is dropped even while logging is active.
            DebugTags dbgTag = DebugFilter | DebugTags.Any;
            if (((dbgTag & tags) != 0) && (((long)DebugFilter & (long)DebugTags.LoggingIsActive) != 0))
            {
                String strMsg = "";
                if (ex == null)
                {
                    strMsg = SafeFormat(tags, level, message, args);
                }
                else
                {
                    // The exception's message and stack trace go on their own lines after the
                    // formatted text.
                    strMsg = SafeFormat(tags, level, message, args) + "\nException: " + ex.Message + "\nStack: " + ex.StackTrace;
                }
                if (LogStream != null )
                {
                    if (LogStream.BaseStream != null)
                    {
                        lock (m_writeLock)
                        try
                        {
                            // The line reads level name, ": ", the pipe-delimited timestamp, then
                            // the optional "[level] " and "[tags] ", then the text. With
                            // ShowLevels set, the level therefore appears twice.
                            LogStream.WriteLine(level.ToString() + ": " + strMsg);
                            LogStream.Flush();
                        }
                        catch (Exception)
                        {
                            // Ignore any exception since this may be called off the dispatcher thread after the 
                            // underlying writer has been closed.
                        }
                    }
                }
       
            }
        }


        /// <summary>
        /// Builds the path from the directory of the executing assembly's CodeBase URI, unescaped,
        /// plus fileName. Any failure, such as a missing file or a bad URI, returns an empty
        /// string.
        /// </summary>
        private static String GetFileVersion(String fileName)
        {
            String strVersion = String.Empty;

            try
            {
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                strVersion = FileVersionInfo.GetVersionInfo(Path.GetDirectoryName(path) + "\\" + fileName).FileVersion;
            }
            catch (Exception)
            {
                strVersion = String.Empty;
            }
            return strVersion;
        }

        /// <summary>
        /// String.Format will FormatException when the caller passes in a mix of user and programmer tags with a string format 
        /// expecting arguments in a particular order. Don't throw if the format fails, instead return the format argument.
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="message"></param>
        /// <param name="args"></param>
        private string SafeFormat(DebugTags tags, EventLogEntryType level, string message, params object[] args)
        {
            // If args is null, args.Length throws, and the catch below returns the fallback text.
            try
            {
                DateTime curTime = DateTime.Now;
                String marker = curTime.ToString("|yyyy/MM/dd HH:mm:ss.ffff| ");
              
                // When there are no args, the message is used verbatim, so braces in plain text
                // such as "{0} items" never reach String.Format.
                return marker +
                    (((long)DebugFilter & (long)DebugTags.ShowLevels) != 0 ? "[" + level.ToString() + "] " : "") +
                    (((long)DebugFilter & (long)DebugTags.ShowTags) != 0 ? "[" + tags.ToString() + "] " : "") +
                    (args.Length == 0 ? message : String.Format(message, args));
            }
            catch (Exception)
            {
                // The fallback drops the timestamp and prefixes and embeds the raw message.
                return String.Format("Formatting of error message caused exception '{0}'", message);
            }
        }

        /// <summary>
        /// Any message of 32767 characters or more is cut to 32766 characters. For example, a
        /// 40000-character message becomes its first 32766 characters.
        /// </summary>
        private string CapMessageLength(string message)
        {
            if (message.Length >= Int16.MaxValue)
            {
                message = message.Substring(0, Int16.MaxValue - 1);
            }
            return message;
        }

        private void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (t_inFirstChance)
            {
                return;
            }
            t_inFirstChance = true;
            try
            {
                Instance.Warn(e.Exception, "First chance exception caught. ");
            }
            finally
            {
                t_inFirstChance = false;
            }
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception. Then ex is null, and only the fixed text is
            // logged, without message or stack.
            Exception ex = e.ExceptionObject as Exception;
            Instance.Error(ex, "Unhandled exception caught.");
        }

        #endregion

    }
}

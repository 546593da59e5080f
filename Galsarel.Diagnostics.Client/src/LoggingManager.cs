namespace Galsarel.Diagnostics.Client
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Runtime.ExceptionServices;
    using System.Diagnostics.Eventing; // for .NET 4.5
    using System.Diagnostics.Eventing.Reader;
    using Galsarel.General;
    using Galsarel.General.Interfaces;
    using Galsarel.General.Messenger;
    using Galsarel.General.Resources;
    using Galsarel.General.Utilities;
    using Galsarel.General.Configuration;
    using Galsarel.Hermes.Interfaces;

    /// <summary>
    /// Singleton that routes log messages to the message viewer and a local logger, and gestures to
    /// the viewer and analytics.
    /// </summary>
    public class LoggingManager
    {
        public AnalyticsProduct _product;
        public GoogleAnalyticsAPI _analyticsApi;

        #region Singleton
        // Static singleton instance.
        private static LoggingManager m_instance = new LoggingManager();

        /// <summary>
        /// Private contructor called by us one single time only to the static instance.
        /// </summary>
        private LoggingManager()
        {
            // Hooking the exception events here means they are attached as soon as the singleton
            // is first touched.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            AppDomain.CurrentDomain.FirstChanceException += new EventHandler<FirstChanceExceptionEventArgs>(CurrentDomain_FirstChanceException);
            // The product version comes from the file version of this assembly's DLL at startup.
            _product = new AnalyticsProduct { ApplicationId = "UA-XXXXXXXX-X", ProductName = "Galsarel Engage", ProductVersion = EnvironmentInfo.GetFileVersion("Galsarel.Diagnostics.Client.dll") };
            _analyticsApi = new GoogleAnalyticsAPI(_product);
            _analyticsApi.Start();
        }
        
        /// <summary>
        /// Destructor.
        /// </summary>
        ~LoggingManager()
        {
            // The finalizer runs on the finalizer thread at an unspecified time.
            _analyticsApi.Stop();
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static LoggingManager Instance
        {
            get { return m_instance; }
        }
        #endregion

        #region Configuration
        /// <summary>
        /// Gets/sets the log stream.
        /// </summary>
        public StreamWriter LogStream
        {
            get { return LocalLogger.Instance.LogStream; }
            set { LocalLogger.Instance.LogStream = value;  }
        }

        /// <summary>
        /// Gets/sets the log file.
        /// </summary>
        public string LogFile
        {
            get { return LocalLogger.Instance.LogFile; }
            set { LocalLogger.Instance.LogFile = value;  }
        }

        /// <summary>
        /// Gets/sets the log folder.
        /// </summary>
        public string LogFolder
        {
            get { return LocalLogger.Instance.LogFolder; }
            set { LocalLogger.Instance.LogFolder = value;  }
        }

        /// <summary>
        /// Close the log stream.
        /// </summary>
        public void Close()
        {
            LocalLogger.Instance.Close();
        }

        /// <summary>
        /// Gets/sets the debug filter.
        /// </summary>
        public DebugTags DebugFilter { get; set; }
        #endregion

        #region Logging methods
        /// <summary>
        /// Write a debug message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Debug(string message, params object[] args)
        {
            // The overloads without tags use ALWAYS, which passes the tag part of the viewer
            // filter whatever DebugFilter holds.
            Debug(DebugTags.ALWAYS, message, args);
        }

        /// <summary>
        /// Write a debug message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Debug(DebugTags tags, string message, params object[] args)
        {
            Debug(tags, null, message, args);
        }

        /// <summary>
        /// Write a debug message to the log.
        /// </summary>
        /// <param name="ex">The exception or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Debug(Exception ex, string message, params object[] args)
        {
            Debug(DebugTags.ALWAYS, ex, message, args);
        }

        /// <summary>
        /// Write a debug message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="ex">The exception or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Debug(DebugTags tags, Exception ex, string message, params object[] args)
        {
            // Debug messages go to the viewer with SuccessAudit as their level, which sets them
            // apart from Information.
            WriteMessage(tags, EventLogEntryType.SuccessAudit, ex, message, args);
            LocalLogger.Instance.Debug(tags, ex, message, args);
        }
            
        /// <summary>
        /// Write an informational message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Info(string message, params object[] args)
        {
            Info(DebugTags.ALWAYS, message, args);
        }

        /// <summary>
        /// Write an informational message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Info(DebugTags tags, string message, params object[] args)
        {
            WriteMessage(tags, EventLogEntryType.Information, null, message, args);
            LocalLogger.Instance.Info(tags, message, args);
        }

        /// <summary>
        /// Write a warnign message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Warn(string message, params object[] args)
        {
            Warn(DebugTags.ALWAYS, message, args);
        }

        /// <summary>
        /// Write a warnign message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Warn(DebugTags tags, string message, params object[] args)
        {
            WriteMessage(tags, EventLogEntryType.Warning, null, message, args);
            LocalLogger.Instance.Warn(tags, message, args);
        }
            
        /// <summary>
        /// Write an error message to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Error(string message, params object[] args)
        {
            Error(DebugTags.ALWAYS, message, args);
        }

        /// <summary>
        /// Write an error message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Error(DebugTags tags, string message, params object[] args)
        {
            Error(tags, null, message, args);
        }

        /// <summary>
        /// Write an error message to the log.
        /// </summary>
        /// <param name="ex">The exception or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Error(Exception ex, string message, params object[] args)
        {
            Error(DebugTags.ALWAYS, ex, message, args);
        }

        /// <summary>
        /// Write an error message to the log.
        /// </summary>
        /// <param name="tags">The tags for filtering.</param>
        /// <param name="ex">The exception or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        public void Error(DebugTags tags, Exception ex, string message, params object[] args)
        {
            WriteMessage(tags, EventLogEntryType.Error, ex, message, args);
            LocalLogger.Instance.Error(tags, ex, message, args);
        }

        /// <summary>
        /// Write a message to the debug window.
        /// </summary>
        /// <param name="tags">The debug channel tags.</param>
        /// <param name="level">The debug level.</param>
        /// <param name="ex">The exception or null.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The format arguments.</param>
        private void WriteMessage(DebugTags tags, EventLogEntryType level, Exception ex, string message, params object[] args)
        {
            try // Protect against debug logging mechanisms failing.
            {
                // Filter the messages based on the tags and forward them to Hermes only if requested.
                if (((DebugFilter | DebugTags.ALWAYS) & tags) != 0 && (DebugFilter & DebugTags.HERMES) != 0) // Ensure at least one tag matches one of the requested tags.
                {
                    string m = "";

                    // Create message with format string and arguments.
                    if (ex == null)
                    {
                        // Create the message string without the exception.
                        m = SafeFormat(tags, level, message, args);
                    }
                    else
                    {
                        // Create the message string with the exception.
                        m = SafeFormat(tags, level, message, args) + "\nException: " + ex.Message + "\nStack: " + ex.StackTrace;
                    }

                    // Log the message to Hermes if requested.
                    LogHermesMessage(level, m);
                }
            }
            catch (Exception)
            {
                // Suppress exceptions in this code. These are helper logging methods only.
            }
        }

        /// <summary>
        /// Safely format the format string and arguments so no exceptions can be caused by our diagnostic logging code.
        /// </summary>
        /// <param name="message">The format string.</param>
        /// <param name="args">The format arguments.</param>
        /// <returns>The formatted string.</returns>
        private string SafeFormat(DebugTags tags, EventLogEntryType level, string message, params object[] args)
        {
            try
            {
                // Format the message into a single string so we can write entire lines at once.
                DateTime time = DateTime.Now;
                // Example: "|2024/01/02 03:04:05.0600| [Error] [ALWAYS] text", where each bracket
                // part appears only if its flag is set in DebugFilter.
                return
                    time.ToString("|yyyy/MM/dd HH:mm:ss.ffff| ") +
                    (((DebugFilter & DebugTags.VERBOSITY) != 0) ? "[" + level.ToString() + "] " : "") +
                    (((DebugFilter & DebugTags.CHANNEL) != 0) ? "[" + tags.ToString() + "] " : "") +
                    ((args.Length == 0) ? message : string.Format(message, args));
            }
            catch (Exception)
            {
                // A bad format string or argument mismatch returns the raw message rather than
                // throwing.
                return string.Format("Formatting of error message caused exception '{0}'", message);
            }
        }
#endregion

        #region Message logging
        /// <summary>
        /// Log a message to Hermes.
        /// </summary>
        /// <param name="verbosity">The debug verbosity level.</param>
        /// <param name="message">The message to log.</param>
        void LogHermesMessage(EventLogEntryType verbosity, string message)
        {
            try
            {
                HermesLogMsg m = new HermesLogMsg { Level = verbosity, Message = message };
                // Broadcasts the level and text together so the viewer can display them by level.
                ViewMessenger.Broadcast(ViewMessage.VIEW_MSG_LOG_MESSAGE, m);
            }
            catch (Exception)
            {
                // Suppress exceptions in this code. These are helper logging methods only.
            }
        }
        #endregion

        #region Gesture logging
        /// <summary>
        /// Sends to the viewer first; an exception there is not caught and would skip the analytics
        /// event.
        /// </summary>
        public void Gesture(Gesture gesture)
        {
            LogHermesGesture(gesture);

            LogGoogleAnalyticsGesture(gesture);
        }

        private void LogHermesGesture(Gesture gesture)
        {
            // Sends the bare path string, not a log message object, on the same channel.
            ViewMessenger.Broadcast(ViewMessage.VIEW_MSG_LOG_MESSAGE, gesture.GestureAsSingleElement);
        }
        
        private void LogGoogleAnalyticsGesture(Gesture gesture)
        {
            try
            {
                // Build Query String.
                _analyticsApi.TrackEvent(gesture.GestureElement1, gesture.GestureElement2, gesture.GestureElement3);
            }
            catch (Exception)
            {
                // Suppress any and all analytics system exceptions.
            }
        }
        #endregion

        #region Utility worker methods
        /// <summary>
        /// Cap the message length to the maximum message size that an event log can accept.
        /// </summary>
        /// <param name="message">The message that we need to send to the event log.</param>
        private string CapMessageLength(string message)
        {
            // Ensure that the message length is less than or equal to the maximum message length 32767 characters.
            if (message.Length >= 32767)
            {
                // Resize message to maximum length 32766 to account for null termination character.
                message = message.Substring(0, (32767 - 1));
            }

            return message;
        }
        #endregion

        #region Event handlers
        void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {}

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Log the unhandled exception.
                Exception ex = e.ExceptionObject as Exception;
                // Goes through Error, so the exception text reaches the viewer only when
                // DebugFilter includes HERMES.
                Instance.Error(ex, "Unhandled exception caught.");
            }
            catch (Exception)
            {
                // We can't have an exception in our logging code. So we simply catch it and swallow it here.
            }
        }
        #endregion
    }
}

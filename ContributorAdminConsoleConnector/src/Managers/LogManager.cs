/*
 * Holds process-wide logging settings and creates Logger objects. A static constructor fixes the
 * log folder, and the verbosity properties compare a stored UserLogLevel with fixed thresholds.
 * GetLogger names each Logger after the type that called it. The two web helpers write request and
 * response details at Debug level through a Logger the caller passes in, and swallow any error
 * raised while reading them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using ContributorAdminConsoleConnector.Classes;

namespace ContributorAdminConsoleConnector.Managers
{
    public static class LogManager
    {
        #region Constructors

        static LogManager()
        {
            // Path.Combine joins the user's local application data folder with a relative path,
            // giving for example <LocalAppData>\ContributorAdminConsoleConnector\Log Files. The
            // folder is not created here.
            _logLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ContributorAdminConsoleConnector\\Log Files");
        }

        #endregion

        #region Properties

        public static string LogLocation
        {
            get { return _logLocation; }
        }

        public static bool VerboseLogging
        {
            get
            {
                return IsCurrentLogLevelAtLeast(UserLogLevel.Verbose);
            }
        }

        public static bool WebserviceLogging
        {
            get
            {
                return IsCurrentLogLevelAtLeast(UserLogLevel.VerboseWithWebServices);
            }
        }
        #endregion

        #region Helper Methods

        private static bool IsCurrentLogLevelAtLeast(UserLogLevel logLevel)
        {
            // Levels compare by their numbers (Off -1, Normal 0, Verbose 1, VerboseWithWebServices
            // 2). A check for Verbose therefore passes at Verbose or VerboseWithWebServices and
            // fails at Normal or Off.
            return _currentLogLevel >= logLevel;
        }

        public enum UserLogLevel
        {
            Off = -1,
            Normal = 0,
            Verbose = 1,
            VerboseWithWebServices = 2
        }

        private static string _logLocation;
        /// <summary>
        /// Its default is the enum's zero value, Normal.
        /// </summary>
        private static UserLogLevel _currentLogLevel;

        public static UserLogLevel ToUserLogLevel(int logLevel)
        {
            UserLogLevel log = UserLogLevel.Off;
            try
            {
                // Casting an int to an enum keeps any value, even one with no named member, so 5
                // becomes (UserLogLevel)5 and compares above VerboseWithWebServices.
                log = (UserLogLevel)logLevel;
            }
            catch (Exception e)
            {
                // What else could we do
                Trace.WriteLine(e.ToString());
            }
            return log;
        }

        #endregion

        #region Management Methods

        public static void Initialize(int logLevel)
        {
            UserLogLevel userLogLevel = ToUserLogLevel(logLevel);
            Initialize(userLogLevel);
        }

        public static void Initialize(UserLogLevel userLogLevel)
        {
        }
        #endregion

        #region Logger Getter

        public static Logger GetLogger()
        {
            StackTrace stackTrace = new StackTrace();
            // Frame 0 is GetLogger itself and frame 1 is its caller. When GetLogger runs in a
            // static field initializer, as in the classes here, that caller is the class's static
            // constructor, so the logger takes the class's full name, e.g.
            // ContributorAdminConsoleConnector.Program.
            string loggerName = stackTrace.GetFrame(1).GetMethod().DeclaringType.FullName;
            Logger logger = new Logger(loggerName);
            return logger;
        }

        /// <summary>
        /// Logs the details of a web request
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="logPrefix"></param>
        /// <param name="request"></param>
        public static void LogWebRequest(Logger logger, string logPrefix, System.Net.WebRequest request)
        {
            // An exception while reading the request, such as a null RequestUri, is logged at
            // Debug and not rethrown.
            try
            {
                logger.Debug(logPrefix + "Request host: " + request.RequestUri.ToString());
                logger.Debug(logPrefix + "Request time out: " + request.Timeout.ToString());
                logger.Debug(logPrefix + "Request header: " + Environment.NewLine + request.Headers.ToString());
            }
            catch (Exception o)
            {
                logger.Debug("Error while trying to log web request" + o.ToString());
            }
        }

        /// <summary>
        /// Logs the details of a web response.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="logPrefix"></param>
        /// <param name="response"></param>
        public static void LogWebResponse(Logger logger, string logPrefix, System.Net.WebResponse response)
        {
            try
            {
                // Extra stuff for HttpResponse
                HttpWebResponse httpResponse = response as HttpWebResponse;
                // Only HTTP responses carry a status. The as-cast yields null for any other
                // response, which skips this line. The code is written as its number, e.g. "404
                // (Not Found)".
                if (httpResponse != null)
                {
                    logger.Debug(logPrefix + "Response code: " + ((int)httpResponse.StatusCode).ToString() + " (" + httpResponse.StatusDescription + ")");
                }

                // Common to any response
                logger.Debug(logPrefix + "Response host: " + response.ResponseUri.ToString());
                logger.Debug(logPrefix + "Response content type: " + response.ContentType);
                logger.Debug(logPrefix + "Response size: " + response.ContentLength);
                logger.Debug(logPrefix + "Response header: " + Environment.NewLine + response.Headers.ToString());
            }
            catch (Exception o)
            {
                logger.Debug("Error while trying to log web response" + o.ToString());
            }
        }
        #endregion
    }
}

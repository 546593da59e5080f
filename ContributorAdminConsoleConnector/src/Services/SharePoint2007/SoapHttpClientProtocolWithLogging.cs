/*
 * Adds debug logging around SOAP calls made through derived clients, and passes each call on to
 * SoapHttpClientProtocol unchanged. Invoke hides the base method, so derived classes such as the
 * generated clients bind to this version. Each call bumps a shared counter whose prefix tags all
 * of that call's log lines, including the raw request and response lines that GetWebResponse
 * writes during the same call.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using ContributorAdminConsoleConnector.Classes;
using ContributorAdminConsoleConnector.Managers;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007
{
    /// <summary>
    /// Wrapper soap webservice connection
    /// </summary>
    public class SoapHttpClientProtocolWithLogging : SoapHttpClientProtocol
    {
        private static readonly Logger _logger = LogManager.GetLogger();
        /// <summary>
        /// Static, so one counter is shared by all instances and threads.
        /// </summary>
        private static readonly LogIndex _logIndex = new LogIndex("WS-call ");

        protected new object[] Invoke(string methodName, object[] parameters)
        {
            // The counter is incremented before the prefix is read. GetWebResponse only reads the
            // prefix, so its lines carry the same tag unless another call increments it in
            // between.
            _logIndex.Increment();
            string logPrefix = _logIndex.LogPrefix;

            object[] retVal = null;
            // Read once, so the logging before and after the call follows the same setting.
            bool debugLog = LogManager.WebserviceLogging;

            if (debugLog)
            {
                _logger.Debug(logPrefix + "Calling " + methodName);
                if (parameters != null && parameters.Length > 0)
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        // Each parameter is logged inside its own try, so a failing ToString stops
                        // neither the remaining entries nor the call.
                        try
                        {
                            // The second Login argument is the password, so "******" is logged in
                            // its place.
                            object parameterValue = methodName == "Login" && i == 1 ? "******" : parameters[i];
                            _logger.Debug(logPrefix + "Parameter[" + i + "] = " + parameterValue);
                        }
                        catch (Exception logEx)
                        {
                            _logger.Debug(logPrefix + "Failed to log parameter " + logEx);
                        }
                    }
            }

            try
            {
                retVal = base.Invoke(methodName, parameters);
            }
            catch (Exception ex)
            {
                _logger.Debug(logPrefix + "Method " + methodName + " failed. Reason:" + ex);
                // The failure is logged whatever the logging setting is, then rethrown with its
                // original stack.
                throw;
            }
            if (debugLog)
            {
                _logger.Debug(logPrefix + methodName + " succeeded.");
                if (retVal != null && retVal.Length > 0)
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        try
                        {
                            _logger.Debug(logPrefix + "Result[" + i + "] = " + retVal[i]);
                        }
                        catch (Exception logEx)
                        {
                            _logger.Debug(logPrefix + "Failed to log result " + logEx);
                        }
                    }
            }

            return retVal;
        }
        protected override WebResponse GetWebResponse(WebRequest request)
        {
            // When logging is off, no prefix is read and nothing is written.
            if (!LogManager.WebserviceLogging)
            {
                return base.GetWebResponse(request);
            }
            string logPrefix = _logIndex.LogPrefix;
            LogManager.LogWebRequest(_logger, logPrefix, request);
            WebResponse webResponse = base.GetWebResponse(request);
            LogManager.LogWebResponse(_logger, logPrefix, webResponse);
            return webResponse;
        }
    }
}

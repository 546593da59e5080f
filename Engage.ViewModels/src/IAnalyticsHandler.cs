/*
 * Analytics sink for named events, optionally with string parameters, and for errors with an ID
 * and class.
 */
using System.Collections.Generic;

namespace Engage.ViewModels
{
    public interface IAnalyticsHandler
    {
        void LogEvent(string eventName);
        void LogEvent(string eventName, Dictionary<string, string> parameters);
        void LogError(string errorId, string message, string errorClass);
    }
}

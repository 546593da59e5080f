/*
 * Defines the common leveled logging contract; each method takes a composite format string and its
 * arguments.
 */
using System.Diagnostics;

namespace Galsarel.Diagnostics.Logging
{
    public interface ILoggingProvider
    {
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Warn(string message, params object[] args);
        void Error(string message, params object[] args);
    }
}

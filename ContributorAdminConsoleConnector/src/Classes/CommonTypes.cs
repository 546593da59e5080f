using System.Net;
using ContributorAdminConsoleConnector.Abstractions;

namespace ContributorAdminConsoleConnector.Classes.CommonTypes
{
    public enum TaskType
    {
        Authenticate,
        Shutdown
    }

    /// <summary>
    /// ITaskResult has no members, so the type argument is what tells handlers which kind of task
    /// finished.
    /// </summary>
    public delegate void TaskCompleteHandler(ITaskResult result, TaskType type);

    public delegate void AuthenticateTaskCompleteHandler(IAuthenticationTask task);

    public delegate bool PromptForLoginCookieHandler(string url, int width, int height, string username, string password,
        bool forcePrompt, out Cookie fedAuthCookie, out Cookie rtfaCookie);
}

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using ContributorAdminConsoleConnector.Classes.CommonTypes;

namespace ContributorAdminConsoleConnector.Abstractions
{
    /// <summary>
    /// Sign-in state of one SharePoint host: its cookies, request digest and attempt flags.
    /// </summary>
    public interface IOnlineSite
    {
        string Url { get; }
        string SiteUrl { get; }
        string Host { get; }
        string SitePath { get; }
        string WindowsAuthUrl { get; }
        bool IsSharePoint365Site { get; }
        bool IsCbaSite { get; }
        Cookie AuthCookie { get; set; }
        Cookie RtfaCookie { get; set; }
        string Canary { get; set; }
        bool AuthenticationAttempted { get; set; }
        bool AuthenticationFailed { get; set; }
        bool IsAuthenticated { get; set; }
        bool ForcePrompt { get; set; }
        string UpdateRequestDigest();
    }

    /// <summary>
    /// Declares no members, so a TaskComplete handler reaches the concrete result only by casting;
    /// the TaskType argument tells it which kind of task finished.
    /// </summary>
    public interface ITaskResult
    {
    }

    public interface IWorkerTask : IDisposable
    {
        /// <summary>
        /// TaskComplete passes the result and the task type, while AuthenticateTaskComplete below
        /// passes the whole authentication task.
        /// </summary>
        event TaskCompleteHandler TaskComplete;
        TaskType Type { get; set; }
        Guid TaskGuid { get; set; }
        IOnlineSite OnlineSite { get; set; }
        bool Aborted { get; set; }
        ManualResetEvent ProcessComplete { get; set; }
        ITaskResult TaskResult { get; }
        void Process(bool async);
        void Abort();
    }

    public interface IAuthenticationTask : IWorkerTask
    {
        event AuthenticateTaskCompleteHandler AuthenticateTaskComplete;
    }

    public interface IAuthenticationProvider : IDisposable
    {
        List<IOnlineSite> SiteList { get; set; }
        void ResetAuthentication(string url);
        bool AuthenticationFailed(string url);
        void Authenticate(IWorkerTask task);
        /// <summary>
        /// clientProtocol is typed object, so a proxy of any type can be passed; the task comes
        /// back through the out parameter.
        /// </summary>
        bool IsAuthenticationRequired(object clientProtocol, string url, ICredentials userCredentials, out IWorkerTask task);
    }

    public interface IConfigurationProvider
    {
        string SharePointOnlineDomain { get; }
        string UserAgent { get; }
    }

    public interface IItemManager : IDisposable
    {
        IConfigurationProvider ConfigurationProvider { get; }
    }
}

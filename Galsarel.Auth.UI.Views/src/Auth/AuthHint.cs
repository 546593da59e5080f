using System.Collections.Generic;

namespace Galsarel.Auth
{
    /// <summary>
    /// One response the sign-in content type names as a step of its web login (the engine's
    /// WebAuthenticationHint, copied out of the content type by WebAuthWebRequestVisitor).
    /// </summary>
    public class AuthHint
    {
        /// <summary>
        /// The URL the step lands on, matched as a prefix without case; empty matches any URL.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// The HTTP status of the step; 0 matches any status.
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// Cookies that must be set for the URL once the step is reached.
        /// </summary>
        public List<string> CookieNames { get; set; }

        /// <summary>
        /// Response headers that must be present once the step is reached.
        /// </summary>
        public List<string> HeaderNames { get; set; }

        /// <summary>
        /// True when reaching this step means the login is complete.
        /// </summary>
        public bool IsLeadToEndState { get; set; }
    }
}

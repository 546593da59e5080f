namespace Engage.ViewModels
{
    using ZenvoLin;
    using System.Collections.Generic;
    using System.Linq;
    using Galsarel.Auth;
    using Galsarel.General.Utilities;

    /// <summary>
    /// Reads the web sign-in field of a content type: the URL the browser opens and the responses
    /// (hints) that mark the steps of the login.
    /// </summary>
    public class WebAuthWebRequestVisitor : IAuthFieldVisitor
    {
        public string RequestUrl { get; private set; }

        public List<AuthHint> AuthHints { get; private set; }

        public WebAuthWebRequestVisitor()
        {
            AuthHints = new List<AuthHint>();
        }

        public override void visitWebField(IWebField field)
        {
            RequestUrl = field.getWebResult().getRequestUrl().std_str();
            foreach (WebAuthenticationHint hint in field.getHints())
            {
                var result = hint.webResultHint;
                AuthHints.Add(new AuthHint
                {
                    Url = result.getRequestUrl().std_str(),
                    StatusCode = result.getStatusCode(),
                    CookieNames = result.getCookies().Select(c => c.Key.std_str()).ToList(),
                    HeaderNames = result.getResponseHeaders().Select(h => h.Key.std_str()).ToList(),
                    IsLeadToEndState = hint.isLeadToEndState
                });
            }
        }
    }

    /// <summary>
    /// Fills the "Username or Email" field of the web sign-in settings with the mail address of the
    /// user the host reports.
    /// </summary>
    public class WebAuthSettingsAuthVisitor : IAuthFieldVisitor
    {
        public override void visitStringField(IStringField field)
        {
            var email = IdentityManager.Instance.EmailAddress;
            var rwField = field.getRWField();
            if (rwField != null && !string.IsNullOrEmpty(email) && field.getDisplayName().std_str().ToLowerInvariant() == "username or email")
                rwField.setValue(new SyncString(email));
        }
    }
}

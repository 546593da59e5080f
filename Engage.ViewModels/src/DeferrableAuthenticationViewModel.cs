using System;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// The sign-in prompt's view model when the user may put the sign-in off: Defer raises
    /// DeferClicked with the account's name.
    /// </summary>
    public class DeferrableAuthenticationViewModel : AuthenticationViewModel
    {
        public event EventHandler<string> DeferClicked;

        public DeferrableAuthenticationViewModel(IListViewModel<AuthContentTypeViewModel> authContentTypes, string accountName, IMetaLink providerIcon)
            : base(authContentTypes, accountName, providerIcon)
        {
        }

        public void Defer()
        {
            DeferClicked?.Invoke(this, AccountName);
        }
    }

    /// <summary>
    /// The browser sign-in's view model: the page to open, the account, and the response that ended
    /// the sign-in, which the browser sign-in pane broadcasts while the view model lives. Defer
    /// puts the sign-in off and raises DeferClicked with the account's name.
    /// </summary>
    public class DeferrableNavigationViewModel : IDisposable
    {
        public event EventHandler<string> DeferClicked;

        public DeferrableNavigationViewModel()
        {
            ViewMessenger.Register(ViewTarget.WebAuthNavigation, MessageReceived, ViewMessage.BrowserLoginPane_AuthenticationSuccess);
        }

        public string Url { get; set; }
        public string AccountName { get; set; }
        public string LoginAccountName { get; set; }
        public string ResetUrl { get; set; }
        public bool LoginDeferred { get; private set; }

        public int ResponseStatusCode { get; set; }
        public string ResponseUrl { get; set; }
        public string ResponseHeaders { get; set; }
        public string ResponseCookie { get; set; }

        public void Defer()
        {
            LoginDeferred = true;
            DeferClicked?.Invoke(this, AccountName);
        }

        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            var args = (WebAuthenticationSuccessArgs)e.Data;
            ResponseStatusCode = args.StatusCode;
            ResponseUrl = args.Url;
            ResponseHeaders = args.Headers;
            ResponseCookie = args.Cookie;
        }

        public void Dispose()
        {
            DeferClicked = null;
            ViewMessenger.Deregister(ViewTarget.WebAuthNavigation);
        }
    }
}

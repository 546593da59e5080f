/*
 * Connects the client library's account callbacks to .NET events and runs the interactive sign-in
 * dialogs. Almost every override drops the call while the manager is shutting down; most then let
 * the base class handle it and raise a matching event, while a few answer the challenge
 * themselves. The static AuthenticationChallengeHandler, handed to the base constructor, picks the
 * content type to authenticate with. It holds a lock and works on the UI dispatcher, either
 * reusing stored settings, opening a login browser, or showing a credential prompt, and defers the
 * account when nothing is chosen. Static fields carry state between steps: the account URL during
 * a challenge, the last accepted account, and the open dialog that the defer button closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Galsarel.Direct.Hermes;
using Galsarel.Notifications;
using ZenvoLin;
using ZenvoLin.Client;
using Engage.ViewModels;
using Galsarel.Auth.UI.Views;
using Galsarel.Auth;
using Galsarel.Hermes.ConcreteFieldVisitors;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Configuration;
using Galsarel.General.Resources;
using Galsarel.General;
using Galsarel.General.Interfaces;
using System.Windows;
using System.Windows.Interop;
using System.Security.Cryptography.X509Certificates;
using Galsarel.Hermes.Interfaces;

namespace Galsarel.Hermes
{
    /// <summary>
    /// Every field below is static, so all observer instances share the same sign-in state, lock
    /// and open window.
    /// </summary>
    public class AccountObserver : ZenvoLin.Client.AccountObserver
    {
        /// <summary>
        /// Set to the account name when the credential prompt is accepted and emptied when it is
        /// not. PromptAcceptedForCredentials compares it with the URL to decide how LoginPane
        /// opens.
        /// </summary>
        private static string _lastAccountChallenge;
        /// <summary>
        /// Holds an account URL only while handleAuthenticationChallenge is inside its base call
        /// and is empty at other times. The credential prompt and SaveCredentialInformation take
        /// their URL from this field.
        /// </summary>
        private static string _currentUrlBeingAuthenticated;

        /// <summary>
        /// Both callbacks are static methods of this class. Constructing any observer empties the
        /// shared URL field.
        /// </summary>
        public AccountObserver()
            : base(CookiesExpiredHandler, AuthenticationChallengeHandler)
        {
            _currentUrlBeingAuthenticated = string.Empty;
        }
        public event EventHandler<IAccountSyncIntervalNotification> SyncIntervalNotification;
        /// <summary>
        /// Pattern shared by most overrides below: return at once during shutdown, log, let the
        /// base class process the notification, then raise the event. Subscribers therefore see
        /// each notification after base handling and never during shutdown.
        /// </summary>
        public override void handleSyncIntervalNotification(IAccountSyncIntervalNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSyncIntervalNotificatione");
            base.handleSyncIntervalNotification(e);
            // Checking for null first means the event is raised only when at least one handler is
            // attached.
            if (this.SyncIntervalNotification != null)
            {
                this.SyncIntervalNotification(this, e);
            }
        }

        public event EventHandler<IAccountSyncIntervalErrorNotification> SyncIntervalErrorNotification;
        public override void handleSyncIntervalErrorNotification(IAccountSyncIntervalErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSyncIntervalErrorNotification");
            base.handleSyncIntervalErrorNotification(e);
            if (this.SyncIntervalErrorNotification != null)
            {
                this.SyncIntervalErrorNotification(this, e);
            }
        }

        public event EventHandler<IAccountSyncIntervalCancelNotification> SyncIntervalCancelNotification;
        public override void handleSyncIntervalCancelNotification(IAccountSyncIntervalCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSyncIntervalCancelNotification");
            base.handleSyncIntervalCancelNotification(e);
            if (this.SyncIntervalCancelNotification != null)
            {
                this.SyncIntervalCancelNotification(this, e);
            }
        }

        public event EventHandler<IAccountSyncIntervalChallengeMessage> SyncIntervalChallenge;
        /// <summary>
        /// This override skips the base handler, so the challenge goes only to subscribers of
        /// SyncIntervalChallenge.
        /// </summary>
        public override void handleSyncIntervalChallenge(IAccountSyncIntervalChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSyncIntervalChallenge");
            if (this.SyncIntervalChallenge != null)
            {
                this.SyncIntervalChallenge(this, e);
            }
        }

        public event EventHandler<IAccountSslVerifyCertChallengeMessage> SslVerifyCertChallenge;
        /// <summary>
        /// The base handler is not called here. The certificate challenge is resolved before
        /// subscribers are told, so outside shutdown every such challenge is resolved whether or
        /// not anyone is attached.
        /// </summary>
        public override void handleSslVerifyCertChallenge(IAccountSslVerifyCertChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSslVerifyCertChallenge");
            var challenge = e.getChallenge();
            challenge.resolve();
            if (this.SslVerifyCertChallenge != null)
            {
                this.SslVerifyCertChallenge(this, e);
            }
        }

        public event EventHandler<IAccountSslVerifyCertNotification> SslVerifyCertNotification;
        public override void handleSslVerifyCertNotification(IAccountSslVerifyCertNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSyncIntervalNotification");
            base.handleSslVerifyCertNotification(e);
            if (this.SslVerifyCertNotification != null)
            {
                this.SslVerifyCertNotification(this, e);
            }
        }
        public event EventHandler<IAccountSslVerifyCertCancelNotification> SslVerifyCertCancelNotification;
        public override void handleSslVerifyCertCancelNotification(IAccountSslVerifyCertCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSslVerifyCertCancelNotification");
            base.handleSslVerifyCertCancelNotification(e);
            if (this.SslVerifyCertCancelNotification != null)
            {
                this.SslVerifyCertCancelNotification(this, e);
            }
        }

        public event EventHandler<IAuthenticationCancelNotification> AuthenticationCancelNotification;
        public override void handleAuthenticationCancelNotification(IAuthenticationCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAuthenticationCancelNotification");
            base.handleAuthenticationCancelNotification(e);
            if (this.AuthenticationCancelNotification != null)
            {
                this.AuthenticationCancelNotification(this, e);
            }
        }

        public event EventHandler<IAuthenticationChallengeMessage> AuthenticationChallenge;
        /// <summary>
        /// Unlike the other overrides, this raises its event before logging and before base
        /// handling.
        /// </summary>
        public override void handleAuthenticationChallenge(IAuthenticationChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            if (this.AuthenticationChallenge != null)
            {
                this.AuthenticationChallenge(this, e);
            }
            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAuthenticationChallenge");

            // So we won't have to pass :an IntPtr through the framework
            _currentUrlBeingAuthenticated = HermesDirect.Instance.GetAccountUrl(e.getChallenge().getAccount().getId(), null);
            // AuthenticationChallengeHandler, handed to the base constructor, takes the URL set
            // just above as the account URL, so that assignment must come before this call. The
            // field is emptied again once the call returns.
            base.handleAuthenticationChallenge(e);

            // Now that we're not authenticating, clean up
            _currentUrlBeingAuthenticated = string.Empty;
        }

        public event EventHandler<IAuthenticationErrorNotification> AuthenticationErrorNotification;
        public override void handleAuthenticationErrorNotification(IAuthenticationErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAuthenticationErrorNotification");
            base.handleAuthenticationErrorNotification(e);
            if (this.AuthenticationErrorNotification != null)
            {
                this.AuthenticationErrorNotification(this, e);
            }
        }

        public event EventHandler<IAuthenticationSettingsNotification> AuthenticationSettingsNotification;
        public override void handleAuthenticationSettingsNotification(IAuthenticationSettingsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAuthenticationSettingsNotification");
            base.handleAuthenticationSettingsNotification(e);
            if (this.AuthenticationSettingsNotification != null)
            {
                this.AuthenticationSettingsNotification(this, e);
            }
        }

        public event EventHandler<IAccountsAddedNotification> AddNotification;
        public override void handleAddNotification(IAccountsAddedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAddNotification");
            base.handleAddNotification(e);
            if (this.AddNotification != null)
            {
                this.AddNotification(this, e);
            }
        }

        public event EventHandler<IAccountAddErrorNotification> AddErrorNotification;
        public override void handleAddErrorNotification(IAccountAddErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAddErrorNotification");
            base.handleAddErrorNotification(e);
            if (this.AddErrorNotification != null)
            {
                this.AddErrorNotification(this, e);
            }
        }

        public event EventHandler<IAccountsGetNotification> GetNotification;
        public override void handleGetNotification(IAccountsGetNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleGetNotification");
            base.handleGetNotification(e);
            if (this.GetNotification != null)
            {
                this.GetNotification(this, e);
            }
        }

        public event EventHandler<IAccountsRemovedNotification> RemoveNotification;
        public override void handleRemoveNotification(IAccountsRemovedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleRemoveNotification");
            base.handleRemoveNotification(e);
            if (this.RemoveNotification != null)
            {
                this.RemoveNotification(this, e);
            }
        }

        public event EventHandler<IAccountRemoveErrorNotification> RemoveErrorNotification;
        public override void handleRemoveErrorNotification(IAccountRemoveErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleRemoveErrorNotification");
            base.handleRemoveErrorNotification(e);
            if (this.RemoveErrorNotification != null)
            {
                this.RemoveErrorNotification(this, e);
            }
        }

        public event EventHandler<IAccountDisplayNameChallengeMessage> DisplayNameChallenge;
        public override void handleDisplayNameChallenge(IAccountDisplayNameChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleDisplayNameChallenge");
            base.handleDisplayNameChallenge(e);
            if (this.DisplayNameChallenge != null)
            {
                this.DisplayNameChallenge(this, e);
            }
        }

        public event EventHandler<IAccountDisplayNameNotification> DisplayNameNotification;
        public override void handleDisplayNameNotification(IAccountDisplayNameNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleDisplayNameNotification");
            base.handleDisplayNameNotification(e);
            if (this.DisplayNameNotification != null)
            {
                this.DisplayNameNotification(this, e);
            }
        }

        public event EventHandler<IAccountDisplayNameCancelNotification> DisplayNameCancelNotification;
        public override void handleDisplayNameCancelNotification(IAccountDisplayNameCancelNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleDisplayNameCancelNotification");
            base.handleDisplayNameCancelNotification(e);
            if (this.DisplayNameCancelNotification != null)
            {
                this.DisplayNameCancelNotification(this, e);
            }
        }

        public event EventHandler<IAuthenticationStatusNotification> AuthenticationStatusNotification;
        /// <summary>
        /// Status notifications are not passed to the base class. Only subscribers handle them.
        /// </summary>
        public override void handleAuthenticationStatusNotification(IAuthenticationStatusNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleAuthenticationStatusNotification");
            if (this.AuthenticationStatusNotification != null)
            {
                this.AuthenticationStatusNotification(this, e);
            }
        }

        public event EventHandler<IRequestCredResetErrorNotification> RequestCredResetErrorNotification;
        public override void handleRequestCredResetErrorNotification(IRequestCredResetErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleRequestCredResetErrorNotification");
            base.handleRequestCredResetErrorNotification(e);
            if (this.RequestCredResetErrorNotification != null)
            {
                this.RequestCredResetErrorNotification(this, e);
            }
        }

        public event EventHandler<IRequestCredResetNotification> RequestCredResetNotification;
        public override void handleRequestCredResetNotification(IRequestCredResetNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleRequestCredResetNotification");
            base.handleRequestCredResetNotification(e);
            if (this.RequestCredResetNotification != null)
            {
                this.RequestCredResetNotification(this, e);
            }
        }

        public event EventHandler<IClearCookieCacheRequiredNotification> ClearCookieCacheRequiredNotification;
        /// <summary>
        /// Like the status override, this one skips the base class and only raises the event.
        /// </summary>
        public override void handleClearCookieCacheRequiredNotification(IClearCookieCacheRequiredNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleClearCookieCacheRequiredNotification");
            if (this.ClearCookieCacheRequiredNotification != null)
            {
                this.ClearCookieCacheRequiredNotification(this, e);
            }
        }

        public event EventHandler<IAccountSettingsChallengeMessage> SettingsChallenge;
        /// <summary>
        /// Provider names are compared lower-cased. The two named providers never raise
        /// SettingsChallenge: a visitor fills their fields and the challenge is resolved inside
        /// SettingsChallengeOverride. Every other provider goes to subscribers. The base handler is
        /// not called on any path.
        /// </summary>
        public override void handleSettingsChallenge(IAccountSettingsChallengeMessage e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSettingsChallenge");
            if (e.getChallenge().getProviderContentType().getName().std_str().ToLowerInvariant() == "galsarel content server")
            {
                SettingsChallengeOverride(e);
            }
            else if (e.getChallenge().getProviderContentType().getName().std_str().ToLowerInvariant() == "sharepointadministrator")
            {
                SettingsChallengeOverride(e);
            }
            else
            {
                if (this.SettingsChallenge != null)
                {
                    this.SettingsChallenge(this, e);
                }
            }
        }

        /// <summary>
        /// Recomputes the provider name and picks the visitor that matches it. When called from
        /// handleSettingsChallenge, only the two named branches can run. For any other name, the
        /// challenge is resolved if SettingsChallengeHandler returns a content type, cancelled if
        /// it returns null, and left untouched if that handler is null.
        /// </summary>
        public void SettingsChallengeOverride(IAccountSettingsChallengeMessage e)
        {
            if (e.getChallenge().getProviderContentType().getName().std_str().ToLowerInvariant() == "galsarel content server")
            {
                // The visitor writes settings into the provider content type's fields. Resolving
                // afterwards hands the filled type back to the challenge.
                e.getChallenge().getProviderContentType().visitFields(new CCSSettingsVisitor());
                e.getChallenge().resolve();
            }
            else if (e.getChallenge().getProviderContentType().getName().std_str().ToLowerInvariant() == "sharepointadministrator")
            {
                e.getChallenge().getProviderContentType().visitFields(new SPASettingsVisitor());
                e.getChallenge().resolve();
            }
            else
            {
                if (SettingsChallengeHandler != null)
                {
                    var challenge = e.getChallenge();
                    if (SettingsChallengeHandler(challenge.getProviderContentType()) != null)
                    {
                        e.getChallenge().resolve();
                        return;
                    }
                    else
                    {
                        e.getChallenge().cancel();
                    }
                }
            }
        }

        public event EventHandler<IAccountSettingsNotification> SettingsNotification;
        public override void handleSettingsNotification(IAccountSettingsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
                return;

            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSettingsNotification");
            base.handleSettingsNotification(e);
            if (this.SettingsNotification != null)
            {
                this.SettingsNotification(this, e);
            }
        }

        public event EventHandler<IAccountSettingsErrorNotification> SettingsErrorNotification;
        /// <summary>
        /// The log line is written before the shutdown check, so it still appears during shutdown
        /// even though the notification itself is dropped.
        /// </summary>
        public override void handleSettingsErrorNotification(IAccountSettingsErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.None, "*** handleSettingsErrorNotification");
            if (HermesManager.Instance.IsShuttingDown)
                return;

            base.handleSettingsErrorNotification(e);
            if (this.SettingsErrorNotification != null)
            {
                this.SettingsErrorNotification(this, e);
            }
        }

        public event EventHandler<IAccountWebIdentityNotification> WebIdentityNotification;
        /// <summary>
        /// Logs before the shutdown check and skips the base handler; only subscribers receive web
        /// identity notifications.
        /// </summary>
        public override void handleWebIdentityNotification(IAccountWebIdentityNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.None, "*** handleWebIdentityNotification");
            if (HermesManager.Instance.IsShuttingDown)
                return;

            if (this.WebIdentityNotification != null)
            {
                this.WebIdentityNotification(this, e);
            }
        }

        /// <summary>
        /// A single static lock, so sign-in requests from all observer instances run one at a time.
        /// </summary>
        private static object m_authLock = new object();
        // Typed dynamic so that the class loads where no WPF is installed (Mono): it holds the open sign-in Window.
        private static dynamic _activeAuthWindow = null;
        /// <summary>
        /// Compared with account names by exact, case-sensitive equality to detect the
        /// administrator account throughout this file.
        /// </summary>
        private const string ADMIN_ACCOUNT_NAME = "Engage Server";

        /// <summary>
        /// Chooses the content type the client should authenticate against. Returns null when
        /// nothing was chosen, and in that case the account has already been deferred. The
        /// providerIcon is used only by the credential prompt branch.
        /// </summary>
        private static IAuthContentType AuthenticationChallengeHandler(IEnumerable<IAuthContentType> authContentTypes, string accountName, IMetaLink providerIcon)
        {
            lock (m_authLock)
            {
                IAuthContentType contentTypeToAuthenticateAgainst = null;
                // Dispatcher.Invoke runs the delegate synchronously on the UI thread. It is needed
                // because the branches create WPF windows, and it ensures the result variable is
                // set before it is read after the call. The lock stays held until every dialog has
                // closed.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    // Normal end user settings
                    var webAuthSettingsContentType = GetWebAuthSettingsContentType(authContentTypes);
                    // SharePoint and other end user credentials to build settings
                    var webAuthContentType = GetWebAuthContentType(authContentTypes);
                    
                    // Example: if the manager forces the dialog and the account is "Docs",
                    // ignoreSilentLogin is true, both of the first two branches are skipped and
                    // the credential prompt opens. The admin account never ignores silent login.
                    bool isCEC = accountName == ADMIN_ACCOUNT_NAME;
                    bool ignoreSilentLogin = !isCEC && HermesManager.Instance.AlwaysAuthenticateWithLoginDialog;

                    // First choice: a stored settings content type, returned without any UI. For
                    // the admin account, its email field is also filled by a visitor if that field
                    // exists.
                    if (!ignoreSilentLogin && webAuthSettingsContentType != null)
                    {
                        if (isCEC)
                        {
                            SetUserEmailFieldIfExists(webAuthSettingsContentType);
                        }

                        contentTypeToAuthenticateAgainst = webAuthSettingsContentType;
                    }
                    else if (!ignoreSilentLogin && webAuthContentType != null) // No settings provided, then we ask for the settings
                    {
                        /* Upon invoking this, we will first attempt to see if we can get in silently,
                         * then build the ct to pass around. Based on the results of SilentAuth, we may
                         * pop the browser anyway, then it will be straightforward to build w/ fields, or go
                         * Into the settings pane with valid auth that will then be placed into the ct.
                         * 
                         * Note: tested -- throws exception, which leaves the browser in a bad state, so leaving
                         * it on the initial site -- Same with a change of initial navigate url to /_windows/default.aspx
                         * because of the redirect being /_forms/default.aspx
                         * Assumption, give in initial login window URL. It suits the spec of site, and getting
                         * users to know how to do that is much easier than to have some convoluted 
                         * URL munging. Things like admin site may raise exceptions.
                         */
                        // Check to see if URL node exists
                        string url = GetWebRequestUrl(webAuthContentType);
                        // If the request URL carries a node named url, that value becomes the page
                        // the browser opens first.
                        var initialLoginUrl = HttpUtility.GetNamedNodeFromUrl(url, "url");
                        if (!string.IsNullOrEmpty(initialLoginUrl))
                        {
                            url = initialLoginUrl;
                        }

                        // The configured server URL with trailing slashes reduced to exactly one,
                        // so a value ending in "app//" becomes "app/". Both the silent and the
                        // browser attempt use it as their cookie URL.
                        var resetUrl = LocalSettings.Instance["EngageUrl"].Value.TrimEnd('/') + "/";
                        var cookieDictionary = new Dictionary<string, string>() { };
                        var hints = GetAuthSuccessHints(webAuthContentType);
                        // For the admin account the name equals ADMIN_ACCOUNT_NAME, so the
                        // case-insensitive replace turns the title into the localized text
                        // followed by " - Galsarel Server". Other accounts show their own name
                        // after the dash.
                        var loginAcctName = isCEC
                                                ? string.Format("{0} - {1}", AppStrings.Format("Title_AuthenticationBrowser"), Regex.Replace(accountName, ADMIN_ACCOUNT_NAME, "Galsarel Server", RegexOptions.IgnoreCase))
                                                : string.Format("{0} - {1}", AppStrings.Format("Title_AuthenticationBrowser"), accountName);

                        var vm = new DeferrableNavigationViewModel
                        {
                            Url = url,
                            AccountName = accountName,
                            LoginAccountName = loginAcctName,
                            ResetUrl = resetUrl
                        };
                        // The view model is disposed when this block ends, after its response
                        // values have been copied into the content type.
                        using (vm)
                        {
                            // Accounts already deferred skip both attempts. The result stays null,
                            // so the account is deferred again after the dispatcher call.
                            if (!HermesManager.Instance.DeferredAccountNames.Contains(accountName))
                            {
                                // Because || short-circuits, the browser dialog opens only when
                                // the silent attempt returns false.
                                if (SilentlyAttemptAuth(vm, resetUrl, cookieDictionary, hints) ||
                                    BrowserNavigateToAuthSuccess(vm, resetUrl, cookieDictionary, hints))
                                {
                                    // The response URL falls back to the starting URL when the
                                    // browser reported none. The visitor writes status, URL,
                                    // headers and cookie into the web authentication type's own
                                    // fields, and that same type becomes the result.
                                    contentTypeToAuthenticateAgainst = SetWebResponse(
                                        webAuthContentType, 
                                        vm.ResponseStatusCode,
                                        string.IsNullOrEmpty(vm.ResponseUrl) ? vm.Url : vm.ResponseUrl,
                                        vm.ResponseHeaders,
                                        vm.ResponseCookie,
                                        isCEC);
                                    // Storing cookies is best effort. An exception is logged, and
                                    // the content type chosen above is still returned. The store
                                    // is used only when the login URL contains the literal checked
                                    // here and a cookie was captured.
                                    try
                                    {
                                        // Note: If the url contains sharepoint it means the user is using a Intelligent On Premise account.
                                        if (url.ToLower().Contains("sharepoint") && !string.IsNullOrEmpty(vm.ResponseCookie))
                                        {
                                            HermesDirect.Instance.SetCookiesIndb(url, vm.ResponseCookie);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingManager.Instance.Error(String.Format("AuthenticationChallengeHandler::{0}", ex.Message));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // If we haven't accepted the prompt for the credentials, do so
                        var vm = new DeferrableAuthenticationViewModel(
                            new AuthContentTypeListViewModel(authContentTypes),
                            _currentUrlBeingAuthenticated, 
                            providerIcon);
                        // Third choice: the credential prompt. The two web authentication types
                        // are removed by display name, and the loop iterates a ToList copy because
                        // it modifies the list it reads from.
                        foreach (var ct  in vm.SelectableContentTypes.ListViewModels.ToList())
                        {
                            if (ct.DisplayName.ToLowerInvariant() == "web authentication settings" 
                                || ct.DisplayName.ToLowerInvariant() == "web authentication")
                            {
                                vm.SelectableContentTypes.ListViewModels.Remove(ct);
                            }
                        }
                        // Preselects the first entry left after the removal.
                        vm.SelectableContentTypes.SelectedViewModelIndex = 0;


                        if (!HermesManager.Instance.DeferredAccountNames.Contains(accountName))
                        {
                            // Gets set to the information typed in the PromptAcceptedForCredentials by reference;
                            if (PromptAcceptedForCredentials(vm, _currentUrlBeingAuthenticated))
                            {
                                // The prompt edits the selected content type, so the chosen type
                                // already carries what the user entered when it is returned and
                                // saved.
                                contentTypeToAuthenticateAgainst = vm.SelectableContentTypes.SelectedViewModel.ContentType;

                                // Write them out to the LocalSettings
                                SaveCredentialInformation(_currentUrlBeingAuthenticated,
                                                          contentTypeToAuthenticateAgainst);
                                // Remembering the account changes how the next prompt for it
                                // opens; a cancelled prompt empties it instead.
                                _lastAccountChallenge = accountName;
                            }
                            else
                            {
                                // Clear the last account challenge
                                _lastAccountChallenge = string.Empty;
                            }
                        }
                    }
                }));
                // Every path that leaves the result null ends here: an already deferred account, a
                // cancelled or deferred dialog, or a browser login that was not accepted. All of
                // them defer the account before null is returned.
                if (contentTypeToAuthenticateAgainst == null)
                {
                    HermesManager.Instance.DeferLogin(accountName);
                }
                return contentTypeToAuthenticateAgainst;
            }
        }

        /// <summary>
        /// This would be my way of supporting some content server "remember username"
        /// </summary>
        /// <param name="ct"></param>
        private static void SaveCredentialInformation(string accountName, IAuthContentType ct)
        {
            // Both values stay empty unless a field matches. Names are compared exactly and
            // case-sensitively, and if several non-null fields share a name, the last one wins.
            var username = string.Empty;
            var password = string.Empty;

            // Attempt to open the ct
            // Walk the fields until we find mail address or user name
            foreach (var f in ct.getFields())
            {
                if (!f.isValueNull())
                {
                    if (f.getDisplayName().std_str() == "Username")
                    {
                        username = f.getDisplayValue().std_str();
                    }
                    else if (f.getDisplayName().std_str() == "Password")
                    {
                        password = f.getDisplayValue().std_str();
                    }
                }
            }

            // Store credentials by host name of the URL
            if (accountName.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                var hostNameKey = "Encrypted_" + new Uri(accountName.Replace(" ", "")).Host;
                LocalSettings.Instance.AddSetting(hostNameKey, "AccountInfo", "", "Extra account information", false);
                // The value is the username, then four colons, then the password.
                LocalSettings.Instance.UpdateSetting(hostNameKey, username + "::::" + password, false, false);
            }
        }

        /// <summary>
        /// Get the ct for endusers to be able to enter their settings
        /// </summary>
        /// <param name="authContentTypes">IEnumerable of available add account content types</param>
        /// <returns>Builds the web authentication settings content type</returns>
        private static IAuthContentType GetWebAuthSettingsContentType(IEnumerable<IAuthContentType> authContentTypes)
        {
            // Case-insensitive name match where the first match wins. Null means the list held no
            // such type, including when the list is empty.
            IAuthContentType contentType = null;
            foreach (var act in authContentTypes)
            {
                if (act.getName().std_str().ToLowerInvariant() == "web authentication settings")
                {
                    contentType = act;
                    break;
                }
            }
            return contentType;
        }

        /// <summary>
        /// Get the ct for non cec url's to attempt to grab settings
        /// </summary>
        /// <param name="authContentTypes">IEnumerable of available add account content types</param>
        /// <returns>Builds the web authentication content type</returns>
        private static IAuthContentType GetWebAuthContentType(IEnumerable<IAuthContentType> authContentTypes)
        {
            // Same first-match lookup as above, but for the plain web authentication name.
            IAuthContentType contentType = null;
            foreach (var act in authContentTypes)
            {
                if (act.getName().std_str().ToLowerInvariant() == "web authentication")
                {
                    contentType = act;
                    break;
                }
            }
            return contentType;
        }

        /// <summary>
        /// Sets the mail address field on the resulting content type for Edit CCS account purposes.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        private static bool SetUserEmailFieldIfExists(IAuthContentType ct)
        {
            // The visitor runs only when a field named "username or email" (in any case) exists,
            // and then it runs once over all fields. The result says whether it ran, but the
            // caller ignores it.
            var success = false;

            foreach (var f in ct.getFields())
            {
                if (f.getDisplayName().std_str().ToLowerInvariant() == "username or email")
                {
                    ct.visitFields(new WebAuthSettingsAuthVisitor());
                    success = true;
                    break;
                }
            }

            return success;
        }

        private static List<AuthHint> GetAuthSuccessHints(IAuthContentType ct)
        {
            // Each of these two helpers runs its own visitor, so the fields are walked once for
            // the hints and again for the URL.
            var visitor = new WebAuthWebRequestVisitor();
            ct.visitFields(visitor);

            return visitor.AuthHints;
        }
        private static string GetWebRequestUrl(IAuthContentType ct)
        {
            var visitor = new WebAuthWebRequestVisitor();
            ct.visitFields(visitor);
            
            return visitor.RequestUrl;
        }
        private static IAuthContentType SetWebResponse(IAuthContentType ct, int statusCode, string url, string headers, string cookies, bool isCecLogin)
        {
            // Writes the browser result into ct's own fields and returns that same instance, not a
            // copy.
            var visitor = new WebAuthWebResultVisitor(statusCode, url, headers, cookies, isCecLogin);
            ct.visitFields(visitor);
            return ct;
        }

        // Return true if the login dialog was accepted
        private static bool BrowserNavigateToAuthSuccess(
            DeferrableNavigationViewModel vm, string cookieUrl, 
            Dictionary<string, string> cookieDictionary, List<AuthHint> hints)
        {
           
            bool accepted = false;
            // The admin flag tells the pane whether this is the admin login. Recording the window
            // in _activeAuthWindow before ShowDialog lets vm_DeferClicked close it while the modal
            // call is blocking.
            var webView = new BrowserLoginPane(cookieUrl, cookieDictionary, vm.AccountName == ADMIN_ACCOUNT_NAME, hints)
                              {
                                  DataContext = vm
                              };
            _activeAuthWindow = webView;
            vm.DeferClicked += vm_DeferClicked;
            // Sets the host's native window as the dialog's owner so it stays above that window.
            // Ownership is cleared once ShowDialog returns.
            var windowInterop = new WindowInteropHelper(webView) { Owner = HermesManager.Instance.ParentWindowHandle };
            webView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var result = webView.ShowDialog();
            windowInterop.Owner = System.IntPtr.Zero;
            
            // ShowDialog returns a nullable bool, and only an explicit true counts as acceptance.
            // Closing or deferring the dialog gives false or null.
            if (result != null && (bool)result)
            {
                accepted = true;
            }

            // For the admin account, the logged-in flag follows whether the login was deferred,
            // not whether the dialog was accepted.
            if (vm.AccountName == ADMIN_ACCOUNT_NAME)
            {
                HermesManager.Instance.IsCECLoggedIn = !vm.LoginDeferred;
            }

            return accepted;

        }
        // Return true if authenticated silently
        private static bool SilentlyAttemptAuth(
            DeferrableNavigationViewModel vm, string cookieUrl,
            Dictionary<string, string> cookieDictionary, List<AuthHint> hints)
        {
            bool authed = false;
            // The admin account returns false at once, so the caller falls through to the browser
            // dialog.
            if (vm.AccountName == ADMIN_ACCOUNT_NAME)
            {
                // Can't silently authenticate cec url
                return authed;
            }

            var cookieContainer = new CookieContainer( );
            // HttpOnly cookies for the cookie URL are read from the native store and parsed into
            // the container.
            var httpOnlyCookies = GetHttpOnlyCookie(cookieUrl);
            HttpUtility.ParseCookies(cookieUrl, httpOnlyCookies, ref cookieContainer);

            return authed;
        }
        /// <summary>
        /// Native WinINet cookie lookup. Passing the HttpOnly flag makes it include cookies that
        /// are marked HttpOnly.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetCookieEx", SetLastError = true)]
        static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int dataSize, Int32 flags, IntPtr lpReserved);
        static int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        private static string GetHttpOnlyCookie(string url)
        {
            // Res: http://support.microsoft.com/?scid=kb%3Ben-us%3B311174&x=11&y=19
            // Returns a StringBuilder populated with the HttpOnly cookie data; uses
            //   InternetGetCookieEx native function. Returns null when there are no
            //   cookies for the supplied URI.
            int datasize = 512;
            // The first call uses a 512-character buffer. On failure the API writes the size it
            // needs into datasize, so a second call is made with a buffer of that size. A negative
            // size or a second failure returns null; on success all cookies come back as one
            // string.
            StringBuilder cookieData = new StringBuilder(datasize);
            if (!InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, System.IntPtr.Zero))
            {
                if (datasize < 0)
                    return null;

                // Allocate stringbuilder large enough to hold the cookie
                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, System.IntPtr.Zero))
                    return null;
            }
            return cookieData.ToString();
        }

        private static bool PromptAcceptedForCredentials(DeferrableAuthenticationViewModel vm, string accountUrl)
        {
            bool accepted = false;
            // LoginPane is told whether the last accepted account equals this URL.
            var loginPane = new LoginPane(_lastAccountChallenge == accountUrl)
                                {
                                    DataContext = vm
                                };
            // Same modal pattern as the browser dialog: record the window for the defer handler,
            // set the native owner, and clear the owner afterwards.
            _activeAuthWindow = loginPane;
            vm.DeferClicked += vm_DeferClicked;
            var windowInterop = new WindowInteropHelper(loginPane) { Owner = HermesManager.Instance.ParentWindowHandle };
            loginPane.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var result = loginPane.ShowDialog();
            windowInterop.Owner = System.IntPtr.Zero;
            
            if (result != null && (bool)result)
            {
                accepted = true;
            }

            return accepted;
        }

        /// <summary>
        /// Handles the defer button of both dialogs. It marks the account as deferred, then sets
        /// DialogResult to false, which ends the modal loop so ShowDialog returns false. Because
        /// the window is dynamic, both member calls bind at runtime.
        /// </summary>
        static void vm_DeferClicked(object sender, string accountName)
        {
            HermesManager.Instance.DeferLogin(accountName);
            if (_activeAuthWindow != null)
            {
                _activeAuthWindow.DialogResult = false;
                _activeAuthWindow.Close();
            }
        }

        /// <summary>
        /// Passed to the base constructor together with the challenge handler; it takes the cookie
        /// URL and does nothing with it.
        /// </summary>
        private static void CookiesExpiredHandler(string cookiesUrl)
        {
        }
    }
}

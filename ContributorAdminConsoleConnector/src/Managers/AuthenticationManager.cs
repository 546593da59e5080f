/*
 * Attaches a site's stored authentication cookies to an outgoing SOAP proxy, HttpWebRequest or
 * CookieAwareWebClient, and obtains those cookies through a claims web login. Authentication
 * checks, resets and the list of known sites come from the pluggable provider. Authenticate ties
 * these together: it asks the provider whether a task is needed, waits for that task, then
 * attaches the cookies from the task's site to the protocol. It also keeps a Negotiate credential
 * cache keyed by host and port, and it exposes a lazily created shared instance.
 */
namespace ContributorAdminConsoleConnector.Managers
{
	using System;
	using System.Net;
	using System.Web.Services.Protocols;
	using System.Windows.Forms;
	using ContributorAdminConsoleConnector.Abstractions;
	using ContributorAdminConsoleConnector.Authentication;
	using ContributorAdminConsoleConnector.Classes;
	using ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint;

	public class AuthenticationManager
	{
		private readonly Logger _logger = LogManager.GetLogger();
		/// <summary>
		/// Set to a SharePointAuthenticationProvider by the constructor; every method that
		/// delegates to the provider dereferences this field, so assigning null makes those methods
		/// throw.
		/// </summary>
		private IAuthenticationProvider _authenticationProvider = null;

		/// <summary>
		/// ResetAllAuthentication replaces this object rather than clearing it, so a reference
		/// taken earlier from the CredentialCache property keeps the old entries.
		/// </summary>
		private CredentialCache _credentialCache = new CredentialCache();

		public AuthenticationManager()
		{
			// if we are C2C, then for the time being, we only provide claims authentication. No anonymous access.
			_authenticationProvider = new SharePointAuthenticationProvider();
		}

		public IAuthenticationProvider AuthenticationProvider
		{
			get { return _authenticationProvider; }
			set { _authenticationProvider = value; }
		}

		public void AddAuthenticationCookie(object protocol, IOnlineSite onlineSite)
		{
			if( onlineSite == null )
			{
				_logger.Debug("AuthenticationManager: AddAuthenticationCookie. Site is null");
				return;
			}

			_logger.Debug("AuthenticationManager: AddAuthenticationCookie for " + onlineSite.SiteUrl);

			CookieContainer cookieJar = null;

			if( protocol is SoapHttpClientProtocol )
			{
				// An existing container is reused so cookies already on the protocol survive; a
				// new one is created only when none is set.
				cookieJar = ((SoapHttpClientProtocol)protocol).CookieContainer ?? new CookieContainer();
			}

			// NTLM
			else if( protocol is HttpWebRequest )
			{
				cookieJar = ((HttpWebRequest)protocol).CookieContainer ?? new CookieContainer();
			}

			// FBA / markOnline / uploadFiles / downloadFiles
			else if( protocol is CookieAwareWebClient )
			{
				cookieJar = ((CookieAwareWebClient)protocol).CookieContainer ?? new CookieContainer();
			}

			// Protocol types other than the three above leave the jar null, so nothing is attached
			// and AuthenticationAttempted is not set.
			if( cookieJar == null )
				return;

			if( onlineSite.AuthCookie != null )
			{
				// SiteUrl must be an absolute URI or the Uri constructor throws.
				cookieJar.SetCookies(new Uri(onlineSite.SiteUrl), GetCookieString(onlineSite));
			}

			if( onlineSite.IsSharePoint365Site && onlineSite.RtfaCookie != null )
			{
				cookieJar.Add(onlineSite.RtfaCookie);
			}

			// The container is assigned back because a newly created one exists only in the local
			// variable until now.
			if( protocol is SoapHttpClientProtocol )
			{
				((SoapHttpClientProtocol)protocol).CookieContainer = cookieJar;
			}
			else if( protocol is HttpWebRequest )
			{
				((HttpWebRequest)protocol).CookieContainer = cookieJar;

				if( !onlineSite.IsSharePoint365Site )
				{
					_logger.Debug("AuthenticationManager: AddAuthenticationCookie : " + onlineSite.SiteUrl +
								 "X-FORMS_BASED_AUTH_ACCEPTED = false");

					// The request digest header is only added for HttpWebRequest on non-365 sites
					// flagged as CBA with a non-empty canary value.
					if( onlineSite.IsCbaSite && !string.IsNullOrEmpty(onlineSite.Canary) )
					{
						((HttpWebRequest)protocol).Headers.Add("X-RequestDigest", onlineSite.Canary);
					}
				}
			}
			else if( protocol is CookieAwareWebClient )
			{
				((CookieAwareWebClient)protocol).CookieContainer = cookieJar;
			}

			// This is set even when neither cookie was present to add.
			onlineSite.AuthenticationAttempted = true;

			_logger.Debug("AuthenticationManager: AddAuthenticationCookie : AuthenticationAttempted");
		}

		private string GetCookieString(IOnlineSite site)
		{
			// If AuthCookie formats as "A=1", the result is "A=1;path=/;send for=Any type of
			// connection"; path=/ makes SetCookies scope the cookie to the whole site.
			return string.Format("{0};path=/;send for=Any type of connection", site.AuthCookie);
		}

		public void GetAuthenticatedCookie(string targetSiteUrl,
			int popUpWidth,
			int popUpHeight,
			IWin32Window topLevelWindow,
			Form loginDlgOnline,
			string username,
			string password,
			bool forcePrompt,
			out Cookie fedAutCookie,
			out Cookie rtfaCookie)
		{
			fedAutCookie = null;
			rtfaCookie = null;

			// Any login failure is logged and swallowed, so callers see it only as null cookies.
			try
			{
				using( ClaimsWebAuth login = new ClaimsWebAuth(targetSiteUrl, popUpWidth, popUpHeight, username, password, forcePrompt) )
				{
					_logger.Debug("AuthenticationManager: GetAuthenticatedCookie : Requesting web form login for SharePoint 365");
					login.Show(topLevelWindow, loginDlgOnline, out fedAutCookie, out rtfaCookie);
				}
			}
			catch( Exception ex )
			{
				_logger.Error(ex);
			}
		}

		public void GetAuthenticatedCookie(string targetSiteUrl, string username, string password, bool forcePrompt, out Cookie fedAutCookie, out Cookie rtfaCookie, out bool timeout)
		{
			fedAutCookie = null;
			rtfaCookie = null;
			timeout = false;

			// If construction or Show throws, both cookies stay null and timeout stays false.
			try
			{
				using( ClaimsWebAuth login = new ClaimsWebAuth(targetSiteUrl, username, password, forcePrompt) )
				{
					_logger.Debug("AuthenticationManager: GetAuthenticatedCookie : Requesting web form login for SharePoint 365");
					login.Show(out fedAutCookie, out rtfaCookie, out timeout);
				}
			}
			catch(Exception ex)
			{
				_logger.Error(ex);
			}
		}


		public void ResetAuthentication(string url)
		{
			_logger.Debug("AuthenticationManager: ResetAuthentication");
			_authenticationProvider.ResetAuthentication(url);
		}

		public bool AuthenticationFailed(string url)
		{
			_logger.Debug("AuthenticationManager: AuthenticationFailed");
			return _authenticationProvider.AuthenticationFailed(url);
		}

		public void Authenticate(object clientProtocol, string url, ICredentials userCredential)
		{
			IWorkerTask workerTask;

			// When the provider reports that no authentication is required, the protocol is left
			// untouched.
			if( !_authenticationProvider.IsAuthenticationRequired(clientProtocol, url, userCredential, out workerTask) )
				return;

			_authenticationProvider.Authenticate(workerTask);

			_logger.Debug("AuthenticationManager: Authenticate : waiting for authentication task" + url);

			// Waits at most 30 seconds; on timeout the caller gets no cookies and no error, so the
			// next request proceeds unauthenticated.
			if( workerTask.ProcessComplete.WaitOne(new TimeSpan(0, 0, 30)) )
			{
				AddAuthenticationCookie(clientProtocol, workerTask.OnlineSite);
			}
			else
			{
				_logger.Debug("AuthenticationManager: Authenticate : timeout " + url);
			}
		}

		public void ResetAllAuthentication(bool clearCredentialCache)
		{
			// Passing false leaves the cache unchanged.
			if( clearCredentialCache )
			{
				_credentialCache = new CredentialCache();
			}
		}

		public CredentialCache CredentialCache
		{
			get { return _credentialCache; }
		}

		public void AddCredentials(Uri uri, ICredentials credentials)
		{
			string host = uri.Host;
			// The first credential stored for a host and port wins: a second call for the same
			// host and port with different credentials does not replace the cached one.
			NetworkCredential cachedCredential = _credentialCache.GetCredential(host, uri.Port, "Negotiate");

			if( cachedCredential == null )
			{
				cachedCredential = credentials.GetCredential(uri, "Negotiate");
				_credentialCache.Add(host, uri.Port, "Negotiate", cachedCredential);
			}
		}

		//For determining whether to use client object model or not
		//Since C2 doesn't support client object model
		public bool IsSharePoint365Site(string url)
		{
			Uri newUri = new Uri(url);

			foreach( IOnlineSite site in _authenticationProvider.SiteList )
			{
				// string.Compare here is case-sensitive and the first matching site decides; a
				// host that matches no site yields false.
				if( (string.Compare(site.Host, newUri.Host) == 0) )
				{
					_logger.Debug("AuthenticationManager: IsSharePoint365Site : " + site.Url + site.IsSharePoint365Site);
					return site.IsSharePoint365Site;
				}
			}
			return false;
		}

		// Promtp for login SPS cookie
		public event CommonTypes.PromptForLoginCookieHandler PromptForLoginCookie;

		internal bool FirePromptForLoginCookie(string url,
											   int width,
											   int height,
											   string username,
											   string password,
											   bool forcePrompt,
											   out Cookie fedAuthCookie,
											   out Cookie rtfaCookie)
		{
			fedAuthCookie = null;
			rtfaCookie = null;

			_logger.Debug("AuthenticationManager: FirePromptForLoginCookie : " + url);

			// Copying the delegate first keeps an unsubscribe between the null check and the call
			// from causing a NullReferenceException; an exception thrown by a handler is logged
			// and the method returns false.
			CommonTypes.PromptForLoginCookieHandler promptForLoginCookie = PromptForLoginCookie;
			if( promptForLoginCookie != null )
			{
				try
				{
					return promptForLoginCookie(url, width, height, username, password, forcePrompt, out fedAuthCookie, out rtfaCookie);
				}
				catch( Exception ex )
				{
					_logger.Error(ex);
				}
			}

			_logger.Debug("AuthenticationManager: FirePromptForLoginCookie : returned false");

			return false;
		}

		public void SetCanary(WebRequest request)
		{
			foreach( IOnlineSite site in _authenticationProvider.SiteList )
			{
				// Unlike IsSharePoint365Site, this does not stop at the first match, so every site
				// with the same host has the canary header parsed.
				if( string.Compare(site.Host, request.RequestUri.Host) == 0 )
				{
					CookieParser.ParseCanaryHeader(request, site);
				}
			}
		}

		private static AuthenticationManager _instance = null;
		private static object _syncLock = new object();

		/// <summary>
		/// Double-checked locking creates one shared instance, but the public constructor still
		/// lets other instances exist alongside it.
		/// </summary>
		public static AuthenticationManager Instance()
		{
			if( _instance == null )
			{
				lock( _syncLock )
				{
					if( _instance == null )
					{
						_instance = new AuthenticationManager();
					}
				}
			}
			return _instance;
		}

		public void Dispose()
		{
			// Only the provider is disposed; the credential cache is left as it is.
			_authenticationProvider.Dispose();
		}
	}
}

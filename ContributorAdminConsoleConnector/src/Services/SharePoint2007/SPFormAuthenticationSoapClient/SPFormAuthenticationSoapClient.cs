using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using ContributorAdminConsoleConnector.Managers;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007.SPFormAuthenticationSoapClient
{
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "AuthenticationSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class SPFormAuthenticationSoapClient :
        SoapHttpClientProtocolWithLogging
    {
        private SendOrPostCallback LoginOperationCompleted;

        private SendOrPostCallback ModeOperationCompleted;

        public AuthenticationMode AuthenticationMode { get; set; }

        public SPFormAuthenticationSoapClient(string url)
        {
            Url = url.TrimEnd('/') + "/_vti_bin/authentication.asmx";
        }

        public event LoginCompletedEventHandler LoginCompleted;

        public event ModeCompletedEventHandler ModeCompleted;

        /// <summary>
        /// Soap wsdl login method
        /// </summary>
        [SoapDocumentMethod(
                "http://schemas.microsoft.com/sharepoint/soap/Login",
                RequestNamespace =
                    "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace =
                    "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal,
                ParameterStyle = SoapParameterStyle.Wrapped)]
        public LoginResult Login(string username, string password)
        {
            object[] results = Invoke("Login", new object[] { username, password });
            return ((LoginResult)(results[0]));
        }

        public IAsyncResult BeginLogin(string username, string password, AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("Login", new object[] {
                        username,
                        password}, callback, asyncState);
        }

        public LoginResult EndLogin(IAsyncResult asyncResult)
        {
            object[] results = EndInvoke(asyncResult);
            return ((LoginResult)(results[0]));
        }

        public void LoginAsync(string username, string password)
        {
            LoginAsync(username, password, null);
        }

        /// <summary>
        /// Getwebrequest override necessary for FBA
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri uri)
        {
            var webRequest = base.GetWebRequest(uri);
            if (AuthenticationMode == AuthenticationMode.Forms)
            {
                webRequest.Headers.Add("X-FORMS_BASED_AUTH_ACCEPTED", "f");
            }
            return webRequest;
        }

        public void LoginAsync(string username, string password, object userState)
        {
            if ((LoginOperationCompleted == null))
            {
                LoginOperationCompleted = new SendOrPostCallback(OnLoginOperationCompleted);
            }
            InvokeAsync("Login", new object[] {
                        username,
                        password}, LoginOperationCompleted, userState);
        }

        private void OnLoginOperationCompleted(object arg)
        {
            if ((LoginCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Soap wsdl method
        /// </summary>
        /// <returns></returns>
        [SoapDocumentMethod(
                "http://schemas.microsoft.com/sharepoint/soap/Mode",
                RequestNamespace =
                    "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace =
                    "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal,
                ParameterStyle = SoapParameterStyle.Wrapped)]
        public AuthenticationMode Mode()
        {
            object[] results = Invoke("Mode", new object[0]);
            return (AuthenticationMode)(results[0]);
        }

        public IAsyncResult BeginMode(AsyncCallback callback, object asyncState)
        {
            return BeginInvoke("Mode", new object[0], callback, asyncState);
        }

        public AuthenticationMode EndMode(IAsyncResult asyncResult)
        {
            object[] results = EndInvoke(asyncResult);
            return (AuthenticationMode)(results[0]);
        }

        public void ModeAsync()
        {
            ModeAsync(null);
        }

        public void ModeAsync(object userState)
        {
            if ((ModeOperationCompleted == null))
            {
                ModeOperationCompleted = new SendOrPostCallback(OnModeOperationCompleted);
            }
            InvokeAsync("Mode", new object[0], ModeOperationCompleted, userState);
        }

        private void OnModeOperationCompleted(object arg)
        {
            if ((ModeCompleted != null))
            {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                ModeCompleted(this, new ModeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}

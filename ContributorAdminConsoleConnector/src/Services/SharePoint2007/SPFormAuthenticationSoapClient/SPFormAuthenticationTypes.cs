using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007.SPFormAuthenticationSoapClient
{
    // Companions of the authentication.asmx proxy, in the shape wsdl.exe gives them.

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public enum AuthenticationMode
    {
        None,
        Windows,
        Passport,
        Forms
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class LoginResult
    {
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.42")]
    public delegate void ModeCompletedEventHandler(object sender, ModeCompletedEventArgs e);

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class LoginCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal LoginCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class ModeCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal ModeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
        }
    }
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007.SPWebsSoapClient
{
    /// <summary>
    /// Proxy of SharePoint's Webs.asmx (the calls this program makes).
    /// </summary>
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "WebsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class SPWebsSoapClient :
        SoapHttpClientProtocolWithLogging
    {
        public SPWebsSoapClient(string url)
        {
            Url = url.TrimEnd('/') + "/_vti_bin/Webs.asmx";
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/WebUrlFromPageUrl",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string WebUrlFromPageUrl(string pageUrl)
        {
            object[] results = Invoke("WebUrlFromPageUrl", new object[] { pageUrl });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetWeb",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetWeb(string webUrl)
        {
            object[] results = Invoke("GetWeb", new object[] { webUrl });
            return ((XmlNode)(results[0]));
        }
    }
}

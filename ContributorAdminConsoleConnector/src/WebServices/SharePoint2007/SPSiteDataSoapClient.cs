using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using ContributorAdminConsoleConnector.Services.SharePoint2007;

namespace ContributorAdminConsoleConnector.WebServices.SharePoint2007
{
    /// <summary>
    /// Proxy of SharePoint's SiteData.asmx (the calls this program makes).
    /// </summary>
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "SiteDataSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class SPSiteDataSoapClient :
        SoapHttpClientProtocolWithLogging
    {
        public SPSiteDataSoapClient(string url)
        {
            Url = url.TrimEnd('/') + "/_vti_bin/SiteData.asmx";
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetSiteAndWeb",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public uint GetSiteAndWeb(string strUrl, out string strSite, out string strWeb)
        {
            object[] results = Invoke("GetSiteAndWeb", new object[] { strUrl });
            strSite = ((string)(results[1]));
            strWeb = ((string)(results[2]));
            return ((uint)(results[0]));
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetURLSegments",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool GetURLSegments(string strURL, out string strWebID, out string strBucketID, out string strListID,
            out string strItemID)
        {
            object[] results = Invoke("GetURLSegments", new object[] { strURL });
            strWebID = ((string)(results[1]));
            strBucketID = ((string)(results[2]));
            strListID = ((string)(results[3]));
            strItemID = ((string)(results[4]));
            return ((bool)(results[0]));
        }
    }
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace ContributorAdminConsoleConnector.Services.SharePoint2007.SPListsSoapClient
{
    /// <summary>
    /// Proxy of SharePoint's Lists.asmx (the calls this program makes).
    /// </summary>
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ListsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class SPListsSoapClient :
        SoapHttpClientProtocolWithLogging
    {
        public SPListsSoapClient(string url)
        {
            Url = url.TrimEnd('/') + "/_vti_bin/Lists.asmx";
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListCollection",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListCollection()
        {
            object[] results = Invoke("GetListCollection", new object[0]);
            return ((XmlNode)(results[0]));
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetList",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetList(string listName)
        {
            object[] results = Invoke("GetList", new object[] { listName });
            return ((XmlNode)(results[0]));
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListItems",
                RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/",
                Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit,
            XmlNode queryOptions, string webID)
        {
            object[] results = Invoke("GetListItems", new object[] {
                        listName,
                        viewName,
                        query,
                        viewFields,
                        rowLimit,
                        queryOptions,
                        webID});
            return ((XmlNode)(results[0]));
        }
    }
}

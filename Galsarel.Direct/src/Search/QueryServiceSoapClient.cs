namespace Galsarel.Direct.Search
{
    using System.Data;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Contract of the SharePoint 2010 query web service (_vti_bin/search.asmx), SOAP 1.1.
    /// </summary>
    [ServiceContract(Namespace = "urn:Microsoft.Search")]
    [XmlSerializerFormat]
    public interface QueryServiceSoap
    {
        [OperationContract(Action = "urn:Microsoft.Search/QueryEx")]
        DataSet QueryEx(string queryXml);
    }

    /// <summary>
    /// Client of the query web service; QueryEx sends a query packet and returns the result tables.
    /// </summary>
    public class QueryServiceSoapClient : ClientBase<QueryServiceSoap>, QueryServiceSoap
    {
        public QueryServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public DataSet QueryEx(string queryXml)
        {
            return Channel.QueryEx(queryXml);
        }
    }
}

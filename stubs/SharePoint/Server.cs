// Stand-in for a SharePoint server's SOAP 1.1 web services: SiteData.asmx GetSiteAndWeb, Lists.asmx
// GetListCollection / GetList / GetListItems, Webs.asmx WebUrlFromPageUrl / GetWeb, the calls the admin console
// connector (001) makes. Every answer is computed from the request and a data file of webs, lists, fields and rows
// (sharepoint-data.xml); an unknown web or list gets a SOAP fault (HTTP 500) as SharePoint gives.
// Start: mono SharePoint.StandIn.exe <port> [data file]; it listens on http://127.0.0.1:<port>/ until stopped.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SharePoint.StandIn
{
    /// <summary>
    /// Answers SharePoint SOAP 1.1 calls over HTTP on the loopback address from an XML data file of
    /// webs, lists, fields and rows. The constructor loads that file and starts listening, and one
    /// background thread takes each request in turn until Dispose closes the listener. Each
    /// request's method is the last segment of its SOAPAction header, its arguments come from the
    /// matching element in the SOAP body, and its web is the URL path before "/_vti_bin/". Any
    /// exception thrown while answering, such as an unknown web, list or method, is sent back as a
    /// SOAP fault with HTTP status 500.
    /// </summary>
    public class Server : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Sp = "http://schemas.microsoft.com/sharepoint/soap/";
        private readonly XElement _data;
        private readonly HttpListener _listener = new HttpListener();

        public static void Main(string[] args)
        {
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sharepoint-data.xml");
            new Server(int.Parse(args[0]), dataFile);
            Console.WriteLine("SharePoint stand-in listening on http://127.0.0.1:" + args[0] + "/ with " + dataFile);
            Thread.Sleep(Timeout.Infinite);
        }

        public Server(int port, string dataFile)
        {
            _data = XElement.Load(dataFile);
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement body;
            try
            {
                string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
                string method = action.Substring(action.LastIndexOf('/') + 1);
                XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Element(Sp + method);
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                string endpointWeb = path.Substring(0, Math.Max(0, path.IndexOf("/_vti_bin/", StringComparison.OrdinalIgnoreCase)));
                body = new XElement(Sp + method + "Response", Call(method, call, context.Request.Url, endpointWeb));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", "Exception of type 'Microsoft.SharePoint.SoapServer.SoapServerException' was thrown."),
                    new XElement("detail", new XElement(Sp + "errorstring", e.Message)));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Call(string method, XElement call, Uri server, string endpointWeb)
        {
            string origin = server.GetLeftPart(UriPartial.Authority);
            switch (method)
            {
                case "GetSiteAndWeb":
                    XElement web = FindWeb(Arg(call, "strUrl"), server);
                    XElement site = _data.Elements("Web").Where(w => Contains(w, Url(web))).OrderBy(w => Url(w).Length).First();
                    return new object[] { new XElement(Sp + "GetSiteAndWebResult", 0),
                        new XElement(Sp + "strSite", origin + Url(site)), new XElement(Sp + "strWeb", origin + Url(web)) };
                case "WebUrlFromPageUrl":
                    return new XElement(Sp + "WebUrlFromPageUrlResult", origin + Url(FindWeb(Arg(call, "pageUrl"), server)));
                case "GetWeb":
                    Uri webUrl = new Uri(Arg(call, "webUrl"));
                    web = Web(Uri.UnescapeDataString(webUrl.AbsolutePath), webUrl, server);
                    return new XElement(Sp + "GetWebResult", new XElement(Sp + "Web", new XAttribute("Title", (string)web.Attribute("Title")),
                        new XAttribute("Url", origin + Url(web)), new XAttribute("Id", (string)web.Attribute("Id"))));
                case "GetListCollection":
                    web = Web(endpointWeb, server, server);
                    return new XElement(Sp + "GetListCollectionResult", new XElement(Sp + "Lists", web.Elements("List").Select(l =>
                        new XElement(Sp + "List", new XAttribute("ID", (string)l.Attribute("Id")), new XAttribute("Title", (string)l.Attribute("Title")),
                            new XAttribute("WebId", (string)web.Attribute("Id"))))));
                case "GetList":
                    XElement list = FindList(Web(endpointWeb, server, server), Arg(call, "listName"));
                    return new XElement(Sp + "GetListResult", new XElement(Sp + "List", new XAttribute("ID", (string)list.Attribute("Id")),
                        new XAttribute("Title", (string)list.Attribute("Title")),
                        new XElement(Sp + "Fields", list.Elements("Field").Select(f => new XElement(Sp + "Field", f.Attributes())))));
                case "GetListItems":
                    return new XElement(Sp + "GetListItemsResult", ListItems(FindList(Web(endpointWeb, server, server), Arg(call, "listName")), call, origin));
            }
            throw new InvalidOperationException("Method not served by the stand-in: " + method);
        }

        /// <summary>
        /// The list's rows that pass the query's membership filter: the field named by the query is empty, or one of
        /// its ";#" parts is the data file's CurrentUser or one of its CurrentUserGroups.
        /// </summary>
        private XElement ListItems(XElement list, XElement call, string origin)
        {
            XNamespace rs = "urn:schemas-microsoft-com:rowset", z = "#RowsetSchema";
            XElement fieldRef = call.Descendants().FirstOrDefault(e => e.Name.LocalName == "FieldRef");
            string field = fieldRef == null ? null : (string)fieldRef.Attribute("Name");
            string[] member = (((string)_data.Attribute("CurrentUser") ?? "") + ";" + (string)_data.Attribute("CurrentUserGroups")).Split(';');
            // Real SharePoint applies the whole CAML query, including its conditions, row limit
            // and view fields. This code reads only the first FieldRef's name and keeps a row when
            // that field is empty or shares a ";#" part with CurrentUser or CurrentUserGroups. It
            // then returns every attribute of each kept row, and ows_ID is the row's 1-based
            // position in the data file.
            var rows = list.Elements("Row").Select((row, i) => new { row, id = i + 1 })
                .Where(r => string.IsNullOrEmpty(field) || string.IsNullOrEmpty((string)r.row.Attribute(field))
                    || ((string)r.row.Attribute(field)).Split(new[] { ";#" }, StringSplitOptions.RemoveEmptyEntries).Intersect(member).Any())
                .Select(r => new XElement(z + "row", new XAttribute("ows_ID", r.id),
                    r.row.Attributes().Select(a => new XAttribute("ows_" + a.Name.LocalName, a.Value.Replace("{Host}", new Uri(origin).Authority)))))
                .ToList();
            return new XElement(Sp + "listitems", new XAttribute(XNamespace.Xmlns + "rs", rs), new XAttribute(XNamespace.Xmlns + "z", z),
                new XElement(rs + "data", new XAttribute("ItemCount", rows.Count), rows));
        }

        private static string Arg(XElement call, string name)
        {
            return (string)call.Element(Sp + name);
        }

        private static string Url(XElement web)
        {
            return ((string)web.Attribute("Url")).TrimEnd('/');
        }

        private static bool Contains(XElement web, string path)
        {
            string url = Url(web);
            return path.Equals(url, StringComparison.OrdinalIgnoreCase) || path.StartsWith(url + "/", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The deepest web holding the URL's path, on this server only.
        /// </summary>
        private XElement FindWeb(string url, Uri server)
        {
            Uri uri = new Uri(url);
            string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimEnd('/');
            XElement web = _data.Elements("Web").Where(w => Contains(w, path)).OrderByDescending(w => Url(w).Length).FirstOrDefault();
            return Web(web == null ? null : Url(web), uri, server);
        }

        private XElement Web(string path, Uri uri, Uri server)
        {
            XElement web = _data.Elements("Web").FirstOrDefault(w => string.Equals(Url(w), (path ?? "").TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
            if (web == null || uri.Authority != server.Authority)
                throw new InvalidOperationException("There is no Web named \"" + path + "\".");
            return web;
        }

        private static XElement FindList(XElement web, string name)
        {
            XElement list = web.Elements("List").FirstOrDefault(l => string.Equals((string)l.Attribute("Title"), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(((string)l.Attribute("Id")).Trim('{', '}'), name.Trim('{', '}'), StringComparison.OrdinalIgnoreCase));
            if (list == null)
                throw new InvalidOperationException("List does not exist. The page you selected contains a list that does not exist.");
            return list;
        }
    }
}

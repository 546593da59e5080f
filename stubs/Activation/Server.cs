// Stand-in for the licence activation web service (SOAP 1.1, Activation.asmx) that 019's ActivationClient calls.
// A licence server is not rebuilt: this one always refuses. Every request gets HTTP 500 with a SOAP fault
// (soap:Client) whose <detail><ActivationResult> carries the refusal code 2 (ActivationResultCode.InvalidLicenseKey).
// It never answers ActivateResponse and never computes an authentication value.
// Start: mono Activation.StandIn.exe <port>; it listens on http://127.0.0.1:<port>/ until stopped.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Activation.StandIn
{
    public class Server : IDisposable
    {
        public const int RefusalCode = 2;
        private readonly HttpListener _listener = new HttpListener();

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]));
            Console.WriteLine("Activation stand-in (always refuses) listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public Server(int port)
        {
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
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var reader = new StreamReader(context.Request.InputStream))
                    reader.ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>" +
                    "<faultcode>soap:Client</faultcode><faultstring>Activation refused.</faultstring>" +
                    "<detail><ActivationResult>" + RefusalCode + "</ActivationResult></detail>" +
                    "</soap:Fault></soap:Body></soap:Envelope>");
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}

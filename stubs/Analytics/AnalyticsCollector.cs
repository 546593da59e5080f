// Stand-in for the public web analytics collector that Galsarel.Diagnostics.Client sends its
// gesture hits to (the "AnalyticsUrl" setting points the client here). It listens on 127.0.0.1,
// records the query fields of every GET it receives and answers 200 with no body.
namespace Galsarel.Stubs.Analytics
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Web;

    public class AnalyticsCollector : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<NameValueCollection> _hits = new List<NameValueCollection>();

        /// <summary>
        /// Starts listening on the given port, or on a free one when port is 0.
        /// </summary>
        public AnalyticsCollector(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = string.Format("http://127.0.0.1:{0}/__utm.gif?", port);
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The collector URL to give the client, ending in "?" as the client appends the fields.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Raised with the query fields of each hit received.
        /// </summary>
        public event Action<NameValueCollection> HitReceived;

        /// <summary>
        /// The hits received so far, oldest first.
        /// </summary>
        public NameValueCollection[] Hits
        {
            get { lock (_hits) return _hits.ToArray(); }
        }

        /// <summary>
        /// Waits until at least count hits have arrived or the timeout passes.
        /// </summary>
        public bool WaitForHits(int count, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (Hits.Length < count && DateTime.Now < end)
                Thread.Sleep(20);
            return Hits.Length >= count;
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                NameValueCollection fields = HttpUtility.ParseQueryString(context.Request.Url.Query);
                lock (_hits) _hits.Add(fields);
                context.Response.StatusCode = 200;
                context.Response.Close();
                HitReceived?.Invoke(fields);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}

/*
 * Shared infrastructure for the Direct tests. Listener is a loopback HTTP server: a replaceable
 * Answer delegate supplies each response, and every request is recorded. Fixture gives each test a
 * fresh temporary working folder, clears LocalSettings, points analytics at the listener, and runs
 * the given SQL against data.db in that folder. Tests create a Fixture in a using block, set
 * Server.Answer before triggering calls, and then inspect Server.Requests. Disposing closes the
 * listener, which ends its serving thread, then clears settings and pooled SQLite connections and
 * deletes the folder. Test parallelization is off for the assembly because the fixture changes
 * process-wide environment variables and the LocalSettings singleton.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Galsarel.General;
using Galsarel.General.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Direct.Tests
{
    /// <summary>
    /// The tests' own HTTP listener on 127.0.0.1: answers each request with what the test's Answer gives (null is a
    /// 404), adds Headers to every answer, and keeps each request it got.
    /// </summary>
    public class Listener : IDisposable
    {
        /// <summary>SharePoint's answer to /_api/contextinfo: the form digest.</summary>
        public const string ContextInfo = "<d:GetContextWebInformation xmlns:d=\"http://schemas.microsoft.com/ado/2007/08/dataservices\">"
            + "<d:FormDigestValue>0xD1,14 Dec 2026</d:FormDigestValue></d:GetContextWebInformation>";

        /// <summary>
        /// One recorded request. PathAndQuery is URL-decoded, and Body holds the whole request body
        /// read as text.
        /// </summary>
        public class Request
        {
            public string Method, PathAndQuery, Body;
            public NameValueCollection Headers;
        }

        private readonly HttpListener _listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// A concurrent queue, because the serving thread enqueues while the test thread reads.
        /// </summary>
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        /// <summary>
        /// These headers are copied onto every response, whatever its status.
        /// </summary>
        public readonly NameValueCollection Headers = new NameValueCollection();
        /// <summary>
        /// The default answer of null gives every request a 404 until a test replaces it.
        /// </summary>
        public Func<Request, string> Answer = r => null;

        public Listener()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            // A background thread, so it does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and returning here ends the
                // thread.
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                var request = new Request { Method = context.Request.HttpMethod, PathAndQuery = Uri.UnescapeDataString(context.Request.Url.PathAndQuery),
                    Headers = context.Request.Headers, Body = new StreamReader(context.Request.InputStream).ReadToEnd() };
                Requests.Enqueue(request);
                // Answer runs on this serving thread, not on the test thread that set it.
                string body = Answer(request);
                // Headers are added before the body is written so they go out with the response.
                context.Response.Headers.Add(Headers);
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                // A HEAD request gets no body, but its status is still 404 or 200 depending on
                // what Answer returned.
                if (request.Method != "HEAD")
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>
    /// A working folder of its own (AppSettings.WorkingFolder follows XDG_DATA_HOME), empty settings with analytics
    /// pointed at the listener, and the engine's data.db built from the given SQL.
    /// </summary>
    public class Fixture : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each fixture gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "direct-tests-" + Guid.NewGuid().ToString("N"));
        public readonly Listener Server = new Listener();

        public Fixture(params string[] sql)
        {
            // These process-wide variables redirect the working folder, which is why the assembly
            // disables parallel tests.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", _folder);
            LocalSettings.Instance.Clear();
            // Analytics requests go to the listener's "/utm?" path and get a 404 unless a test's
            // Answer handles that path.
            LocalSettings.Instance.AddSetting("AnalyticsUrl", "Logging", false, Server.Url + "/utm?", "", "Analytics collector");
            // Opening the connection creates data.db if it does not exist, and each SQL string
            // runs in the order it was given.
            using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(AppSettings.WorkingFolder, "data.db")))
            {
                conn.Open();
                foreach (string statement in sql)
                    using (var command = new SQLiteCommand(statement, conn))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Tests pass this as their first SQL string, ahead of their inserts. View.view_DATA is a
        /// blob holding the view definition as JSON.
        /// </summary>
        public const string Schema = "create table account(pk integer primary key, rootitemid integer);"
            + "create table DynamicFieldInstance(pk integer primary key, FieldTargetId integer, FieldInternalName text, FieldDisplayName text, FieldType text, StringValue text, IntegerValue integer, BooleanValue integer);"
            + "create table DynamicItem(pk integer primary key, ParentId integer, ItemType text);"
            + "create table Location(pk integer primary key, itemid integer, isdefaultlocation integer);"
            + "create table LocationPin(locationid integer, itemstreamid integer);"
            + "create table ItemStream(pk integer primary key, DisplayName text);"
            + "create table View(pk integer primary key, list integer, view_DATA blob);"
            + "create table Field(list integer, field_name text, display_name text);";

        public void Dispose()
        {
            Server.Dispose();
            LocalSettings.Instance.Clear();
            // Pooled connections can keep data.db open, and clearing them lets the folder be
            // deleted.
            SQLiteConnection.ClearAllPools();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }
    }
}

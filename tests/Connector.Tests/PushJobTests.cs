using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using SharePoint.StandIn;
using Xunit;

namespace Connector.Tests
{
    /// <summary>
    /// Runs ContributorAdminConsoleConnector.exe under mono, as its users do, against the SharePoint stand-in on
    /// 127.0.0.1 with its shipped data file; HOME and the XDG folders point at a temp folder, so the files land there.
    /// </summary>
    public class PushJobTests : IDisposable
    {
        /// <summary>
        /// The executable and sharepoint-data.xml are looked up beside the test assembly.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(typeof(PushJobTests).Assembly.Location);
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. xUnit builds a new instance for each
        /// test, so each test gets its own home.
        /// </summary>
        private readonly string _home = Path.Combine(Path.GetTempPath(), "connector-" + Guid.NewGuid().ToString("N"));
        private readonly int _port;
        private readonly Server _server;

        public PushJobTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new Server(_port, Path.Combine(Bin, "sharepoint-data.xml"));
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_home, true);
        }

        private string AdminUrl => "http://127.0.0.1:" + _port + "/sites/admin";
        /// <summary>
        /// This follows the XDG_DATA_HOME that Run sets: _home/data/GalsarelOfflineClient/Config.
        /// </summary>
        private string ConfigDir => Path.Combine(_home, "data", "GalsarelOfflineClient", "Config");

        private string Run(string args)
        {
            // The executable path is quoted because it may contain spaces. The arguments are
            // appended as given, so Run("") leaves only a trailing space.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "ContributorAdminConsoleConnector.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["HOME"] = _home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(_home, "data");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(_home, "config");
            // MONO_IOMAP=all makes mono map Windows-style path separators and letter case onto the
            // file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // All output is read before the wait. Waiting first could block for good if the
                // process filled the pipe and stalled.
                string output = process.StandardOutput.ReadToEnd();
                // The process gets 60 seconds; a timeout fails the assertion.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                // This final log line shows the connector reached its normal exit.
                Assert.Contains("Exiting QUASADEX Connector.", output);
                return output;
            }
        }

        private void AssertPushedSites()
        {
            string sites = Path.Combine(ConfigDir, "Sites");
            // An ordinal sort fixes the order of the two names regardless of culture.
            Assert.Equal(new[] { "AdminPush_Projects.xml", "AdminPush_Team Site.xml" },
                Directory.GetFiles(sites).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

            XElement team = XElement.Load(Path.Combine(sites, "AdminPush_Team Site.xml")).Element("Site");
            Assert.Equal("http://127.0.0.1:" + _port + "/sites/team", (string)team.Element("Url"));
            Assert.Equal("{B5E2D3F4-1A2B-4C3D-8E9F-0A1B2C3D4E01}", (string)team.Element("WebID"));
            // Each List element is flattened to "Title|ListID|SyncDirection" so one comparison
            // covers order and content.
            Assert.Equal(new[] { "Shared Documents|{C1A2B3C4-D5E6-4F70-8192-A3B4C5D6E701}|TwoWay", "Outbox|{C1A2B3C4-D5E6-4F70-8192-A3B4C5D6E702}|UploadOnly" },
                team.Elements("List").Select(l => l.Element("Title").Value + "|" + l.Element("ListID").Value + "|" + l.Element("SyncDirection").Value));
            // The string cast of a missing OnlineUrl gives null, which concatenates as empty. So
            // "Team Site - Shared Documents|True|" means it has no online URL.
            Assert.Equal(new[] { "Team Site - Shared Documents|True|", "Team Site - Outbox|False|http://127.0.0.1:" + _port + "/sites/team/Outbox" },
                team.Element("Outlook").Elements("Folder").Select(f => f.Element("Name").Value + "|" + f.Element("Offline").Value + "|" + (string)f.Element("OnlineUrl")));

            XElement projects = XElement.Load(Path.Combine(sites, "AdminPush_Projects.xml")).Element("Site");
            // Joining the lists into one string also asserts that Projects has exactly one list.
            Assert.Equal("Plans|UploadOnly", string.Join(",", projects.Elements("List").Select(l => l.Element("Title").Value + "|" + l.Element("SyncDirection").Value)));
        }

        [Fact]
        public void PushesEachContributorSiteFromTheAdminLists()
        {
            string output = Run(AdminUrl);

            // hr is not pushed to Contributor, finance is for another group, gone has no web (SOAP fault).
            Assert.Contains("Failed to resolve http://127.0.0.1:" + _port + "/sites/gone. Skipping site.", output);
            // Only the team and projects sites produce files.
            AssertPushedSites();
        }

        [Fact]
        public void ReadsTheAdminSiteUrlFromTheConfigFileWithoutArgument()
        {
            Directory.CreateDirectory(ConfigDir);
            // This is the config file the connector reads when it gets no URL argument.
            File.WriteAllText(Path.Combine(ConfigDir, "QuasadexConnector.xml"),
                "<AdminConsoleConnectorConfig><URL>" + AdminUrl + "</URL></AdminConsoleConnectorConfig>");

            Run("");

            AssertPushedSites();
        }

        [Fact]
        public void LogsAMalformedConfigFileAndExitsCleanly()
        {
            Directory.CreateDirectory(ConfigDir);
            // The XML is truncated, so reading the file fails. The test expects that failure and
            // an empty URL to be logged, and no Sites folder to be written.
            File.WriteAllText(Path.Combine(ConfigDir, "QuasadexConnector.xml"), "<AdminConsoleConnectorConfig><URL>");

            string output = Run("");

            Assert.Contains("Failed to read config file", output);
            Assert.Contains("URL is empty", output);
            Assert.False(Directory.Exists(Path.Combine(ConfigDir, "Sites")));
        }
    }
}

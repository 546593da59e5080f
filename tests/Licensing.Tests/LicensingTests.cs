/*
 * Checks that the licence key manager refuses a malformed key and a key with a bad checksum, and
 * that it reports no activation when there is no activation file. It also checks that an
 * activation request ends in InvalidLicenseKey when the local server refuses it, and in
 * WebServicesError when nothing listens. The static constructor points the working folder at a
 * fresh temporary folder before any test touches the singletons. Activate drives the client's
 * proxy through reflection and blocks until the task reports an outcome.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Galsarel.Activation;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Licensing;
using Xunit;

namespace Licensing.Tests
{
    /// <summary>
    /// Every test stays behind the licence check: no key here is valid, and the activation server is the refusing stand-in.
    /// </summary>
    public class LicensingTests
    {
        private const string MalformedKey = "not-a-key";
        // Well formed (29 characters of the key alphabet), but its checksum does not match.
        private const string BadChecksumKey = "00000-00000-00000-00000-80000";

        static LicensingTests()
        {
            // The working folder (settings, Activation/) goes to a fresh folder of this run.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "licensing-tests-" + Guid.NewGuid()));
            LocalSettings.Instance.AddSetting("LicenseKey", "EngageServer", true, "", "", "The current license key.");
        }

        private static string ActivationFile
        {
            get { return Path.Combine(AppSettings.WorkingFolder, "Activation", "Activation.txt"); }
        }

        [Fact]
        public void SyntaxCheckRefusesMalformedKeyAndBadChecksum()
        {
            Assert.False(LicenseKeyManager.Instance.IsLicenseKeySyntacticallyValid(MalformedKey));

            // The checksum is checked twice, first on the licence object itself and then through
            // the manager, so both layers are shown to refuse the key.
            var license = new LicenseV2(0);
            license.ReadKey(BadChecksumKey);
            Assert.False(license.IsValid);
            Assert.False(LicenseKeyManager.Instance.IsLicenseKeySyntacticallyValid(BadChecksumKey));
        }

        [Fact]
        public void NoActivationFileMeansNotActivated()
        {
            // The working folder is new for each run, so no activation file can be left over from
            // an earlier run.
            Assert.False(File.Exists(ActivationFile));
            Assert.False(LicenseKeyManager.Instance.IsLicenseKeyActivated(BadChecksumKey));
            Assert.False(LicenseKeyManager.Instance.IsCurrentLicenseKeyActivated());
        }

        [Fact]
        public void RefusingServerLeavesTheKeyNotActivated()
        {
            int port = FreePort();
            // Disposing the server at the end of the block stops it, so the file checks after the
            // block run once the exchange is over.
            using (new Activation.StandIn.Server(port))
            {
                // The public path returns false for this key; Result blocks until its task
                // completes.
                Assert.False(LicenseKeyManager.Instance.PerformActivation(BadChecksumKey).Result);

                // Activate skips the key check that only a valid key passes, so this request
                // reaches the server, which answers InvalidLicenseKey.
                ActivationTask task = Activate("http://127.0.0.1:" + port + "/Services/Activation.asmx");
                Assert.Equal(ActivationResultCode.InvalidLicenseKey, task.ResultCode);
            }
            Assert.False(File.Exists(ActivationFile));
            Assert.False(LicenseKeyManager.Instance.IsLicenseKeyActivated(BadChecksumKey));
        }

        [Fact]
        public void NoServerIsAWebServicesError()
        {
            // FreePort hands back a port it has just released, so the connection is refused and
            // the completion handler records WebServicesError.
            ActivationTask task = Activate("http://127.0.0.1:" + FreePort() + "/Services/Activation.asmx");
            Assert.Equal(ActivationResultCode.WebServicesError, task.ResultCode);
            Assert.False(File.Exists(ActivationFile));
        }

        /// <summary>
        /// Sends one activation request the way ActivationClient.Activate joins its proxy, past the key check that
        /// only a valid key passes, and waits for the client's completion handler.
        /// </summary>
        private static ActivationTask Activate(string serviceUrl)
        {
            // Sets the service URL setting before the proxy is built from
            // ActivationClient.ServiceUrl.
            LocalSettings.Instance.AddOrUpdate("ActivationServiceUrl", "EngageServer", true, serviceUrl, "");
            var task = new ActivationTask(new ActivationInformation("1.0", "machine", "user", "", "", BadChecksumKey, false, false, "", "", "", ""));
            // Both the success event and the failure event set the same gate, so the wait ends on
            // either outcome.
            var done = new ManualResetEventSlim();
            task.TaskSuccess += t => done.Set();
            task.TaskFailed += t => done.Set();

            // The proxy type is looked up by its full name and created through reflection instead
            // of being named directly.
            Type proxyType = typeof(ActivationClient).Assembly.GetType("Galsarel.General.Licensing.ActivationProxy");
            object proxy = Activator.CreateInstance(proxyType, ActivationClient.ServiceUrl);
            // Attaches the client's own completion handler, so the result code is set and the
            // task's events are raised the same way as in ordinary use.
            proxyType.GetEvent("ActivateCompleted").AddEventHandler(proxy, new ActivateCompletedEventHandler(ActivationClient.GetInstance().activationClient_ActivateCompleted));
            // The task is passed as the call's state object, alongside its activation information.
            proxyType.GetMethod("ActivateAsync", new[] { typeof(ActivationInformation), typeof(object) }).Invoke(proxy, new object[] { task.ActivationInfo, task });

            // Waits at most 12 seconds; a timeout fails the assertion instead of hanging the run.
            Assert.True(done.Wait(12000));
            return task;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port; stopping the listener releases it before
            // the caller uses the number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

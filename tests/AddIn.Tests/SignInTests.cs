using System;
using System.Threading;
using Galsarel.General.Configuration;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Galsarel.Stubs.OutlookHost;
using Microsoft.VisualStudio.OLE.Interop;
using Tests;
using Xunit;

namespace AddIn.Tests
{
    /// <summary>What a sign-in takes from the add-in's start: the owner window every sign-in waits for, and the user's identity.</summary>
    [Collection("working folder")]
    public class SignInTests
    {
        /// <summary>
        /// One Outlook session with the add-in, from its start through the user's work to its shutdown, in a
        /// working folder of its own. Its Shutdown stops the engine for good: the test runs in a domain of its own.
        /// </summary>
        internal static Host RunOutlook(Action<Host> session = null)
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                HostAddIn.TrackEvents = false;
                var host = new Host();
                try
                {
                    host.Run(() => session?.Invoke(host));
                }
                finally
                {
                    LocalSettings.Instance.Clear();
                }
                return host;
            }
        }

        [Fact]
        public void TheFirstExplorerActivationSetsTheSignInWindowsOwnerToOutlooksExplorerWindow() => OwnDomain.Run(ExplorerActivation);

        private static void ExplorerActivation()
        {
            var host = RunOutlook();

            // The activation's task may end after the session: it sets the handle on the one manager, stopped by then.
            Assert.True(SpinWait.SpinUntil(() => HermesManager.Instance.ParentWindowHandle != IntPtr.Zero, 10000));
            ((IOleWindow)host.Application.ActiveExplorer()).GetWindow(out IntPtr window);
            Assert.Equal(window, HermesManager.Instance.ParentWindowHandle);
        }

        [Fact]
        public void StartupsIdentityCarriesTheOutlookSessionUsersEmail() => OwnDomain.Run(Identity);

        private static void Identity()
        {
            var user = RunOutlook().Application.Session.CurrentUser;

            Assert.Equal((user.Address, user.Name), (IdentityManager.Instance.EmailAddress, IdentityManager.Instance.UserName));
        }
    }
}

using System;
using System.Threading;
using Galsarel.General.Configuration;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Galsarel.Stubs.OutlookHost;
using Microsoft.VisualStudio.OLE.Interop;
using Xunit;

namespace AddIn.Tests
{
    /// <summary>What a sign-in takes from the add-in's start: the owner window every sign-in waits for, and the user's identity.</summary>
    [Collection("working folder")]
    public class SignInTests
    {
        /// <summary>One Outlook session with the add-in, from its start to its shutdown.</summary>
        internal static Host RunOutlook()
        {
            using (new AddInFolder())
            {
                LocalSettings.Instance.Clear();
                HostAddIn.TrackEvents = false;
                var host = new Host();
                try
                {
                    host.Run(() => { });
                }
                finally
                {
                    LocalSettings.Instance.Clear();
                }
                return host;
            }
        }

        [Fact]
        public void TheFirstExplorerActivationSetsTheSignInWindowsOwnerToOutlooksExplorerWindow()
        {
            // The session's manager: its Shutdown releases the engine, and a later one is new.
            HermesManager session = HermesManager.Instance;
            session.ParentWindowHandle = IntPtr.Zero;
            var host = RunOutlook();

            Assert.True(SpinWait.SpinUntil(() => session.ParentWindowHandle != IntPtr.Zero, 10000));
            ((IOleWindow)host.Application.ActiveExplorer()).GetWindow(out IntPtr window);
            Assert.Equal(window, session.ParentWindowHandle);
        }

        [Fact]
        public void StartupsIdentityCarriesTheOutlookSessionUsersEmail()
        {
            IdentityManager.Instance.UpdateEmailIdentifier(null, null);
            var user = RunOutlook().Application.Session.CurrentUser;

            Assert.Equal((user.Address, user.Name), (IdentityManager.Instance.EmailAddress, IdentityManager.Instance.UserName));
        }
    }
}

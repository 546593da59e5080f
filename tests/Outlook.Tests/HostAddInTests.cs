/*
 * Builds an Outlook application with two explorers and one displayed draft mail, and passes it to
 * HostAddIn.Initialize. It then checks that the add-in exposes the host's session, a dispatcher,
 * both explorers, the active explorer and exactly one inspector.
 */
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Interop.Outlook;
using Outlook.StandIn;
using Xunit;

namespace Outlook.Tests
{
    public class HostAddInTests
    {
        [Fact]
        public void InitializeExposesTheHostsExplorersAndInspectors()
        {
            var application = new OutlookApplication();
            var inbox = application.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            var sent = application.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);
            var first = application.Explorers.Add(inbox);
            var second = application.Explorers.Add(sent);
            MailItem mail = application.CreateItem(OlItemType.olMailItem);
            mail.Subject = "Draft";
            // Display opens the inspector that the loop at the end of the test expects to find.
            mail.Display();

            HostAddIn.Initialize(application);

            Assert.Same(application.Session, HostAddIn.GetMapiSession());
            Assert.NotNull(HostAddIn.Dispatcher);
            Assert.Equal(2, HostAddIn.Explorers.Count);
            // The explorer added last, the one on Sent Items, is the active one when the add-in
            // starts.
            Assert.Equal(sent.EntryID, HostAddIn.ActiveExplorer.CurrentFolder.EntryID);
            // The active explorer follows the user's switch of window after start-up.
            first.Activate();
            Assert.Same(first, HostAddIn.ActiveExplorer);
            int inspectors = 0;
            // The inspectors are counted by enumerating them, which shows there is exactly one and
            // that it shows the draft.
            foreach (Inspector inspector in HostAddIn.Inspectors)
            {
                Assert.Equal("Draft", inspector.CurrentItem.Subject);
                inspectors++;
            }
            Assert.Equal(1, inspectors);
        }
    }
}

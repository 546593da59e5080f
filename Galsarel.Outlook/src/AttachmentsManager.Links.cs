/*
 * Registers MessageHandler for six client-view messages, and adds a link to the HTML body of the
 * mail open in the active inspector, under mMailItemLock.
 */
using Galsarel.General.Messenger;
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook
{
	public sealed partial class AttachmentsManager
	{
		private AttachmentsManager()
		{
			ViewMessenger.Register(ViewTarget.ClientView, MessageHandler,
				ViewMessage.CREATE_MAILITEM_WITH_ATTACHMENTS, ViewMessage.CREATE_MAILITEM_WITH_LINKS, ViewMessage.ADD_MAILITEM_LINK,
				ViewMessage.CREATE_MAILITEM_WITH_LINK, ViewMessage.DOWNLOAD_MSG_DOCUMENT, ViewMessage.DOWNLOAD_AND_OPEN_DOC);
		}

		/// <summary>
		/// Adds the address as a link at the end of the body of the mail in the active inspector.
		/// </summary>
		public void AddLinkToCurrentInspector(string url)
		{
			Inspector inspector = Interfaces.HostAddIn.Application.ActiveInspector();
			// No open inspector, or an item that is not a mail, ends the call with nothing
			// changed.
			MailItem mailItem = inspector?.CurrentItem as MailItem;
			if (mailItem == null)
			{
				return;
			}
			lock (mMailItemLock)
			{
				string link = string.Format("<a href=\"{0}\">{0}</a><br>", url);
				string body = mailItem.HTMLBody ?? string.Empty;
				// The link goes before the last closing body tag, matched in any case; a body
				// without one, even an empty one, gets the link appended.
				int end = body.LastIndexOf("</body>", System.StringComparison.OrdinalIgnoreCase);
				mailItem.HTMLBody = end >= 0 ? body.Insert(end, link) : body + link;
			}
		}
	}
}

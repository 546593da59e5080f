/*
 * Downloads files and links from view messages into Outlook mail items, collects local paths for a
 * selection of items, and downloads documents to open them. Download work runs on background
 * tasks, and dialogs are marshalled back to the host dispatcher. GetAttachmentsPaths opens each
 * selected item through Hermes and waits for the observer's open notifications before it returns.
 * Both download methods use a new GUID-named folder under the temp path, build authentication from
 * SharePointDirect cookies or credentials, and check the target file name with GetPathInFolder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Office.Interop.Outlook;
using Galsarel.Direct.SharePoint;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.General.Resources;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Utilities;
using ZenvoLin;
using Application = System.Windows.Application;
using ApplicationException = System.ApplicationException;
using Exception = System.Exception;
using Object = System.Object;

namespace Galsarel.Outlook
{
	public sealed partial class AttachmentsManager
	{
		/// <summary>
		/// Single shared instance, built eagerly by the static initializer below.
		/// </summary>
		public static AttachmentsManager Instance { get { return mSingleton; } }
		private static readonly AttachmentsManager mSingleton = new AttachmentsManager();

		/// <summary>
		/// Static lock that serializes AttachFiles across the concurrent download tasks, so
		/// choosing or creating the target mail item and adding files happen one call at a time.
		/// </summary>
		private static object mMailItemLock = new object();

		/// <summary>
		/// Payloads come as one FileLinkArgs or a list of them, or as one string or a list of
		/// strings; a payload of any other type is ignored for that message.
		/// </summary>
		private void MessageHandler(object sender, ViewMessageEventArgs e)
		{
			ViewMessage msg = e.Message;
			switch (msg)
			{
				// Each file starts its own background download, so this returns before any
				// attachment exists, and files may attach in any order.
				case ViewMessage.CREATE_MAILITEM_WITH_ATTACHMENTS:
					if (e.Data is FileLinkArgs)
					{
						var fargs = e.Data as FileLinkArgs;
						AddAttachmentToCurrentInspector(fargs.FileDownloadUrl, fargs.Filename);
					}
					else if (e.Data is List<FileLinkArgs>)
					{
						var fargs = e.Data as List<FileLinkArgs>;
						// An empty list does nothing.
						if (fargs.Count > 0)
						{
							foreach (var farg in fargs)
							{
								AddAttachmentToCurrentInspector(farg.FileDownloadUrl, farg.Filename);
							}
						}
					}

					break;

				case ViewMessage.CREATE_MAILITEM_WITH_LINKS:

					// The new item is displayed after the downloads are started. Each file goes to
					// whatever inspector is active when its download finishes, because AttachFiles
					// picks the target at that point.
					MailItem mailItem = HostAddIn.Application.CreateItem(OlItemType.olMailItem);
					if (e.Data is FileLinkArgs)
					{
						var fargs = e.Data as FileLinkArgs;
						AddAttachmentToCurrentInspector(fargs.FileDownloadUrl, fargs.Filename);
					}
					else if (e.Data is List<FileLinkArgs>)
					{
						var fargs = e.Data as List<FileLinkArgs>;
						if (fargs.Count > 0)
						{
							foreach (var farg in fargs)
							{
								AddAttachmentToCurrentInspector(farg.FileDownloadUrl, farg.Filename);
							}
						}
					}

					mailItem.Display();

					break;

				// AddLinks does nothing when there is no active inspector or the list is empty.
				case ViewMessage.ADD_MAILITEM_LINK:
					if (e.Data is string)
					{
						AddLinkToCurrentInspector(e.Data as string);
					}
					else if (e.Data is List<string>)
					{
						AddLinks(e.Data as List<string>);
					}

					break;

				case ViewMessage.CREATE_MAILITEM_WITH_LINK:
					// Display runs before the links are added, so AddLinks finds an active
					// inspector when it checks for one.
					MailItem item = HostAddIn.Application.CreateItem(OlItemType.olMailItem);
					item.Display();
					if (e.Data is string)
					{
						AddLinkToCurrentInspector(e.Data as string);
					}
					else if (e.Data is List<string>)
					{
						AddLinks(e.Data as List<string>);
					}

					break;

				case ViewMessage.DOWNLOAD_MSG_DOCUMENT:
					// The payload is passed to OpenSharedItem off the calling thread; a failure
					// shows an error tile instead of throwing.
					Task.Run(() => OpenMsgDocumentInOutlook(e.Data as string));
					break;

				// Only a single FileLinkArgs is handled here; a list payload is ignored.
				case ViewMessage.DOWNLOAD_AND_OPEN_DOC:
					if (e.Data is FileLinkArgs)
					{
						var fargs = e.Data as FileLinkArgs;
						DownloadAndOpenDocument(fargs.FileDownloadUrl, fargs.Filename);
					}
					break;
			}
		}
		/// <summary>
		/// Asks Hermes to open each selected item and gathers the local file paths reported by the
		/// observer's open notifications. Items that cannot be opened are counted at once. Opened
		/// items are counted only when their notification arrives. The task completes when the
		/// count equals selection.Count. For example, with 3 items, 1 skipped and 2 opened, where
		/// one reported file is missing, the result holds 1 path.
		/// </summary>
		public async Task<List<string>> GetAttachmentsPaths(Selection selection)
		{
			var pathsTask = new TaskCompletionSource<List<String>>();
			var attachmentPaths = new List<String>();

			EventHandler<IItemOpenNotification> ItemsObserver_OpenNotification = null;
			// Shared by the notification thread and the loop below, so it is changed only under
			// the lock on attachmentPaths.
			int handledCount = 0;
			Action itemHandled = () =>
			{
				lock (attachmentPaths)
				{
					handledCount++;
					// The "-=" here needs the variable declared first with null, so the
					// delegate can be referred to.
					if (handledCount == selection.Count)
					{
						HermesManager.Instance.IsSendingAttachments = false;
						HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
						pathsTask.TrySetResult(attachmentPaths);
					}
				}
			};
			// The task completes once every item in the selection has been handled, whether its
			// file exists or not, or it was skipped. The error handler stays subscribed after
			// success.
			ItemsObserver_OpenNotification = delegate (object sender, IItemOpenNotification e)
			{
				try
				{
					// A reported path whose file does not exist is still counted as handled but is
					// left out of the result.
					System.String path = e.getItemPath().std_str();
					FileInfo fi = new FileInfo(path);
					if (fi.Exists)
					{
						attachmentPaths.Add(path);
					}

					itemHandled();
				}
				catch (Exception ex)
				{
					// Faults the task without advancing the count; once the task is faulted, any
					// later TrySetResult has no effect.
					pathsTask.TrySetException(ex);
				}
			};

			HermesManager.Instance.ItemsObserver.OpenNotification += ItemsObserver_OpenNotification;

			// Any open error ends the whole request: both handlers unsubscribe, the gathered paths
			// are discarded, and the task faults with Hermes's message.
			EventHandler<IItemOpenErrorNotification> ItemsObserver_OpenErrorNotification = null;
			ItemsObserver_OpenErrorNotification = delegate (object sender, IItemOpenErrorNotification e)
			{
				HermesManager.Instance.ItemsObserver.OpenNotification -= ItemsObserver_OpenNotification;
				HermesManager.Instance.ItemsObserver.OpenErrorNotification -= ItemsObserver_OpenErrorNotification;
				attachmentPaths.Clear();
				try
				{
					pathsTask.TrySetException(new Exception(e.getErrorMessage().std_str()));
				}
				catch (Exception ex)
				{
					pathsTask.TrySetException(ex);
				}
			};

			HermesManager.Instance.ItemsObserver.OpenErrorNotification +=
				ItemsObserver_OpenErrorNotification;

			try
			{
				foreach (var messageItem in selection)
				{
					bool opened = false;
					if (messageItem != null)
					{
						string entryId = String.Empty;
						// Only DocumentItem and MailItem get an entry ID read; any other non-null
						// item keeps an empty entry ID for the lookup below.
						if (messageItem is DocumentItem || messageItem is MailItem)
						{
							if (!OutlookItemUtility.GetEntryID(messageItem, out entryId))
							{
								// Goes to the outer catch, which logs the error and faults the
								// task; the rest of the selection is not processed.
								throw new ApplicationException("Item is not of supported type");
							}
						}

						IContentItem contentItem = ContentManager.Instance[entryId];
						if (contentItem != null)
						{
							//Open our copy, not the one on SharePoint.
							ISyncEngineItem storageItem = contentItem[StorageTypes.Local] as ISyncEngineItem;
							TItem storeItem = storageItem.StoreItem;
							// A null item is skipped before the lock, since lock throws on null.
							if (storeItem != null)
							lock (storeItem)
							{
								// The item's Field is checked inside the lock, before the
								// behaviour consultant is asked whether it can be opened.
								if (storeItem != null && storeItem.Field != null)
								{
									SupportsCanOpen supportsCanOpen = HermesManager.Instance.BehaviorConsultant.supportsCanOpen(storeItem.Field);
									if (supportsCanOpen.first && supportsCanOpen.second != null)
									{
										// Setting opened here means the loop does not count this
										// item; its count comes from the OpenNotification handler.
										supportsCanOpen.second.open();
										opened = true;
									}
								}
							}

							// Runs for every item found in ContentManager, whether it was opened
							// or not.
							storageItem.Release(false);

						}
					}

					// Items that were not opened send no notification, so they are counted here.
					if (!opened)
					{
						itemHandled();
					}
				}
			}
			catch (Exception ex)
			{
				// Logs the error and faults the task, so the awaiting caller sees the exception.
				LoggingManager.Instance.Error(String.Format("GetAttachmentsPaths threw an exception: {0}.", ex.Message));
				pathsTask.TrySetException(ex);
			}

			// Results are set by the notification handlers above, by the loop, or by a failure in the loop.
			return await pathsTask.Task;
		}

		/// <summary>
		/// Builds an error tile and shows it in the Command pane on the dispatcher thread, so it
		/// can be called from background tasks.
		/// </summary>
		public void ShowAddAttachmentsError(string title = "", string message = "")
		{
			Interfaces.HostAddIn.Dispatcher.Invoke(() =>
			{
				INotificationTile tile = Dialogs.ErrorMessageDialog(title, message);

				NotificationManager.Instance.ShowPaneWithTile(PaneType.Command, tile);
			});
		}

		#region Download files

		/// <summary>
		/// Does nothing when filename is null or empty. Otherwise it downloads into a new temp
		/// subfolder and opens the file. That folder is not deleted, and the opened file stays in
		/// it.
		/// </summary>
		public void DownloadAndOpenDocument(string url, string filename)
		{
			Task.Run(() =>
			{
				var uri = new Uri(url);
				if (!string.IsNullOrEmpty(filename))
				{
					string tempFolderPath = Path.Combine(System.IO.Path.GetTempPath(), "TempGalsarelOpenFromSearch");
					if (!Directory.Exists(tempFolderPath)) Directory.CreateDirectory(tempFolderPath);
					// A GUID folder per download keeps two files with the same name from
					// colliding; an existing folder of that name is removed first.
					tempFolderPath = Path.Combine(tempFolderPath, Guid.NewGuid().ToString("N"));
					if (Directory.Exists(tempFolderPath))
					{
						Directory.Delete(tempFolderPath, recursive: true);
					}
					Directory.CreateDirectory(tempFolderPath);
					using (var myWebClient = new WebClient())
					{
						// Cookies and credentials are set up only when the URL contains the file
						// name; otherwise WebClient sends no authentication.
						if (url.Contains(filename))
						{
							// Candidate site URLs are tried from the shortest to the longest, and
							// the first one with stored cookies supplies the Cookie header.
							List<string> potentialUrls = GetPotentialSiteUrls(uri);

							bool cookieConfigured = false;
							foreach (var potentialUrl in potentialUrls)
							{
								CookieContainer cookies = SharePointDirect.Instance.GetCookieContainerForAccount(potentialUrl, "not specified");
								if (cookies != null && cookies.Count > 0)
								{
									string cookieValue = string.Empty;
									foreach (Cookie cookie in cookies.GetCookies(new Uri(potentialUrl)))
									{
										// Two cookies a=1 and b=2 give "a=1;b=2;".
										cookieValue = cookieValue + cookie.Name + "=" + cookie.Value + ";";
									}

									myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookieValue);

									cookieConfigured = true;
									break;
								}
							}

							// Explicit credentials for the host are set even when cookies were
							// found; default Windows credentials are used only when neither is
							// available.
							NetworkCredential credentials = SharePointDirect.Instance.GetNetworkCredential(uri.Host);
							if (credentials != null)
							{
								myWebClient.Credentials = credentials;
							}
							else if (!cookieConfigured)
							{
								myWebClient.UseDefaultCredentials = true;
							}
						}

						var savedFilePath = GetPathInFolder(tempFolderPath, filename);
						myWebClient.DownloadFile(uri, savedFilePath);
						// The suffix check is case-sensitive: ".msg" files open in Outlook, and
						// every other file opens with its shell association.
						if (savedFilePath.EndsWith(".msg"))
						{
							OpenMsgDocumentInOutlook(savedFilePath);
						}
						else
							Process.Start(savedFilePath);
					}
				}
			});
		}

		/// <summary>
		/// The argument is passed to OpenSharedItem as a path to a saved item; any failure shows an
		/// error tile instead of throwing.
		/// </summary>
		public void OpenMsgDocumentInOutlook(string url)
		{
			try
			{
				var item = HostAddIn.GetMapiSession().OpenSharedItem(url);
				item.Display();
			}
			catch (Exception)
			{
				Interfaces.HostAddIn.Dispatcher.Invoke(() => Instance.ShowAddAttachmentsError(
					Strings.Title_OpeningSearchResults, Strings.Label_UnableToOpenOutlookSearchResult));
			}
		}

		/// <summary>
		/// Links are added one at a time in list order, and only when an inspector is open.
		/// </summary>
		public void AddLinks(List<string> urls)
		{
			if (urls.Count > 0 && Interfaces.HostAddIn.Application.ActiveInspector() != null)
			{
				foreach (var url in urls)
				{
					AddLinkToCurrentInspector(url);
				}
			}
		}

		/// <summary>
		/// The folder is normalized to end in exactly one separator, so "C:\t\ab" does not count as
		/// inside "C:\t\a". A name such as "..\x.txt" or a rooted path resolves outside the folder
		/// and is rejected. An empty name or "." resolves to the folder itself and is rejected by
		/// the length check.
		/// </summary>
		private static string GetPathInFolder(string folderPath, string fileName)
		{
			string fullFolder = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(fullFolder, fileName));
			if (!fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) || fullPath.Length == fullFolder.Length)
			{
				throw new ArgumentException("File name must refer to a file inside the download folder.", "fileName");
			}
			return fullPath;
		}

		private static List<string> GetPotentialSiteUrls(Uri uri)
		{
			List<string> siteUrls = new List<string>();
			string[] splitArray = uri.ToString().Split("/".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			StringBuilder stringBuilder = new StringBuilder();
			int i = 1;
			foreach (string piece in splitArray)
			{
				if (i >= splitArray.Length - 1)
				{
					break;
				}
				if (i == 2)
				{ stringBuilder.Append("//"); }
				else if (i > 2)
				{ stringBuilder.Append("/"); }
				stringBuilder.Append(piece);
				if (i > 1)
				{
					siteUrls.Add(stringBuilder.ToString());
				}
				i++;
			}

			return siteUrls;
		}

		/// <summary>
		/// Works like DownloadAndOpenDocument, but attaches the downloaded file to a mail item and
		/// then deletes its temp subfolder.
		/// </summary>
		public void AddAttachmentToCurrentInspector(string url, string filename)
		{
			Task.Run(() =>
			{
				var uri = new Uri(url);
				if (!string.IsNullOrEmpty(filename))
				{
					string tempFolderPath = Path.Combine(System.IO.Path.GetTempPath(), "TempGalsarelAttachments");
					if (!Directory.Exists(tempFolderPath)) Directory.CreateDirectory(tempFolderPath);

					tempFolderPath = Path.Combine(tempFolderPath, Guid.NewGuid().ToString("N"));
					if (Directory.Exists(tempFolderPath))
					{
						Directory.Delete(tempFolderPath, recursive: true);
					}
					Directory.CreateDirectory(tempFolderPath);

					using (var myWebClient = new WebClient())
					{
						if (url.Contains(filename))
						{
							List<string> potentialUrls = GetPotentialSiteUrls(uri);

							bool cookieConfigured = false;
							foreach (var potentialUrl in potentialUrls)
							{
								CookieContainer cookies = SharePointDirect.Instance.GetCookieContainerForAccount(potentialUrl, "not specified");
								if (cookies != null && cookies.Count > 0)
								{
									string cookieValue = string.Empty;
									foreach (Cookie cookie in cookies.GetCookies(new Uri(potentialUrl)))
									{
										cookieValue = cookieValue + cookie.Name + "=" + cookie.Value + ";";
									}

									myWebClient.Headers.Add(HttpRequestHeader.Cookie, cookieValue);

									cookieConfigured = true;
									break;
								}
							}

							NetworkCredential credentials = SharePointDirect.Instance.GetNetworkCredential(uri.Host);
							if (credentials != null)
							{
								myWebClient.Credentials = credentials;
							}
							else if (!cookieConfigured)
							{
								myWebClient.UseDefaultCredentials = true;
							}
						}

						// A bad file name, a failed download or a failed attach is logged rather
						// than thrown, and the cleanup below still runs.
						try
						{
							var savedFilePath = GetPathInFolder(tempFolderPath, filename);
							myWebClient.DownloadFile(uri, savedFilePath);
							AttachFiles(new List<string>() { savedFilePath });
						}
						catch (Exception ex)
						{
							LoggingManager.Instance.Error(ex, "Cannot retrieve remote document for attachment to email.");
						}

						if (Directory.Exists(tempFolderPath))
						{
							Directory.Delete(tempFolderPath, recursive: true);
						}
                    }
				}
			}
			);
		}

		/// <summary>
		/// Adds the files in list order to the active inspector's item. When an inspector is open,
		/// files are added only if its item is a MailItem.
		/// </summary>
		private void AttachFiles(List<string> paths)
		{
			lock (mMailItemLock)
			{
				if (paths.Count > 0)
				{
					Inspector activeInspector = HostAddIn.Application.ActiveInspector();
					MailItem mailItem = null;
					if (activeInspector != null)
					{
						mailItem = HostAddIn.Application.ActiveInspector().CurrentItem as MailItem;
					}
					else
					{
						// With no open inspector, files go onto a new mail item that is
						// displayed here. If the open item is not a MailItem, nothing is attached.
						mailItem = HostAddIn.Application.CreateItem(OlItemType.olMailItem);
						mailItem.Display();
					}

					if (mailItem != null)
					{
						foreach (string path in paths)
						{
							mailItem.Attachments.Add(path);
						}
					}
				}
			}
		}
	}
	#endregion
}

/*
 * Decides whether folder-related ribbon controls are shown or enabled, and builds the XML for the
 * add-site provider dropdown menu. The visibility checks combine a local setting, the PSTManager's
 * classification of the folder, and the ContentManager item looked up by the folder's EntryID. The
 * menu builder writes ribbon customui menu XML into an in-memory buffer and returns it as a
 * string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using Galsarel.Outlook;

namespace Galsarel.Outlook {
	/// <summary>
	/// This is the Main Ribbon
	/// </summary>
	public partial class Ribbon : Microsoft.Office.Core.IRibbonExtensibility {
		/// <summary>
		/// Handle add new folder visible
		/// </summary>
		/// <param name="folder"></param>
		/// <returns></returns>
		private bool IsAddNewFolderVisible(Microsoft.Office.Interop.Outlook.Folder folder = null) {
			// The setting defaults to false when absent, so the control stays hidden for every
			// folder unless it is turned on.
			if(!Galsarel.General.Configuration.LocalSettings.Value<bool>("AddNewFolderAllowed", false)) {
				return false;
			}
			// A null folder gives false. Otherwise the folder must be in the Galsarel PST and must
			// not be special, inside a special folder's hierarchy, or trimmed.
			bool returnValue = folder != null && 
				(PSTManager.Instance.IsInGalsarelPst(folder) && 
				 !PSTManager.Instance.IsSpecialFolder(folder) && 
				 !PSTManager.Instance.IsInSpecialFolderHierarchy(folder) && 
				 !PSTManager.Instance.IsTrimmedFolder(folder));
			//Is this folder currently being syncd
			if (returnValue && General.ContentManager.Instance.Contains(folder.EntryID)) {
				// The lookup is safe here because Contains was checked on the same EntryID just
				// above.
				General.Interfaces.IContentItem item = General.ContentManager.Instance[folder.EntryID];
				returnValue = (!item.IsRoot && item.IsFolder);
				if (item.Contains(General.Interfaces.Enums.StorageTypes.SPStore)) { 
					Galsarel.Hermes.Interfaces.ISyncEngineItem syncEngineItem = item[General.Interfaces.Enums.StorageTypes.SPStore] as Galsarel.Hermes.Interfaces.ISyncEngineItem;
					if (syncEngineItem != null) {
						// The &= can only turn a true result false, so a sub-site hides the
						// control but can never show it.
						returnValue &= !syncEngineItem.IsSubSite;
					}
				}
			} else {
				// A folder that is not tracked by ContentManager stays hidden even when all the
				// PST checks pass.
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Handle view in browser button enabled disabled
		/// </summary>
		/// <param name="folder"></param>
		/// <returns></returns>
		private bool IsViewInBrowserEnabled(Microsoft.Office.Interop.Outlook.Folder folder = null) {
			bool returnValue = true;
			
			return returnValue;
		}
		/// <summary>
		/// Handle change view ribbon item enabled diabled
		/// </summary>
		/// <param name="folder"></param>
		/// <returns></returns>
		private bool IsChangeViewEnabled(Microsoft.Office.Interop.Outlook.Folder folder = null) {
			bool returnValue = false;
			try {
				// The active explorer's folder is the default. The cast and every later lookup sit
				// inside the try, so any exception yields false.
				Microsoft.Office.Interop.Outlook.Folder currentFolder = (Microsoft.Office.Interop.Outlook.Folder)Interfaces.HostAddIn.ActiveExplorer.CurrentFolder;
				if (folder != null) {
					currentFolder = folder;
				}
				if (Galsarel.General.ContentManager.Instance.Contains(currentFolder.EntryID)) {
					General.Interfaces.IContentItem item = General.ContentManager.Instance[currentFolder.EntryID];
					if (item != null) {
						if (item.Contains(General.Interfaces.Enums.StorageTypes.PST)) {
							// The control is enabled only when the PST folder does not force its
							// home page.
							returnValue = !(item[General.Interfaces.Enums.StorageTypes.PST] as Interfaces.IPSTFolder).AlwaysShowHomePage;
						} 
						// A store item without a web view overrides the PST result. For example,
						// AlwaysShowHomePage false makes it true, and then HasWebView false makes
						// it false.
						if (item.Contains(General.Interfaces.Enums.StorageTypes.SPStore) && !(item[General.Interfaces.Enums.StorageTypes.SPStore] as Galsarel.Hermes.Interfaces.ISyncEngineItem).HasWebView) {
							returnValue = false;
						}
					}
				}
			} catch (Exception) {
				returnValue = false;
			}
			return returnValue;
		}
		/// <summary>
		/// Handle add site add provider menu item
		/// </summary>
		/// <param name="controlId"></param>
		/// <param name="actionTarget"></param>
		/// <returns></returns>
		private string GetAddSiteAddProviderMenuItems(string controlId, string actionTarget) {
			StringWriter buffer = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(buffer);

			// xmlns="http://schemas.microsoft.com/office/2006/01/customui"
			writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

			AddMenuSeparator(writer, "addsitesep1");
			// The SharePoint entry is always added and uses the same string for both text
			// arguments.
			AddMenuItem(writer, controlId + "-SharePoint", Galsarel.General.Resources.Strings.Label_ProviderFriendlyNameSharePoint, Galsarel.General.Resources.Strings.Label_ProviderFriendlyNameSharePoint, controlId, actionTarget);

			bool isDropboxAllowed = Galsarel.General.Configuration.LocalSettings.Value<bool>("DropboxAllowed", false);
			bool hasDropboxProvider = General.ContentManager.Instance.DoesExistAccountWithProviderName("Dropbox");

			// The second text is chosen in priority order: an existing Dropbox account wins over
			// the not-allowed case.
			string providerFriendlyName = Galsarel.General.Resources.Strings.Label_ProviderFriendlyNameDropbox;
			if (hasDropboxProvider) {
				 providerFriendlyName = General.Resources.Strings.Label_HermesProviderCanOnlyBeUsedOnce;
			} else if (isDropboxAllowed == false) {
				providerFriendlyName = Galsarel.General.Resources.Strings.Label_HermesProviderNotImplemented;
			}

			if (isDropboxAllowed) {
				// When the item is shown, it is enabled only if no Dropbox account exists yet.
				// With an existing account it appears disabled with the once-only text.
				this.AddMenuItem(writer, controlId + "-Dropbox", Galsarel.General.Resources.Strings.Label_ProviderFriendlyNameDropbox, providerFriendlyName, controlId, actionTarget, "", isDropboxAllowed && !hasDropboxProvider);
			}

			writer.WriteEndElement();
			// Flush before reading the buffer so that all the written XML is included in the
			// returned string.
			writer.Flush();

			return buffer.ToString();
		}

	}
}

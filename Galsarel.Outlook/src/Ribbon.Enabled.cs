/*
 * Decides whether a ribbon control is enabled, switching on the control's id and returning a bool.
 * Many ids are simply enabled, and others depend on helper checks of the control's context item.
 * Link, delete and account actions are turned off for Dropbox items. Several cases read shared
 * ContentManager state, such as pending site removals and an item's sync-engine entry. The
 * ChangeItemView case also starts preparing a node's predefined views the first time it is
 * evaluated.
 */
using System;
using System.Linq;
using Galsarel.General.UI;
using Galsarel.General;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General.Interfaces;
using System.Windows.Forms;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Outlook.UI;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes.Interfaces.Enums;
using Galsarel.Metadata;
using Galsarel.Hermes;
using ZenvoLin;

namespace Galsarel.Outlook
{
	/// <summary>
	/// Menu items for outlook
	/// </summary>
	public partial class Ribbon : IRibbonExtensibility
	{
		/// <summary>
		/// Determines if the menu item button is enabled or not.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public bool GetControlEnabled(IRibbonControl control)
		{
			bool bIsValid = false;
			#region Galsarel Menu
			// Ids with this prefix are enabled before the switch, so every variant sharing the
			// prefix gets the same answer.
			if (control.Id.StartsWith("Str_ButtonAttachFromSearch"))
			{
				return true;
			}
			switch (control.Id)
			{
				case "RemoveAccount":
					// Disabled when the context item belongs to Dropbox; the send-link, delete and
					// copy-link cases below use the same rule.
					bIsValid = !IsItemForDropbox(control.Context);
					break;
				case "ButtonCopyFileMailTab":
					bIsValid = IsCopyButtonEnabled(control);
					break;
				case "ButtonCopyFileGalsarelTab":
					bIsValid = IsCopyButtonEnabled(control);
					break;
				case "ButtonMoveFile":
				case "ButtonMoveFile2":
					bIsValid = true;
					break;
				case "ButtonOpenInSharePoint":
					bIsValid = true;
					break;
				case "ButtonSendLinkByMail":
				case "ButtonSendLinkByMail3":
					bIsValid = !IsItemForDropbox(control.Context);
					break;
				case "Delete":
					bIsValid = !IsItemForDropbox(control.Context);
					break;
				case "ButtonCopyLinkToClipboard":
				case "ButtonCopyLinkToClipboard3":
					bIsValid = !IsItemForDropbox(control.Context);
					break;
				case "CopyAttachmentsMailTab":
				case "CopyAttachmentsGalsarelTab":
					bIsValid = IsCopyAttachmentsEnabled(control);
					break;
				case "ChangeView":
					// The `as Folder` cast gives null when the context is not a Folder, so the
					// helper receives null rather than this line throwing.
					bIsValid = IsChangeViewEnabled(control.Context as Folder);
					break;
				case "ButtonGetNextGalsarelTab":
					bIsValid = true;
					break;
				case "SearchHost":
					bIsValid = IsSearchHostEnabled(control.Context as Folder);
					break;
				case "AddNewFolder":
					bIsValid = IsAddNewFolderEnabled(control.Context as Folder);
					break;
				case "ViewInBrowser":
				case "ViewInBrowser2":
					bIsValid = !IsItemForDropbox(control.Context) && IsViewInBrowserEnabled(control.Context as Folder);
					break;
				case "SwitchOfflineProperty":
					// Enabled only while no site is waiting for removal, so a count of zero
					// enables it.
					bIsValid = ContentManager.Instance.PendingRemovedSites.Count <= 0;
					break;

				#region PST
				case "PinOrUnpinLocation":
					// A folder counts as history when it is a Cec stream folder, or when it sits
					// under the streams folder with a parent named after the Recents stream.
					bool bIsHistory = false;
					if (control.Context is Folder)
					{
						Folder pFolder = control.Context as Folder;
						bIsHistory = PSTManager.Instance.IsCecStreamFolder(pFolder) || (IsUnderStreamsFolder(control.Context.EntryID) && pFolder.Parent.Name == Galsarel.General.Resources.Strings.SystemStreamName_Recents);
					}
					// Pinning is refused for history folders and while any site removal is
					// pending.
					bIsValid = ContentManager.Instance.PendingRemovedSites.Count <= 0 && !bIsHistory;
					break;
				case "GoToLocation":
					// Enabled only for items under the streams folder.
					bIsValid = IsUnderStreamsFolder(control.Context.EntryID);
					break;
				case "SyncAccount":
					{
						// Starts as true, so a missing entry, an entry without a sync engine, or
						// an exception all leave the button enabled. With an id of -500001 it is
						// disabled, and with an id of 42 it is enabled.
						bIsValid = true;
						var accountEntryID = control.Context.EntryID;
						try
						{
							if (ContentManager.Instance.Contains(accountEntryID))
							{
								IContentItem item = ContentManager.Instance[accountEntryID];
								if (item != null && item.Contains(StorageTypes.SyncEngine))
								{
									// Enabled only when the sync engine item id is above
									// GroupingFolder (-500000), so not for grouping folders.
									bIsValid = (int)item[StorageTypes.SyncEngine].StoreItemID > (int)SpecialItemId.GroupingFolder;
								}
							}
						}
						catch (System.Exception)
						{
						}
						break;
					}
				case "ChangeItemView":
				case "ChangeItemView2":
					bIsValid = true;
					// On the tab the context is the explorer: its current folder is the one meant.
					var folderEntryID = control.Context is Explorer ? ((Explorer)control.Context).CurrentFolder.EntryID : control.Context.EntryID;
					try
					{
						if (ContentManager.Instance.Contains(folderEntryID))
						{
							IContentItem item = ContentManager.Instance[folderEntryID];
							// Special folders never get the item view command.
							if (item.IsSpecialFolder)
							{
								bIsValid = false;
							}
							else if (item.Contains(StorageTypes.SyncEngine))
							{
								ISyncEngineItem syncItem = item[StorageTypes.SyncEngine] as ISyncEngineItem;
								if (syncItem.StoreItem != null && syncItem.StoreItem.Field != null)
								{
									// The result is a triple. The first value is the support flag,
									// and the second and third must be non-null. The third
									// provides the Prepare call that starts the operation.
									var p = HermesManager.Instance.BehaviorConsultant.supportsHavePredefinedViews(syncItem.StoreItem.Field);
									if (p.first && p.second != null && p.third != null)
									{
										int nodeId = syncItem.StoreItem.Field.getId();

										// The node is marked before Prepare runs, so later enabled
										// queries for the same node do not start a second
										// preparation.
										if (!HermesManager.Instance.IsPreparingViews(nodeId))
										{
											HermesManager.Instance.MarkNodePreparingViews(nodeId, true);
											var op = p.third.Prepare();
											// The new operation's id is tracked as a View_Analyze
											// sync operation.
											HermesManager.Instance.AddToActiveSyncOperations(op.getId(), SyncType.View_Analyze);
										}
									}
								}
							}
						}
					}
					catch (System.Exception)
					{
						// Any failure disables this command, unlike SyncAccount, where a failure
						// leaves its command enabled.
						bIsValid = false;
					}
					break;  
				case "AddNewStream":
					bIsValid = true;
					break;
				case "RemoveStream":
					bIsValid = IsRemoveStreamEnabled(control.Context as Folder);
					break;
				#endregion
				default:
					// Both tag checks and the fallthrough set true, so every unmatched id ends up
					// enabled.
					if (control.Tag == "CopyToSharePointDynamicMenu")
					{
						bIsValid = true;
						break;
					}
					if (control.Tag == "MoveToSharePointDynamicMenu")
					{
						bIsValid = true;
						break;
					}
					bIsValid = true;
					break;
			}
			#endregion
			return bIsValid;
		}
	}
}

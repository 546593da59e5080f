/*
 * Moves Outlook items into per-session subfolders of a PST recovered-items folder and moves them
 * back when an upload is cancelled. Separately, it tracks mail items that were given an upload
 * category so the category can be removed later. One shared instance holds two Hashtables keyed by
 * 32-character GUID session ids, one of RecoveryItem and one of CategorizedItem, and each entry
 * later gets a numeric item id attached as a string. Messenger messages drive the later steps:
 * SET_ID attaches that id, SET_PARENT_ID rewrites it, and CANCEL_UPLOAD_RECOVERY restores and
 * un-categorizes, either by session id or by matching item id or To|CC|Subject hash. A
 * lock-protected skip list lets a cancelled upload suppress the next move of a matching sent mail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Win32;

using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.Outlook.Interfaces;
using Galsarel.Diagnostics.Client;
using Galsarel.Outlook.SendPlusFile;

namespace Galsarel.Outlook.PST
{
	using Outlook = Microsoft.Office.Interop.Outlook;

	public class RecoveryManager
	{
		/// <summary>
		/// Created by the static initializer, so the constructor and its messenger registration run
		/// once, when the class is first touched.
		/// </summary>
		private static RecoveryManager m_singleton = new RecoveryManager();

		/// <summary>
		/// Maps a recovery session id to its RecoveryItem; entries are added only after the item
		/// has been moved, and removed only by DeleteRecoveredItem.
		/// </summary>
		private Hashtable _recoveredItemsList;
		/// <summary>
		/// Maps a session id to its CategorizedItem; only mail items are ever added.
		/// </summary>
		private Hashtable _categorizedItemsList;
		/// <summary>
		/// Holds To|CC|Subject hashes of uploads cancelled while not connected to Exchange; each
		/// entry lets one later sent-mail move be skipped. Read and written only under
		/// _lockSkipNextMoveList.
		/// </summary>
		private List<string> _skipNextMoveList;
		private object _lockSkipNextMoveList;
		/// <summary>
		/// Set to true by MoveToRecoveredItems whenever it goes on to move an item; nothing in this
		/// class sets it back to false.
		/// </summary>
		private bool _isMoveToRecoveredItems;

		#region Singleton

        public static RecoveryManager Instance
        {
            get { return m_singleton; }
        }

		/// <summary>
		/// Callers reach the object through Instance, so every message routed to the MirrorFolder
		/// target arrives at this one handler and these shared tables.
		/// </summary>
		private RecoveryManager()
		{
			_recoveredItemsList = new Hashtable();
			_categorizedItemsList = new Hashtable();
			_skipNextMoveList = new List<string>();
			_lockSkipNextMoveList = new object();
			// CATEGORY_ITEM_COMPLETE is registered, but its case below takes no action.
			ViewMessenger.Register(ViewTarget.MirrorFolder, MessageHandler, ViewMessage.SET_ID, ViewMessage.CANCEL_UPLOAD_RECOVERY,
				ViewMessage.CATEGORY_ITEM_COMPLETE, ViewMessage.SET_PARENT_ID);
		}

		#endregion

		#region Events Methods

		private void MessageHandler(object sender, ViewMessageEventArgs e)
		{
		    ViewMessage message = e.Message;


            switch (message)
            {
                case ViewMessage.SET_ID:
                    if (e.Data is string)
                    {
                        string data = e.Data.ToString();
                        // The payload is "left|right"; the guard needs a non-empty left part and
                        // at least one character after the bar. Example: "ab|1" passes.
                        int divider = data.IndexOf("|");
                        if (divider > 0 && data.Length > divider + 1) 
                        {
                            string recoveryId = data.Substring(0, divider);
                            int hermesItemId = 0;
                            // For "<session id>|42", the entries under that id get HermesItemId
                            // "42"; a non-numeric right part fails TryParse and nothing changes.
                            if (int.TryParse(data.Substring(divider + 1), out hermesItemId))
                            {
                                // The same id is offered to both tables because an id from
                                // MoveToRecoveredItems lives in the recovery table and one from
                                // TrackCategorizedItem lives in the categorized table; each setter
                                // ignores an id it does not hold.
                                this.SetRecoveryItemId(recoveryId, hermesItemId);
                                this.SetCategorizedItemId(recoveryId, hermesItemId);

                            }
                        }
                    }
                    break;
                case ViewMessage.CANCEL_UPLOAD_RECOVERY:
                    if (e.Data is UploadCancelationArgs)
                    {
                        UploadCancelationArgs uploadCancelationArgs = e.Data as UploadCancelationArgs;
                        if (uploadCancelationArgs != null)
                        {
                            // Remembering the hash means a later MoveToRecoveredItems call for a
                            // sent mail with the same To|CC|Subject returns without moving it.
                            if (!SendPlusFileManager.Instance.IsConnectedToExchange())
                            {
                                AddToSkipNextMoveList(uploadCancelationArgs.ItemHash);
                            }

                            IContentItem item = uploadCancelationArgs.Ci;
                            string recoveryId = uploadCancelationArgs.RecoveryId;
                            // Read before choosing a branch, so this lookup runs even when a
                            // recovery id is supplied.
                            string hermesItemId = item[StorageTypes.LocalPST].StoreItemID.ToString();
                            // With a known session id both actions go straight to it; otherwise
                            // each table is searched for an entry whose item id or explicit name
                            // hash matches.
                            if (!string.IsNullOrEmpty(recoveryId))
                            {
                                RestoreRecoveredItem(recoveryId);
                                UncategorizeCategorizedItem(recoveryId);
                            }
                            else
                            {
                                RestoreAssociatedRecoveredItem(hermesItemId, uploadCancelationArgs.ItemHash);
                                UncategorizeAssociatedCategorizedItem(hermesItemId, uploadCancelationArgs.ItemHash);
                            }
                        }
                    }
                    break;

                case ViewMessage.CATEGORY_ITEM_COMPLETE:
                    break;

                case ViewMessage.SET_PARENT_ID:
                    if (e.Data is string)
                    {
                        string data = e.Data.ToString();
                        int divider = data.IndexOf("|");
                        if (divider > 0 && data.Length > divider + 1)
                        {
                            int oldPstId = 0;
                            int newPstId = 0;
                            // A part that fails to parse leaves its value at 0, which the guard
                            // below rejects; for "12|15", every entry in both tables with
                            // HermesItemId "12" becomes "15".
                            int.TryParse(data.Substring(0, divider), out oldPstId);
                            int.TryParse(data.Substring(divider + 1), out newPstId);
                            if (oldPstId > 0 && newPstId > 0)
                            {
                                //upodate tables.
                                this.UpdateRecoveryItemIds(oldPstId, newPstId);
                                this.UpdateCategorizedItemIds(oldPstId, newPstId);
                            }
                        }
                    }
                    break;
            }
        }

		#endregion

		#region Public Recovery Id Methods

		/// <summary>
		/// Item ids are stored as decimal strings, so later matching in UpdateRecoveryItemIds and
		/// RestoreAssociatedRecoveredItem is string equality on that form.
		/// </summary>
		public void SetRecoveryItemId(string recoveryId, int hermesItemId)
		{
			RecoveryItem recoveryItem = GetRecoveryItem(recoveryId);
			if (recoveryItem != null)
			{
				recoveryItem.HermesItemId = hermesItemId.ToString();
			}
		}

        /// <summary>
        /// Rewrites every matching entry, not just the first.
        /// </summary>
        public void UpdateRecoveryItemIds(int oldId, int newId)
        {
            foreach (RecoveryItem ri in _recoveredItemsList.Values)
            {
                if (ri.HermesItemId == oldId.ToString())
                {
                    ri.HermesItemId = newId.ToString();
                }
            }
        }

		/// <summary>
		/// Recreates the list if it is null and ignores duplicates, so adding one hash twice still
		/// allows only a single skip.
		/// </summary>
		public void AddToSkipNextMoveList(string explicitNameHash)
		{
			lock (_lockSkipNextMoveList)
			{
				if (_skipNextMoveList == null)
				{
					_skipNextMoveList = new List<string>();
				}

				if (!_skipNextMoveList.Contains(explicitNameHash))
				{
					_skipNextMoveList.Add(explicitNameHash);
				}
			}
		}

		/// <summary>
		/// Consumes the hash: returns true at most once per successful add, then false until the
		/// hash is added again.
		/// </summary>
		public bool PopSkipNextMoveList(string explicitNameHash)
		{
			bool result = false;
			lock (_lockSkipNextMoveList)
			{
				if (_skipNextMoveList != null && _skipNextMoveList.Contains(explicitNameHash))
				{
					result = true;
					_skipNextMoveList.Remove(explicitNameHash);
				}
			}

			return result;
		}

		#endregion

		#region Recovery methods

		public bool IsMoveToRecoveredItems
		{
			get
			{
				return _isMoveToRecoveredItems;
			}

			set
			{
				_isMoveToRecoveredItems = value;
			}
		}

		public string MoveToRecoveredItems(object outlookEntity, bool makeExplicitNameHash)
		{
			// The "N" format gives 32 hex digits without dashes; this id names the subfolder and
			// keys the table, and it is returned even when no recovered-items folder exists, in
			// which case nothing is moved or tracked.
			string recoveryId = System.Guid.NewGuid().ToString("N");

			Outlook.Folder recoveredItemsFolder = PSTManager.Instance.RecoveredItemsFolder;
			if (recoveredItemsFolder != null)
			{
				// Built before the move so it records the original folder's store and entry ids;
				// for a type other than mail, meeting or document item the constructor throws
				// before anything is created.
				RecoveryItem recoveryItem = new RecoveryItem(recoveryId, outlookEntity);
				// The hash is built for every mail item, regardless of makeExplicitNameHash,
				// because the skip-list check below needs it; To "T", an empty CC and Subject "S"
				// give "T||S".
				string explicitNameHash = string.Empty; //Will only make valid hash for email items.
				if (outlookEntity is Outlook.MailItem)
				{
					explicitNameHash += (outlookEntity as Outlook.MailItem).To;
					explicitNameHash += "|";
					explicitNameHash += (outlookEntity as Outlook.MailItem).CC;
					explicitNameHash += "|";
					explicitNameHash += (outlookEntity as Outlook.MailItem).Subject;
				}

                Outlook.NameSpace outlookNamespace = HostAddIn.GetMapiSession();
                // Because of && short-circuiting, a skip entry is consumed only when the item is a
                // mail in the default Sent Mail folder; the early return leaves the item in place
                // and untracked.
                if(outlookEntity is Outlook.MailItem &&
                   (outlookEntity as Outlook.MailItem).Parent is Outlook.Folder &&
                   ((outlookEntity as Outlook.MailItem).Parent as Outlook.Folder).EntryID ==
                   outlookNamespace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderSentMail).EntryID &&
                   PopSkipNextMoveList(explicitNameHash))
                {
                    return recoveryId;
                }

                //If recovery ID is null, something went wrong
                if (recoveryId != null)
                {
                    IsMoveToRecoveredItems = true;
                }

				// Each move gets its own subfolder named by the session id, which is how
				// GetContainerFolder later finds it.
				Outlook.Folder newFolder = recoveredItemsFolder.Folders.Add(recoveryId) as Outlook.Folder;
				MoveToFolder(outlookEntity, newFolder);
				// Only the first item of the freshly created folder is read, and its entry id is
				// taken after the move because RestoreRecoveredItem looks the item up in the
				// recovered-items store.
				foreach (object obj in newFolder.Items)
				{
					recoveryItem.RecoveryEntryId = GetEntryId(obj);
					if (makeExplicitNameHash && outlookEntity is Outlook.MailItem)
					{
						recoveryItem.ExplicitNameHash = explicitNameHash;
					}
					break;
				}
				// Hashtable.Add throws on a duplicate key, which a fresh GUID per call avoids.
				_recoveredItemsList.Add(recoveryId, recoveryItem);				
			}

			return recoveryId;
		}

        /// <summary>
        /// Stops at the first match in Hashtable enumeration order, which is unspecified; a hash
        /// match counts only when the stored hash is non-empty, so an empty stored hash never
        /// matches an empty argument.
        /// </summary>
        public void RestoreAssociatedRecoveredItem(string hermesItemId, string explicitNameHash)
        {
			//Get the recovery session id that goes with this item and call restore.
			string recoveryId = string.Empty;
			foreach (RecoveryItem ri in _recoveredItemsList.Values)
			{
				if (ri.HermesItemId == hermesItemId || (!string.IsNullOrEmpty(ri.ExplicitNameHash) && ri.ExplicitNameHash == explicitNameHash))
				{
					recoveryId = ri.RecoverySessionId;
					break;
				}
			}

            if (!string.IsNullOrEmpty(recoveryId))
            {
                this.RestoreRecoveredItem(recoveryId);
            }
        }

		/// <summary>
		/// Does nothing when the id is empty or unknown, the recovered-items folder is missing, or
		/// any stored id is null; in those cases, and when a COMException is caught, the entry
		/// stays in the table.
		/// </summary>
		public void RestoreRecoveredItem(string recoveryId)
		{
			if (!string.IsNullOrEmpty(recoveryId))
			{
				RecoveryItem recoveryItem = GetRecoveryItem(recoveryId); //see if we have an object at this session ID
				if (recoveryItem != null)
				{
					Outlook.Folder recoveredItemsFolder = PSTManager.Instance.RecoveredItemsFolder;
					if (recoveredItemsFolder != null)
					{
                        try
                        {
                            Outlook.NameSpace outlookNamespace = HostAddIn.GetMapiSession();
                            //Just in case the PST was deleted or moved while the uploader is running, make sure this reference is valid before doing the rest of the moving.
                            //Unknown behavior may result otherwise.
                            if (outlookNamespace != null && recoveredItemsFolder.StoreID != null &&
                                recoveryItem.RecoveryEntryId != null && recoveryItem.OriginalParentEntryId != null &&
                                recoveryItem.OriginalStoreId != null)
                            {
                                Outlook.Folder recoveryContainer = GetContainerFolder(recoveryItem);
                                object movingObject = outlookNamespace.GetItemFromID(recoveryItem.RecoveryEntryId,
                                    recoveredItemsFolder.StoreID);
                                Outlook.Folder destinationFolder =
                                    outlookNamespace.GetFolderFromID(recoveryItem.OriginalParentEntryId,
                                        recoveryItem.OriginalStoreId) as Outlook.Folder;

                                //At this point, if either the 
                                //A) movingObject is null
                                //B) movingObject is not a MailItem, MeetingItem or DocumentItem
                                //C) parentFolder is not a valid folder.
                                //Then we should skip the below and go straight to deleting the recovery item.

                                if (movingObject != null &&
                                    (movingObject is Outlook.MailItem || movingObject is Outlook.MeetingItem ||
                                     movingObject is Outlook.DocumentItem) &&
                                    destinationFolder != null &&
                                    (recoveryContainer != null))
                                {

                                    //If we are dealing with a file via email, set its BillingInformation back to blank and
                                    //move it to the sent items folder.  
                                    if (movingObject is Outlook.MailItem)
                                    {
                                        // Mail tagged "FileViaEngage" goes to Sent Mail with the
                                        // tag cleared, instead of to its original folder.
                                        Outlook.MailItem movingMailItem = movingObject as Outlook.MailItem;
                                        if (null != movingMailItem.BillingInformation &&
                                            movingMailItem.BillingInformation.Equals("FileViaEngage"))
                                        {
                                            movingMailItem.BillingInformation = "";
                                            destinationFolder =
                                                outlookNamespace.GetDefaultFolder(Outlook.OlDefaultFolders
                                                    .olFolderSentMail) as Outlook.Folder;
                                        }
                                    }

                                    // Checked again because the Sent Mail lookup above is cast
                                    // with as and may yield null; the entry is deleted only after
                                    // the move call returns.
                                    if (destinationFolder != null)
                                    {
                                        MoveToFolder(movingObject, destinationFolder);
                                        //Now we just need to delete this recovery item...
                                        DeleteRecoveredItem(recoveryId);
                                    }
                                }
                            }
                        }
#pragma warning disable 618
                        catch (System.Runtime.InteropServices.COMException)
#pragma warning restore 618
                        {
                        }
                    }
				}
			}
		}

		public void DeleteRecoveredItem(string recoveryId)
		{
			if (string.IsNullOrEmpty(recoveryId))
			{
				LoggingManager.Instance.Error("DeleteRecoveredItem ID for item to recover cannot be null or empty");
				return;
			}

			RecoveryItem recoveryItem = GetRecoveryItem(recoveryId);
			// GetContainerFolder returns null for a null item, so this call needs no guard of its
			// own.
			Outlook.Folder recoveryContainer = GetContainerFolder(recoveryItem);
			

			// The table entry is removed whenever both are found, even if deleting the folder
			// threw, since exceptions from either Delete call are discarded; if no container
			// folder exists, the entry stays tracked.
			if (recoveryItem != null && recoveryContainer != null)
			{
				try
				{
					recoveryContainer.Delete(); //This will throw an exception the first time.
					recoveryContainer.Delete(); //All other tries delete the folder.
				}
                catch (Exception)
				{
				}
				_recoveredItemsList.Remove(recoveryId);
			}
		}

		/// <summary>
		/// Scans every subfolder of the recovered-items folder and keeps the last one whose name
		/// equals the session id; returns null for a null item or no match.
		/// </summary>
		private Outlook.Folder GetContainerFolder(RecoveryItem recoveryItem)
		{
			Outlook.Folder containerFolder = null;
			if (recoveryItem != null)
			{
				foreach (Outlook.Folder f in PSTManager.Instance.RecoveredItemsFolder.Folders)
				{
					if (f.Name == recoveryItem.RecoverySessionId)
					{
						containerFolder = f;
					}
				}
			}
			return containerFolder;
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing.
		/// </summary>
		private RecoveryItem GetRecoveryItem(string recoveryId)
		{
			RecoveryItem recoveryItem = null;
			if (_recoveredItemsList.ContainsKey(recoveryId))
			{
				recoveryItem = (RecoveryItem)_recoveredItemsList[recoveryId];
			}
			return recoveryItem;
		}

		/// <summary>
		/// Logs and returns for a null item or folder, but throws NotImplementedException for any
		/// type other than mail, meeting or document item.
		/// </summary>
		private void MoveToFolder(object outlookEntity, Outlook.Folder newFolder)
		{
			if (outlookEntity == null)
			{
				LoggingManager.Instance.Error("MoveToFolder - object to move cannot be null.");
				return;
			}

			if (newFolder == null)
			{
				LoggingManager.Instance.Error("MoveToFolder - target folder cannot be null.");
				return;
			}

			if (outlookEntity is Outlook._MailItem)
			{
				(outlookEntity as Outlook._MailItem).Move(newFolder);
			}
			else if (outlookEntity is Outlook._MeetingItem)
			{
				(outlookEntity as Outlook._MeetingItem).Move(newFolder);
			}
			else if (outlookEntity is Outlook._DocumentItem)
			{
				(outlookEntity as Outlook._DocumentItem).Move(newFolder);
			}
			else
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Supports the same three item types as MoveToFolder and throws for any other.
		/// </summary>
		private string GetEntryId(object outlookEntity)
		{
			string entryId = string.Empty;
			if (outlookEntity is Outlook._MailItem)
			{
				entryId = (outlookEntity as Outlook._MailItem).EntryID;
			}
			else if (outlookEntity is Outlook._MeetingItem)
			{
				entryId = (outlookEntity as Outlook._MeetingItem).EntryID;
			}
			else if (outlookEntity is Outlook._DocumentItem)
			{
				entryId = (outlookEntity as Outlook._DocumentItem).EntryID;
			}
			else
			{
				throw new NotImplementedException();
			}

			return entryId;
		}

		#endregion

		#region Public Categorized Methods

		//Returns the session Id used to track it for later use with the CategorizeItemComplete.
		public string TrackCategorizedItem(object outlookEntity, string itemId, bool makeExplicitNameHash)
		{
			//Generate a session Id to track this categories item across processes.
			string sessionId = System.Guid.NewGuid().ToString("N");
			// Only a mail item is stored; for any other entity the returned session id refers to
			// nothing, and later un-categorize calls with it do nothing.
			CategorizedItem categorizedItem = new CategorizedItem(sessionId);

			//Identify if we can track different types of entities.  For now, we can only track email items.
			if (outlookEntity is Outlook.MailItem)
			{
				Outlook.MailItem item = outlookEntity as Outlook.MailItem;
				// This entry id is what UncategorizeCategorizedItem later passes to GetItemFromID.
				categorizedItem.OriginalEntryId = item.EntryID;

				if (makeExplicitNameHash)
				{
					// Uses the same To|CC|Subject format as MoveToRecoveredItems, so one
					// cancellation hash can match entries in both tables.
					string explicitNameHash = (outlookEntity as Outlook.MailItem).To;
					explicitNameHash += "|";
					explicitNameHash += (outlookEntity as Outlook.MailItem).CC;
					explicitNameHash += "|";
					explicitNameHash += (outlookEntity as Outlook.MailItem).Subject;
					categorizedItem.ExplicitNameHash = explicitNameHash;
				}

				_categorizedItemsList.Add(sessionId, categorizedItem);
			}

			return sessionId;
		}

		/// <summary>
		/// Ignores ids not in the categorized table.
		/// </summary>
		public void SetCategorizedItemId(string recoveryId, int hermesItemId)
		{
			if (_categorizedItemsList.ContainsKey(recoveryId))
			{
				CategorizedItem item = (CategorizedItem)_categorizedItemsList[recoveryId];
				if (item != null)
				{
					item.HermesItemId = hermesItemId.ToString();
				}
			}
		}

        /// <summary>
        /// Mirrors UpdateRecoveryItemIds for the categorized table, rewriting every entry whose id
        /// string equals the old one.
        /// </summary>
        public void UpdateCategorizedItemIds(int oldId, int newId)
        {
            foreach (CategorizedItem ci in _categorizedItemsList.Values)
            {
                if (ci.HermesItemId == oldId.ToString())
                {
                    ci.HermesItemId = newId.ToString();
                }
            }
        }

		public void UncategorizeAssociatedCategorizedItem(string hermesItemId, string explicitNameHash)
        {
			//Get the categorize session id that goes with this item and call un-categorize.
			string categorizeSessionId = string.Empty;
			// Unlike RestoreAssociatedRecoveredItem, this loop has no break, so when several
			// entries match, only the last one in enumeration order is un-categorized.
			foreach (CategorizedItem i in _categorizedItemsList.Values)
			{
				if (i.HermesItemId == hermesItemId || (!string.IsNullOrEmpty(i.ExplicitNameHash) && i.ExplicitNameHash == explicitNameHash))
				{
					categorizeSessionId = i.SessionId;
				}
			}

			if (!string.IsNullOrEmpty(categorizeSessionId))
			{
				this.UncategorizeCategorizedItem(categorizeSessionId);
			}
         }

		public void UncategorizeCategorizedItem(string sessionId)
		{
			if (!string.IsNullOrEmpty(sessionId))
			{
				//Get the outlook entity that goes with this session Id.
				string entryID = string.Empty;
				if (_categorizedItemsList.Contains(sessionId))
				{
					entryID = ((CategorizedItem)_categorizedItemsList[sessionId]).OriginalEntryId;
					
					if (entryID != string.Empty)
					{
						try
						{
							// Type.Missing omits the optional store id argument.
							object entity = HostAddIn.GetMapiSession().GetItemFromID(entryID, Type.Missing);
							if (entity is Outlook.MailItem)
							{
                                #region Un-categorize
                                // Tracking ends only after the category is removed from a mail
                                // item; if the entity is not a mail item or a COMException is
                                // caught, the entry stays in the table.
                                OutlookCategories.RemoveCategory(entity as Outlook.MailItem, OutlookCategories.UploadedCategory);
								//Remove the item from the categorized items list.  We don't need to track it anymore.
								UntrackCategorizedItem(sessionId);
                                #endregion
                            }
						}
                        #pragma warning disable 618
                        catch (System.Runtime.InteropServices.COMException)
                        #pragma warning restore 618
                        {
                        }
					}
				}
			}
		}

        //Removes the specified session Id from the list of items
        //we are watching to un-categorize.
        public void UntrackCategorizedItem(string sessionId)
        {
            // Null or empty ids are skipped, and removing a key the Hashtable does not hold
            // changes nothing.
            if (!string.IsNullOrEmpty(sessionId))
            {
                _categorizedItemsList.Remove(sessionId);
            }
        }

		#endregion
	}

	/// <summary>
	/// Records where an item was moved from and where it now sits; HermesItemId and
	/// ExplicitNameHash are filled in later and used for matching on cancellation.
	/// </summary>
	public class RecoveryItem
	{
		public RecoveryItem(string sessionId, object outlookEntity)
		{
			this.RecoverySessionId = sessionId;

			Outlook.Folder parentFolder = null;
			if (outlookEntity is Outlook._MailItem)
			{
				parentFolder = (outlookEntity as Outlook._MailItem).Parent as Outlook.Folder;
			}
			else if (outlookEntity is Outlook._MeetingItem)
			{
				parentFolder = (outlookEntity as Outlook._MeetingItem).Parent as Outlook.Folder;
			}
			else if (outlookEntity is Outlook._DocumentItem)
			{
				parentFolder = (outlookEntity as Outlook._DocumentItem).Parent as Outlook.Folder;
			}
			else
			{
				throw new NotImplementedException();
			}

			// If the parent is not an Outlook.Folder, the original ids stay null and
			// RestoreRecoveredItem will not move the item back.
			if (parentFolder != null)
			{ 
				this.OriginalStoreId = parentFolder.StoreID;
				this.OriginalParentEntryId = parentFolder.EntryID;
			}
		}

		public string RecoverySessionId { get; set; }
		public string RecoveryEntryId { get; set; }
		public string OriginalStoreId { get; set; }
		public string OriginalParentEntryId { get; set; }
		public string HermesItemId { get; set; }
		public string ExplicitNameHash { get; set; }
	}

	/// <summary>
	/// Tracks one categorized mail by its original entry id; it holds no folder data because
	/// un-categorizing leaves the item where it is.
	/// </summary>
	public class CategorizedItem
	{
		public CategorizedItem(string sessionId)
		{
			this.SessionId = sessionId;
		}

		public string SessionId { get; set; }
		public string OriginalEntryId { get; set; }
		public string HermesItemId { get; set; }
		public string ExplicitNameHash { get; set; }
	}
}

/*
 * Intercepts item moves across the Outlook session and diverts those whose target folder is inside
 * the add-in's PST. Moves into a PST folder that ContentManager tracks are turned into uploads:
 * the target store's add-item check runs first, then the item goes to UploadManager and Outlook's
 * own move is cancelled. Moves to other folders, including untracked PST folders, proceed
 * normally.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml.XPath;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Upload;
using Galsarel.Outlook.Utilities;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using ZenvoLin;
using Microsoft.Office.Interop.Outlook;

using Exception = System.Exception;
using Galsarel.General.Configuration;
using Type = System.Type;
using System.Linq;

namespace Galsarel.Outlook.EventHandlers
{
    /// <summary>
    /// Intercepts a session.
    /// </summary>
    public class SessionEventHandlers : SessionEventHandlerBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">Outlook session.</param>
        public SessionEventHandlers(NameSpace session) : base(session) { }

        #endregion

        #region Protected / Private Methods

        /// <summary>
        /// Called before an item is moved, verifies that the item being moved is into a Galsarel
        /// PST Data file for uploading. If so, uploads and collaborates the item into teamsite.
        /// </summary>
        protected override void Folder_BeforeItemMove(object Item, MAPIFolder MoveTo, ref bool Cancel)
        {
            // Moves whose target lies outside the PST return here without touching Cancel, so
            // Outlook performs them unchanged.
            if (!PSTManager.Instance.IsInGalsarelPst((Folder)MoveTo))
            {
                return;
            }

            string parentEntryId = "";
            OutlookItemUtility.GetParentID(Item, out parentEntryId);
            // An empty parent ID is logged as "Unknown" rather than looking up a folder.
            string folderName = parentEntryId == "" ? "Unknown" : m_session.GetFolderFromID(parentEntryId, Type.Missing).Name;
            LoggingManager.Instance.Debug(DebugTags.OutlookEvents, "Folder'{0}' BeforeItemMove '{1}' to '{2}'", folderName, GetItemName(Item), MoveTo.Name);

            // A PST folder with no content item is not diverted; the move goes ahead as usual.
            if (ContentManager.Instance.Contains(MoveTo.EntryID))
            {
                var ci = ContentManager.Instance[MoveTo.EntryID];
                var engineItem = ci?[StorageTypes.File] as SyncEngineItem;
                var storeItem = engineItem != null ? engineItem.StoreItem : null;
                // A null content item, engine item, store item or field leaves addItemsCheck null,
                // which allows the upload below.
                SupportsCanAddItemsTo addItemsCheck = storeItem?.Field != null
                                                            ? HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(storeItem.Field)
                                                            : null;

                // The drop is refused only when the check's first is true and its second is null.
                if (addItemsCheck != null && addItemsCheck.first && addItemsCheck.second == null)
                {
                    ViewMessenger.Broadcast(ViewMessage.AddInItemDropFailure, ViewTarget.OutlookExplorer);
                    Cancel = true;
                    return;
                }

                UploadManager.Instance.UploadSelector(new object[] { Item }, ci, false);
                // Cancelling after handing the item to the upload stops Outlook from also moving
                // it.
                Cancel = true;
            }
        }

        #endregion Protected / Private Methods
    }
}

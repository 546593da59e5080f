/*
 * Listens to the upload manager's pending-upload queue, with Connect attaching two handlers and
 * Disconnect removing them. A new upload batch is only logged. When a batch becomes empty, the
 * name-conflict actions that SyncEngineManager saved under that batch's Guid are also deleted.
 */
using System;
using System.Collections.Generic;
using Galsarel.Hermes;
using Galsarel.General.Interfaces;
using Galsarel.General.Utilities;
using Galsarel.Outlook.Upload;
using Galsarel.Diagnostics.Client;
namespace Galsarel.AddIn
{
	public class UploadManagerEventHandlers : ObserverEventHandlers
	{
		#region Connect/Disconnect
		public override void Connect()
		{
			UploadManager.Instance.PendingUploads.NewUpload += new EventHandler<Guid>(NewUploadBatch_Notification);
			UploadManager.Instance.PendingUploads.UploadBatchEmpty += new EventHandler<Guid>(EmptyUploadBatch_Notification);
		}
		public override void Disconnect()
		{
			UploadManager.Instance.PendingUploads.NewUpload -= new EventHandler<Guid>(NewUploadBatch_Notification);
			UploadManager.Instance.PendingUploads.UploadBatchEmpty -= new EventHandler<Guid>(EmptyUploadBatch_Notification);
		}
		#endregion

		#region Events
		
		private void NewUploadBatch_Notification(object sender, Guid id)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_UPLOAD_MANAGER, "NewUploadBatch_Notification");
		}

		private void EmptyUploadBatch_Notification(object sender, Guid id)
		{
			LoggingManager.Instance.Debug(DebugTags.DEBUG_SYNC_ENGINE, "EmptyUploadBatch_Notification");
			// The Guid from the event is the key, so any actions saved for that batch are
			// discarded once it has no pending uploads.
			SyncEngineManager.Instance.SavedNameConflictActions.Remove(id);
		}

		#endregion
	}
}

using System.Collections.Generic;
using Galsarel.Direct.Hermes;
using Galsarel.Direct.SharePoint;
using Galsarel.General.Messenger;
using ZenvoLin;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The members the Outlook part calls.
    /// </summary>
    public partial class HermesManager
    {
        /// <summary>
        /// The change token of the item's SharePoint list is blanked when it is past its time limit
        /// or SharePoint no longer accepts it, so that the engine fetches the item afresh; the item
        /// is then read again into the ref. An item with no list token stays as it is.
        /// </summary>
        public void ClearChangeTokenIfInvalid(ref IItem item)
        {
            int listId;
            string token = HermesDirect.Instance.GetSyncTokenForParentList(item.getId(), out listId);
            if (string.IsNullOrEmpty(token))
            {
                return;
            }
            string listGuid = HermesDirect.Instance.GetListGuid(listId);
            string siteUrl = HermesDirect.Instance.GetSyncSiteRemoteUrl(listId);
            if (!SharePointDirect.Instance.IsSharePointChangeTokenValidByTimeLimit(siteUrl, listGuid, token) || !SharePointDirect.Instance.IsSharePointChangeTokenValid(siteUrl, listGuid, token))
            {
                HermesDirect.Instance.DeleteSyncTokenForItem(listId);
                item = LoadItemById(item.getId());
            }
        }

        /// <summary>The operations of the prepares started, until the engine reports their end.</summary>
        private readonly HashSet<int> m_prepareOperationIds = new HashSet<int>();

        /// <summary>
        /// Starts the engine's preparation of a location for adding items, where the engine asks
        /// for one. Its end (complete, failed or cancelled) is broadcast as
        /// PreparingLocationForUploadCompleted.
        /// </summary>
        public void StartPrepareLocationForUpload(IItem item, bool sendIntermediateUpdates)
        {
            IPrepare prepare = BehaviorConsultant.supportsCanAddItemsTo(item).third;
            if (prepare != null)
            {
                // The engine may report the end before Prepare returns: the report waits for the id.
                lock (m_prepareOperationIds)
                {
                    IOperation operation = prepare.Prepare();
                    if (operation != null)
                    {
                        SyncOperationsToTrack.Add(operation);
                        m_prepareOperationIds.Add(operation.getId());
                    }
                }
            }
        }

        /// <summary>
        /// The engine reports a prepare's end as the completion, error or cancel of its sync operation.
        /// </summary>
        private void SyncObserver_PrepareEnded(object sender, ISyncAccountNotification e)
        {
            IOperation operation = e.getOperation();
            lock (m_prepareOperationIds)
            {
                if (operation == null || !m_prepareOperationIds.Remove(operation.getId()))
                    return;
            }
            ViewMessenger.Broadcast(ViewMessage.PreparingLocationForUploadCompleted);
        }
    }
}

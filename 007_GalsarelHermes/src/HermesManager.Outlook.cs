using Galsarel.Direct.Hermes;
using Galsarel.Direct.SharePoint;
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

        /// <summary>
        /// Starts the engine's preparation of a location for adding items, where the engine asks
        /// for one.
        /// </summary>
        public void StartPrepareLocationForUpload(IItem item, bool sendIntermediateUpdates)
        {
            IPrepare prepare = BehaviorConsultant.supportsCanAddItemsTo(item).third;
            if (prepare != null)
            {
                IOperation operation = prepare.Prepare();
                if (operation != null)
                {
                    SyncOperationsToTrack.Add(operation);
                }
            }
        }
    }
}

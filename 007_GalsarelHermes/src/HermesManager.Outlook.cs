using ZenvoLin;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The members the Outlook part calls.
    /// </summary>
    public partial class HermesManager
    {
        /// <summary>
        /// The engine's items hold no change token of their own here, so there is none to find
        /// invalid: the item stays as it is.
        /// </summary>
        public void ClearChangeTokenIfInvalid(ref IItem item)
        {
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

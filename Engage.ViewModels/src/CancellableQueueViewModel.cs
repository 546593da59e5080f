using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoLin;

namespace Engage.ViewModels
{    
    /// <summary>
    /// Provides a queue for displaying and automatically updating a cancellable queue
    /// </summary>
    public class CancellableQueueViewModel
    {
        /// <summary>
        /// Maintains a collection of cancellation tokens
        /// </summary>
        readonly Dictionary<int, ICancellable> m_cancellationTokens = new Dictionary<int, ICancellable>();

        /// <summary>
        /// Maintains a collection of completion handlers
        /// </summary>
        readonly Dictionary<int, Action> m_completionHandlers = new Dictionary<int, Action>();

        /// <summary>
        /// Maintains a collection of observed items
        /// </summary>
        readonly Dictionary<int, IItem> m_completionListeners = new Dictionary<int, IItem>();

        /// <summary>
        /// Maintains a collection of item start times
        /// </summary>
        readonly Dictionary<int, DateTime> m_itemStartTimes = new Dictionary<int, DateTime>();

        /// <summary>
        /// Triggered when the last item is removed - no items remaining in the CancellableQueue
        /// </summary>
        public event EventHandler NoItemsRemaining;

        /// <summary>
        /// Adds an item to the CancellableQueue monitor using its id and adds it's cancellation token
        /// </summary>
        /// <param name="itemId">The id of the item</param>
        /// <param name="token">The cancellation token to register for this item</param>
        public void AddCancellationToken(int itemId, ICancellable token)
        {
            // Registering an id again resets its start time and replaces its token.
            m_itemStartTimes[itemId] = DateTime.Now;
            m_cancellationTokens[itemId] = token;
        }

        /// <summary>
        /// Adds a completion handler for an item using its id
        /// </summary>
        /// <param name="itemId">The id of the item</param>
        /// <param name="onComplete">The action/completion handler to register for this item</param>
        public void AddCompletionhandler(int itemId, Action onComplete)
        {
            m_completionHandlers[itemId] = onComplete;
        }

        /// <summary>
        /// Adds an observer for an item using its id
        /// </summary>
        /// <param name="itemId">The id of the item</param>
        /// <param name="item">The item to observe</param>
        public void AddObserver(int itemId, IItem item)
        {
            m_completionListeners[itemId] = item;
        }

        /// <summary>
        /// Calls the item's cancellation handler when the item is cancelled
        /// </summary>
        /// <param name="itemId">The id of the item to be cancelled</param>
        public void CancelQueuedItem(int itemId)
        {
            // Unknown ids cancel nothing but still run the empty check. With no tokens registered,
            // the event fires anyway.
            if (m_cancellationTokens.ContainsKey(itemId))
            {
                m_cancellationTokens[itemId].cancel();
            }

            CheckAllComplete();
        }

        /// <summary>
        /// Invokes the completion handler registered for an item
        /// </summary>
        /// <param name="itemId">The item's id</param>
        public void CompleteQueuedItem(int itemId)
        {
            // The handler stays registered, so completing the same id again runs it again. The
            // empty check runs only when a handler was registered.
            if (m_completionHandlers.ContainsKey(itemId))
            {
                Action onComplete = m_completionHandlers[itemId];

                if (onComplete != null)
                {
                    onComplete();
                }

                CheckAllComplete();
            }
        }


        /// <summary>
        /// Returns true if the item using the given id has a completion listener associated
        /// </summary>
        /// <param name="itemId">The item's id</param>
        public bool CanQueuedItemComplete(int itemId)
        {
            // Registering an observer through AddObserver is the only thing that makes this true.
            return m_completionListeners.ContainsKey(itemId);
        }

        /// <summary>
        /// Retrieves the duration of a particular queued item using its id
        /// </summary>
        /// <param name="itemId">The item's id</param>
        public double GetQueuedItemDuration(int itemId = -1)
        {
            // With -1, the first key in dictionary enumeration order is used. That order is not
            // defined as insertion order. Any other id must have been passed to
            // AddCancellationToken, because the indexer throws for unknown keys.
            if(itemId == -1 && m_itemStartTimes.Count > 0)
            {
                itemId = m_itemStartTimes.Keys.FirstOrDefault();
            }

            if (itemId == -1)
                return 0.0;


            // Returns elapsed seconds, e.g. 90.0 for an item started a minute and a half ago.
            return (DateTime.Now - m_itemStartTimes[itemId]).TotalSeconds;
        }

        /// <summary>
        /// Removes a queued item and returns the display name for the queued item
        /// </summary>
        /// <param name="itemId">The item's id</param>
        public string OnQueuedItemCancel(int itemId)
        {
            string itemDisplayName = GetItemDisplayName(itemId);

            // An item with no matching observer, or with an empty name, keeps all its entries.
            if (!string.IsNullOrEmpty(itemDisplayName))
            {
                RemoveEntry(itemId);
            }
            return itemDisplayName;
        }

        /// <summary>
        /// Removes a queued item and returns the display name for the queued item
        /// </summary>
        /// <param name="itemId">The item's id</param>
        public string OnQueuedItemError(int itemId)
        {
            string itemDisplayName = GetItemDisplayName(itemId);

            if (!string.IsNullOrEmpty(itemDisplayName))
            {
                RemoveEntry(itemId);
            }

            return itemDisplayName;
        }

        /// <summary>
        /// Gets the display name of the queued item
        /// </summary>
        /// <param name="itemId">The id of the desired item</param>
        private string GetItemDisplayName(int itemId)
        {
            string itemDisplayName = string.Empty;

            // Fetch item display name from id
            foreach (var item in m_completionListeners.Values)
            {
                // Matches on the item's own id rather than the dictionary key.
                if (item.getId() == itemId)
                {
                    itemDisplayName = item.getDisplayName().std_str();
                    break;
                }
            }
            return itemDisplayName;
        }

        /// <summary>
        /// Cancels all the items in the CancellableQueue, clearing the entire queue
        /// </summary>
        public void CancelAll()
        {
            // Start times are left in place, and the event is not raised here.
            foreach (KeyValuePair<int, ICancellable> kvp in m_cancellationTokens)
            {
                kvp.Value.cancel();
            }

            m_cancellationTokens.Clear();
            m_completionHandlers.Clear();
            m_completionListeners.Clear();
        }

        /// <summary>
        /// Removes all handlers associated with a particular item using its id
        /// </summary>
        /// <param name="itemId">The id of the item to removed all associated handlers</param>
        public void RemoveEntry(int itemId)
        {            
            // Start times are not removed here, so GetQueuedItemDuration still works for the id
            // afterwards.
            if (m_cancellationTokens.ContainsKey(itemId))
            {
                m_cancellationTokens.Remove(itemId);
            }

            if (m_completionHandlers.ContainsKey(itemId))
            {
                m_completionHandlers.Remove(itemId);
            }

            if (m_completionListeners.ContainsKey(itemId))
            {
                m_completionListeners.Remove(itemId);
            }

            CheckAllComplete();
        }

        /// <summary>
        /// Checks if the cancellable queue is empty and will raise the no items remaining event
        /// </summary>
        private void CheckAllComplete()
        {
            // Only cancellation tokens count. Items that have only a handler or an observer do not
            // stop the event.
            if (m_cancellationTokens.Count < 1)
            {
                RaiseNoItemsRemaining();
            }
        }

        /// <summary>
        /// Fires the no items remaining event.
        /// </summary>
        private void RaiseNoItemsRemaining()
        {
            // With no subscribers, nothing happens.
            if (NoItemsRemaining != null)
            {
                NoItemsRemaining(this, EventArgs.Empty);
            }
        }
    }
}

/*
 * Keeps one shared, process-wide cache from integer item IDs to view-list definition strings, with
 * all dictionary access serialized on _lock. MakeItemViewDefinitionForCache builds one
 * tab-separated line for such a definition. A separate flag and start time let one caller open a
 * wait period with SetWaitSemaphore(false). Others then spin in WaitForSemaphoreTrue until the
 * flag is true again or the timeout passes. Those members do not take the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Galsarel.General.Utilities
{
    public class ItemViewCacheManager
    {
        Dictionary<int, string> _dictionary;

        /// <summary>
        /// Instance.
        /// </summary>
        public static ItemViewCacheManager Instance { get { return m_singleton; } }

        private object _lock = new object();
        /// <summary>
        /// Timeouts count from this value, not from the call to WaitForSemaphoreTrue. For example,
        /// if the flag is cleared at time T and a 10-second wait starts at T+4, the wait ends by
        /// about T+10.
        /// </summary>
        private DateTime _dtSemaphoreStart = DateTime.Now;
        /// <summary>
        /// The flag starts true, so waits return at once until someone clears it.
        /// </summary>
        private bool _sem = true;

        // Static singleton instance.
        private static ItemViewCacheManager m_singleton = new ItemViewCacheManager();

        /// <summary>
        /// Private constructor.
        /// </summary>
        private ItemViewCacheManager()
        {
            _dictionary = new Dictionary<int, string>();
        }

        public void AddItemViewList(int itemId, string viewListDefinition)
        {
            lock (_lock)
            {
                // New IDs are added and existing ones are overwritten, so the last definition
                // stored wins.
                if (_dictionary.ContainsKey(itemId) == false)
                {
                    _dictionary.Add(itemId, viewListDefinition);
                }
                else
                {
                    _dictionary[itemId] = viewListDefinition;
                }
            }
        }

        public string GetItemViewList(int itemId)
        {
            // A missing ID returns an empty string, which cannot be told apart from an entry
            // stored as empty.
            string value = String.Empty;
            lock (_lock)
            {
                try
                {
                    if (_dictionary.ContainsKey(itemId))
                    {
                        value = _dictionary[itemId];
                    }
                }
                catch (Exception)
                {
                    value = String.Empty;
                }
            }
            return value;
        }

        public bool IsCached(int itemId)
        {
            bool isCached = false;
            lock (_lock)
            {
                isCached = _dictionary.ContainsKey(itemId);
            }
            return isCached;
        }

        public void ClearCache()
        {
            lock (_lock)
            {
                _dictionary.Clear();
            }
        }
        /// <summary>
        /// Example: (12, true, "Main") gives "12\tDefault\tMain" followed by Environment.NewLine,
        /// and isDefault false writes "Other" instead.
        /// </summary>
        public static String MakeItemViewDefinitionForCache(Int32 viewId, bool isDefault, String name)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(viewId);
            sb.Append("\t");
            sb.Append(isDefault ? "Default" : "Other");
            sb.Append("\t");
            sb.Append(name);
            sb.AppendLine();
            return sb.ToString();
           
        }
        /// <summary>
        /// Sets a semaphore to wait or not
        /// </summary>
        /// <param name="sem"></param>
        public void SetWaitSemaphore(bool sem)
        {
            _sem = sem;
            if (!sem)
            {
                _dtSemaphoreStart = DateTime.Now;
            }
        }
        /// <summary>
        /// Waits here for set semaphore to be to true or passed timout
        /// </summary>
        public void WaitForSemaphoreTrue(int secondsMaximum)
        {
            DateTime dtEnd = _dtSemaphoreStart.AddSeconds(secondsMaximum);
            bool isDone = false;

            while (!isDone)
            {
                // The flag is checked before the deadline, so a true flag ends the wait even after
                // the timeout has passed. The loop does not sleep between checks.
                if (_sem)
                {
                    break;
                }
                if (dtEnd.Ticks < DateTime.Now.Ticks)
                {
                    break;
                }
            }
        }
    }
}

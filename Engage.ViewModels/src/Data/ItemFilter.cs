/*
 * Sorts items or item view models by display name, type or modified date, always in two tiers. The
 * first key splits items by whether the behavior consultant says they ever support adding items.
 * The second key comes from the lambda that m_sortByActionMap holds for the criterion. Each lambda
 * reads through a cache keyed by item, so a value is computed from the item and the consultant
 * once and then reused by every later sort on this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvoLin;

namespace Engage.ViewModels.Data
{
    public class ItemFilter
    {
        public enum SortBy
        {
            DisplayName,
            KnownType,
            ModifiedDate,
        }

        public enum SortOrder
        {
            Ascending,
            Descending,
        }

        public class Options
        {
            public SortBy Criteria { get; set; }
            public SortOrder Order { get; set; }
        }

        private readonly IBehaviorConsultant m_behaviorConsultant;
        private readonly Func<IItem, bool> m_displayFoldersFirst;

        /// <summary>
        /// Maps each SortBy member to the key selector used as the secondary sort key; the
        /// constructor registers all three members.
        /// </summary>
        private readonly IDictionary<SortBy, Func<IItem, object>> m_sortByActionMap;
        /// <summary>
        /// These caches fill lazily on the first lookup for each item and are never cleared, so
        /// later changes to an item are not re-read by this instance.
        /// </summary>
        private readonly IDictionary<IItem, string> m_cachedDisplayNames;
        private readonly IDictionary<IItem, string> m_cachedFileTypes;
        private readonly IDictionary<IItem, DateTime> m_cachedModifiedDates;

        public ItemFilter(IBehaviorConsultant behaviorConsultant)
        {
            m_behaviorConsultant = behaviorConsultant;

            m_sortByActionMap = new Dictionary<SortBy, Func<IItem, object>>();
            m_cachedDisplayNames = new Dictionary<IItem, string>();
            m_cachedFileTypes = new Dictionary<IItem, string>();
            m_cachedModifiedDates = new Dictionary<IItem, DateTime>();

            // Returns false for items that ever support adding items, and false sorts before true,
            // so those items come first.
            m_displayFoldersFirst =
                checkFolder => !m_behaviorConsultant.everSupportsCanAddItemsTo(checkFolder);

            m_sortByActionMap
            [SortBy.DisplayName] =
                item => GetCachedDisplayName(item);

            m_sortByActionMap
            [SortBy.KnownType] =
                item => GetCachedFileType(item);

            m_sortByActionMap
            [SortBy.ModifiedDate] =
                item => GetCachedModifiedDate(item);
        }

        public List<IItem> SortAscending(IEnumerable<IItem> items, SortBy sortBy)
        {
            // An unmapped SortBy value yields a plain copy in input order, without the first-tier
            // grouping.
            if (!m_sortByActionMap.ContainsKey(sortBy))
                return new List<IItem>(items);

            return
                items
                    .OrderBy(checkFolder => m_displayFoldersFirst(checkFolder))
                    .ThenBy(m_sortByActionMap[sortBy])
                    .ToList();
        }

        public List<IItem> SortDescending(IEnumerable<IItem> items, SortBy sortBy)
        {
            if (!m_sortByActionMap.ContainsKey(sortBy))
                return new List<IItem>(items);

            return
                items
                    .OrderBy(checkFolder => m_displayFoldersFirst(checkFolder))
                    .ThenByDescending(m_sortByActionMap[sortBy])
                    .ToList();
        }

        public List<ItemViewModel> SortAscending(IEnumerable<ItemViewModel> items, SortBy sortBy)
        {
            if (!m_sortByActionMap.ContainsKey(sortBy))
                return new List<ItemViewModel>(items);

            return
                items
                    .OrderBy(itemVm => m_displayFoldersFirst(itemVm.GetItem()))
                    .ThenBy(itemVm => m_sortByActionMap[sortBy](itemVm.GetItem()))
                    .ToList();
        }

        public List<ItemViewModel> SortDescending(IEnumerable<ItemViewModel> items, SortBy sortBy)
        {
            if (!m_sortByActionMap.ContainsKey(sortBy))
                return new List<ItemViewModel>(items);

            return
                items
                    .OrderBy(itemVm => m_displayFoldersFirst(itemVm.GetItem()))
                    .ThenByDescending(itemVm => m_sortByActionMap[sortBy](itemVm.GetItem()))
                    .ToList();
        }

        private string GetCachedDisplayName(IItem item)
        {
            if (!m_cachedDisplayNames.ContainsKey(item))
                m_cachedDisplayNames[item] = item.getDisplayName().std_str();

            return m_cachedDisplayNames[item];
        }

        private string GetCachedFileType(IItem item)
        {
            if (!m_cachedFileTypes.ContainsKey(item))
            {
                // Null when the item has no icon, because the null-conditional operator stops the
                // whole chain.
                var itemKnownType = item.getIcon()?.getUrl().std_str();

                var hasCanHaveFileStats = m_behaviorConsultant.supportsCanHaveFileStats(item);
                if (hasCanHaveFileStats.first && hasCanHaveFileStats.second != null)
                {
                    var itemFileExtension = hasCanHaveFileStats.second.getFileExtension().std_str();
                    // For example, icon URL "a" and extension "pdf" give "a-pdf"; a null icon URL
                    // formats as empty, giving "-pdf".
                    var itemCombinedFileType = string.Format("{0}-{1}", itemKnownType, itemFileExtension);

                    m_cachedFileTypes[item] = itemCombinedFileType;
                }
                else
                {
                    // Without file stats the key is the icon URL alone, which may be null.
                    m_cachedFileTypes[item] = itemKnownType;
                }
            }

            return m_cachedFileTypes[item];
        }

        private DateTime GetCachedModifiedDate(IItem item)
        {
            if (!m_cachedModifiedDates.ContainsKey(item))
            {
                var hasCanHaveModificationState = m_behaviorConsultant.supportsCanHaveModificationStats(item);

                if (hasCanHaveModificationState.first && hasCanHaveModificationState.second != null)
                {
                    var lastModificationDate = Utils.MarshalDateTime(hasCanHaveModificationState.second.getLastModificationDate());
                    m_cachedModifiedDates[item] = lastModificationDate;
                }
                else
                {
                    // default(DateTime) is DateTime.MinValue, so items without modification stats
                    // sort first ascending and last descending.
                    m_cachedModifiedDates[item] = default(DateTime);
                }
            }

            return m_cachedModifiedDates[item];
        }
    }
}

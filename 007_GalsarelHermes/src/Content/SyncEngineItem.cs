using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;

namespace Galsarel.Hermes.Content
{
    /// <summary>
    /// A content item's copy held by the sync engine: the engine item it wraps and what can be done on it.
    /// </summary>
    public class SyncEngineItem : StorageItemBase, ISyncEngineItem
    {
        public override StorageTypes StorageType { get { return StorageTypes.SyncEngine; } }

        /// <summary>
        /// The engine item; null for the system folders, which the engine does not hold.
        /// </summary>
        public TItem StoreItem { get; set; }

        public bool IsSubSite
        {
            get { return StoreItem?.Field != null && !HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(StoreItem.Field); }
        }

        public bool HasWebView { get; set; }

        public override bool IsFolder { get { return StoreItem?.Field == null || StoreItem.CanHaveChildren; } }

        public override bool CanUploadTo
        {
            get { return StoreItem?.Field != null && HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(StoreItem.Field).first; }
        }

        public override bool EverCanUploadTo
        {
            get { return StoreItem?.Field != null && HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(StoreItem.Field); }
        }

        /// <summary>
        /// Drops the engine item held and loads it again by its id.
        /// </summary>
        public void ClearStoreItemReference()
        {
            if (StoreItem != null)
            {
                StoreItem = HermesManager.Instance.LoadItemById(StoreItem.Id);
            }
        }

        public bool IsAccount { get; set; }

        public Guid Account { get; set; }

        /// <summary>
        /// One outcome of two kinds: a value or an error.
        /// </summary>
        public class Either<TLeft, TRight>
        {
            private readonly TLeft m_left;
            private readonly TRight m_right;
            private readonly bool m_isLeft;

            public Either(TLeft left) { m_left = left; m_isLeft = true; }
            public Either(TRight right) { m_right = right; }

            public void DoEither<L, R>(Action<TLeft> onLeft, Action<TRight> onRight)
            {
                if (m_isLeft) onLeft(m_left); else onRight(m_right);
            }
        }

        public class AddResult
        {
            public IUploadItem uploadItem;
            public IItem item;
        }

        public class ItemAddError
        {
            public IUploadItem uploadItem;
            public Exception error;
        }

        public Task<IList<Either<AddResult, ItemAddError>>> AddItemsWithResult(UploadItems items, Func<IContentItem, bool, bool, bool?> editMetadata)
        {
            return AddItems(items);
        }

        public Task<IList<Either<AddResult, ItemAddError>>> AddItemsWithResult(UploadItems items, Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> editMetadata)
        {
            return AddItems(items);
        }

        /// <summary>
        /// Each file becomes an engine item made from its path and is added to this item.
        /// </summary>
        private Task<IList<Either<AddResult, ItemAddError>>> AddItems(UploadItems items)
        {
            return Task.Run(() =>
            {
                IList<Either<AddResult, ItemAddError>> results = new List<Either<AddResult, ItemAddError>>();
                foreach (IUploadItem uploadItem in items)
                {
                    try
                    {
                        SupportsCanAddItemsTo canAdd = HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(StoreItem.Field);
                        IItem item = HermesManager.Instance.ItemFactory.CreateItemFromPath(new SyncString(uploadItem.FilePath));
                        canAdd.second.addItem(item);
                        results.Add(new Either<AddResult, ItemAddError>(new AddResult { uploadItem = uploadItem, item = item }));
                    }
                    catch (Exception ex)
                    {
                        results.Add(new Either<AddResult, ItemAddError>(new ItemAddError { uploadItem = uploadItem, error = ex }));
                    }
                }
                return results;
            });
        }
    }
}

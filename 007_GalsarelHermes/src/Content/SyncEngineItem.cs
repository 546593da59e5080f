using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Resources;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;

namespace Galsarel.Hermes.Content
{
    /// <summary>
    /// The sync-engine storage of a content item: StoreItemID is the engine item id, StoreItem
    /// the engine item loaded on first use, ContentTypes the content types the engine offers
    /// for the item (filled from its metadata notifications).
    /// </summary>
    public class SyncEngineItem : StorageItemBase, ISyncEngineItem
    {
        private TItem m_storeItem;
        private bool m_isReleased;

        public override StorageTypes StorageType { get { return StorageTypes.SyncEngine; } }
        public override List<string> PathList { get; } = new List<string>();
        public override bool IsDocument { get { return false; } }
        public override bool IsReleased { get { return m_isReleased; } }
        public bool IsAccount { get; set; }
        public bool IsStream { get; set; }
        public TItemAttributes Attributes { get { return StoreItem == null ? null : new TItemAttributes(StoreItem.Field); } }
        public Guid Account { get; set; }
        public override bool CanUploadTo
        {
            get { var item = StoreItem; return item?.Field != null && HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(item.Field).first; }
        }

        public bool IsSubSite
        {
            get { var item = StoreItem; return item?.Field != null && !HermesManager.Instance.BehaviorConsultant.everSupportsCanAddItemsTo(item.Field); }
        }

        /// <summary>Whether the engine item can be viewed as a web page (its folder's home page).</summary>
        public bool HasWebView
        {
            get { var item = StoreItem; return item?.Field != null && HermesManager.Instance.BehaviorConsultant.supportsCanBeViewedAsWebPage(item.Field).first; }
        }

        /// <summary>
        /// The engine item's icon URL, which is its icon's id: registered with IconManager on first read. Null when the
        /// item has no icon.
        /// </summary>
        public override string BaseImageID
        {
            get
            {
                string url = StoreItem?.getIcon()?.Url;
                if (url != null && !IconManager.Instance.Contains(url))
                {
                    IconManager.Instance.Add(url, url);
                }
                return url;
            }
        }

        public new bool EverCanUploadTo { get; set; }
        public override bool HasMetadata { get { return ContentTypes.Count > 0; } }
        public MetadataSet ContentTypes { get; } = new MetadataSet();

        /// <summary>
        /// Loads the engine item by StoreItemID on first use; null when the id is no engine id.
        /// </summary>
        public TItem StoreItem
        {
            get
            {
                if ((m_storeItem == null || IsReleased) && StoreItemID is int)
                {
                    var item = HermesManager.Instance.LoadItemById((int)StoreItemID);
                    m_storeItem = item == null ? null : (TItem)item;
                    m_isReleased = false;
                }
                return m_storeItem;
            }
        }

        public override bool AddToStore() { return true; }
        public override bool RemoveFromStore() { return true; }
        public override bool ReplaceInStore() { return true; }

        /// <summary>
        /// Drops this store's reference to the loaded engine item, which callers may still hold;
        /// the next StoreItem read loads it again.
        /// </summary>
        public override void Release(bool force = false)
        {
            m_storeItem = null;
            m_isReleased = true;
        }

        public override void Restore() { m_isReleased = false; }

        /// <summary>
        /// Drops an engine item held since before a location was prepared; the next read loads it again.
        /// </summary>
        public void ClearStoreItemReference()
        {
            Release();
        }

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

        /// <summary>
        /// Each file becomes an engine item made from its path and is added to this item.
        /// </summary>
        public Task<IList<Either<AddResult, ItemAddError>>> AddItemsWithResult(UploadItems items, Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> editMetadata)
        {
            IItem parent = StoreItem?.Field;
            return Task.Run(() =>
            {
                IList<Either<AddResult, ItemAddError>> results = new List<Either<AddResult, ItemAddError>>();
                foreach (IUploadItem uploadItem in items)
                {
                    try
                    {
                        SupportsCanAddItemsTo canAdd = HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(parent);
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

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Resources;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;
using ZenvoLin;
using ZenvoLin.Client.Extensions;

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
        /// An upload on its way into the engine: the item made from its path, the metadata editor
        /// of its batch, and its outcome once the engine has added or refused it.
        /// </summary>
        private class PendingAdd
        {
            public IUploadItem Upload;
            public Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> EditMetadata;
            public readonly TaskCompletionSource<Either<AddResult, ItemAddError>> Outcome = new TaskCompletionSource<Either<AddResult, ItemAddError>>();
        }

        /// <summary>The uploads the engine has not yet added or refused, by the temp id of their item.</summary>
        private static readonly ConcurrentDictionary<int, PendingAdd> s_pendingAdds = new ConcurrentDictionary<int, PendingAdd>();

        /// <summary>
        /// Each file (or folder) becomes an engine item made from its path and is added to this
        /// item. The engine asks for the new items' metadata through its challenge, answered with
        /// editMetadata (EditNewItemsMetadata); the task ends when the engine has reported every
        /// item added or refused.
        /// </summary>
        public Task<IList<Either<AddResult, ItemAddError>>> AddItemsWithResult(UploadItems items, Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> editMetadata)
        {
            IItem parent = StoreItem?.Field;
            return Task.Run(async () =>
            {
                var adds = new List<PendingAdd>();
                foreach (IUploadItem uploadItem in items)
                {
                    var add = new PendingAdd { Upload = uploadItem, EditMetadata = editMetadata };
                    adds.Add(add);
                    int tempId = -1;
                    try
                    {
                        SupportsCanAddItemsTo canAdd = HermesManager.Instance.BehaviorConsultant.supportsCanAddItemsTo(parent);
                        IItem item = HermesManager.Instance.ItemFactory.CreateItemFromPath(new SyncString(uploadItem.FilePath));
                        tempId = HermesManager.Instance.BehaviorConsultant.GetTempId(item);
                        s_pendingAdds[tempId] = add;
                        canAdd.second.addItem(item);
                    }
                    catch (Exception ex)
                    {
                        s_pendingAdds.TryRemove(tempId, out _);
                        add.Outcome.TrySetResult(new Either<AddResult, ItemAddError>(new ItemAddError { uploadItem = uploadItem, error = ex }));
                    }
                }
                IList<Either<AddResult, ItemAddError>> results = await Task.WhenAll(adds.Select(add => add.Outcome.Task));
                return results;
            });
        }

        /// <summary>
        /// The engine added items: each pending upload named by a temp id ends with the item added
        /// in its place.
        /// </summary>
        internal static void ItemsAdded(object sender, IItemsAddedNotification e)
        {
            Int_List tempIds = e.getTempIds();
            IItem_List added = e.getAddedChildItems();
            for (int i = 0; tempIds != null && i < tempIds.Count; i++)
            {
                if (s_pendingAdds.TryRemove(tempIds[i], out PendingAdd add))
                    add.Outcome.TrySetResult(new Either<AddResult, ItemAddError>(new AddResult { uploadItem = add.Upload, item = added[i] }));
            }
        }

        /// <summary>The engine refused items: their pending uploads end with its message.</summary>
        internal static void ItemsNotAdded(object sender, IItemsAddErrorNotification e)
        {
            foreach (IItem item in e.getFailedItems())
            {
                if (s_pendingAdds.TryRemove(HermesManager.Instance.BehaviorConsultant.GetTempId(item), out PendingAdd add))
                    add.Outcome.TrySetResult(new Either<AddResult, ItemAddError>(new ItemAddError { uploadItem = add.Upload, error = new Exception(e.getErrorMessage().std_str()) }));
            }
        }

        /// <summary>
        /// The engine's metadata challenge for new items: each upload's document takes an engine
        /// storage offering the content types the engine offers for its item, their fields filled
        /// with the upload's metadata defaults of the same name, and the batch's editor is shown
        /// (editable unless editing is restricted). True keeps the content type chosen for each
        /// item; false (cancel) adds none of them.
        /// </summary>
        internal static bool EditNewItemsMetadata(ItemMetadata_List challengeItems)
        {
            var edits = new List<Tuple<IItemMetaData, SyncEngineItem>>();
            Func<IEnumerable<IContentItem>, bool, bool, bool, bool?> editMetadata = null;
            var documents = new List<IContentItem>();
            foreach (IItemMetaData metadata in challengeItems)
            {
                IItem item = metadata.getItem();
                if (!s_pendingAdds.TryGetValue(HermesManager.Instance.BehaviorConsultant.GetTempId(item), out PendingAdd add))
                    continue;
                IContentItem document = add.Upload.Document;
                var defaults = document.StorageItems.Where(s => s.MetadataDefaults != null).SelectMany(s => s.MetadataDefaults.TagList).ToList();
                var engineItem = new SyncEngineItem { Name = document.Name, StoreItemID = item.getId() };
                foreach (IContentType offered in metadata.getSupportedContentTypes())
                {
                    var contentType = (TContentType)offered;
                    foreach (var field in contentType.Fields)
                    {
                        ITag value = defaults.FirstOrDefault(tag => tag.Name == field.Key);
                        if (value != null)
                        {
                            field.Value.Parse(value.Data);
                            field.Value.Commit();
                        }
                    }
                    engineItem.ContentTypes.AddContentType(contentType);
                }
                engineItem.ContentTypes.Current = metadata.getContentType().getName().std_str();
                document.Add(engineItem);
                documents.Add(document);
                edits.Add(Tuple.Create(metadata, engineItem));
                editMetadata = add.EditMetadata;
            }
            if (editMetadata == null || editMetadata(documents, !LocalSettings.Value<bool>("MetadataEditingRestricted", false), true, LocalSettings.Value<bool>("ShowRequiredMetadataFieldsOnly", false)) != true)
                return false;
            foreach (var edit in edits)
                edit.Item1.setContentType(edit.Item2.ContentTypes[edit.Item2.ContentTypes.Current].Field);
            return true;
        }
    }
}

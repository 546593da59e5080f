using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galsarel.Hermes.Implementation;
using Galsarel.Hermes.Interfaces;

namespace Galsarel.Outlook.Upload
{
    /// <summary>
    /// The batches handed to the sync engine and not yet finished. An upload is found by its
    /// file name, the name the sync engine gives the item.
    /// </summary>
    public class PendingUploads : List<UploadItems>
    {
        /// <summary>
        /// Raised with the batch id when a batch is added.
        /// </summary>
        public event EventHandler<Guid> NewUpload;

        /// <summary>
        /// Raised with the batch id when the last upload of a batch is removed.
        /// </summary>
        public event EventHandler<Guid> UploadBatchEmpty;

        public new void Add(UploadItems items)
        {
            base.Add(items);
            NewUpload?.Invoke(this, items[0].BatchID);
        }

        public IUploadItem Get(string name)
        {
            return this.SelectMany(items => items).FirstOrDefault(item => Path.GetFileName(item.FilePath) == name);
        }

        /// <summary>
        /// The upload goes on under its name; false when there is no such upload.
        /// </summary>
        public bool UpdateItem(string name)
        {
            return Get(name) != null;
        }

        /// <summary>
        /// The upload goes on under the new name.
        /// </summary>
        public bool UpdateItem(string name, string newName)
        {
            IUploadItem item = Get(name);
            if (item == null)
            {
                return false;
            }
            item.FilePath = Path.Combine(Path.GetDirectoryName(item.FilePath), newName);
            return true;
        }

        /// <summary>
        /// A batch left empty is dropped.
        /// </summary>
        public bool Remove(string name)
        {
            IUploadItem item = Get(name);
            if (item == null)
            {
                return false;
            }
            UploadItems batch = this.First(items => items.Contains(item));
            batch.Remove(item);
            if (batch.Count == 0)
            {
                base.Remove(batch);
                UploadBatchEmpty?.Invoke(this, item.BatchID);
            }
            return true;
        }
    }
}

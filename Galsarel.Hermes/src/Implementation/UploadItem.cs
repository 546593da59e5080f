/*
 * Upload request record holding a file path, a destination, a content item, a batch Guid and a
 * recovery id, with its own Guid fixed at creation.
 */
using System;

namespace Galsarel.Hermes.Implementation
{
    using Interfaces;
    using General.Interfaces;

    public class UploadItem : IUploadItem
    {
        public string FilePath { get; set; }
        public string Destination { get; set; }
        public IContentItem Document { get; set; }
        public Guid BatchID { get; set; }
        public string RecoveryId { get; set; }
        public Guid ID { get; private set; } = Guid.NewGuid();
    }
}

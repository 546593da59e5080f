using System;
using Galsarel.General.Interfaces;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>A file waiting to be uploaded to a destination, in a batch.</summary>
    public interface IUploadItem
    {
        string FilePath { get; set; }
        string Destination { get; set; }
        IContentItem Document { get; set; }
        Guid BatchID { get; set; }
        string RecoveryId { get; set; }
        Guid ID { get; }
    }
}

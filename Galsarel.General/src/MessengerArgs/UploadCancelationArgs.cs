/*
 * Identifies an upload to cancel by item hash, recovery id and content item.
 */
using Galsarel.General.Interfaces;
namespace Galsarel.General.MessengerArgs
{
    public class UploadCancelationArgs
    {
        public string ItemHash { get; set; }
        public string RecoveryId { get; set; }
        public IContentItem Ci { get; set; }
    }
}

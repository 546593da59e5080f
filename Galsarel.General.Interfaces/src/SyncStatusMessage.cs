/*
 * Progress report for one account or stream: ItemsSync out of ItemsTotal items, as doubles, plus
 * an operation id and message text.
 */
using Galsarel.General.Interfaces;

namespace Galsarel.General.Interfaces
{
    public class SyncStatusMessage
    {
        public IContentItem Stream { get; set; }     // The content item Account or Stream
        public string StreamName { get; set; }
        public string StreamID { get; set; }
        public double ItemsSync { get; set; }        // progress
        public double ItemsTotal { get; set; } // progress
        public int OperationID { get; set; }
        public string Text { get; set; }
    }
}

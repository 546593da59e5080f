using System;
using System.Collections;
using Galsarel.General.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;

namespace Galsarel.Outlook.Upload
{
    /// <summary>
    /// What a ribbon upload button hands to the upload handlers.
    /// </summary>
    public class UploadEventArgs : EventArgs
    {
        public IEnumerable Items { get; set; }
        public IContentItem Destination { get; set; }
        public UploadItemType ItemType { get; set; }
        public UploadModeType UploadModeType { get; set; }
        public bool ChooseLocation { get; set; }
    }
}

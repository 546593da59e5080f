using System.Collections.Generic;
using Galsarel.Hermes.Implementation;

namespace Galsarel.Outlook.Upload
{
    /// <summary>
    /// The batches handed to the sync engine and not yet finished.
    /// </summary>
    public class PendingUploads : List<UploadItems>
    {
    }
}

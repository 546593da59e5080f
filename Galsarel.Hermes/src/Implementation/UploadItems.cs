/*
 * A plain list of upload items, adding no behavior of its own.
 */
using System.Collections.Generic;

namespace Galsarel.Hermes.Implementation
{
    using Interfaces;

    public class UploadItems : List<IUploadItem> { }
}

/*
 * Dictionary keyed by Guid whose values are further FolderObjects, so instances nest.
 */
using System;
using System.Collections.Generic;

namespace Galsarel.Hermes.Support
{
    public class FolderObjects : Dictionary<Guid, FolderObjects> { }
}

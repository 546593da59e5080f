/*
 * Dictionary keyed by Guid whose values are further ItemObjects, so instances nest.
 */
using System;
using System.Collections.Generic;

namespace Galsarel.Hermes.Support
{
    public class ItemObjects : Dictionary<Guid, ItemObjects> { }
}

/*
 * Dictionary keyed by Guid whose values are further SiteObjects, so instances nest.
 */
using System;
using System.Collections.Generic;

namespace Galsarel.Hermes.Support
{
    public class SiteObjects : Dictionary<Guid, SiteObjects> { }
}

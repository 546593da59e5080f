using System.Collections.Generic;

namespace Galsarel.General
{
    /// <summary>
    /// The pending-changes map of ContentManager; its callers use the dictionary members only.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

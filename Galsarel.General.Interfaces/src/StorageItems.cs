/*
 * Storage items keyed by StorageTypes, searchable by store id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galsarel.General.Interfaces
{
    public class StorageItems : Dictionary<Galsarel.General.Interfaces.Enums.StorageTypes, IStorageItem>
    {
        public IStorageItem FindKey(object id)
        {
            if (id == null)
                return null;

            // No match makes First throw; only a null id yields null.
            return this.First(x => x.Value.StoreItemID.Equals(id)).Value;
        }
    }
}

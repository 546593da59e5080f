/*
 * Attributes of a content item keyed by their own ID, with linear searches over the values by type
 * or name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galsarel.General.Interfaces
{
    public class ContentAttributes : Dictionary<Guid,IContentAttribute>
    {
        public IContentAttribute this[Galsarel.General.Interfaces.Enums.AttributeTypes attrType]
        {
            // First throws InvalidOperationException when no attribute has this type; call
            // ContainsType first to avoid that.
            get { return Values.First(x => x.Type == attrType); }
        }

        public void Add(IContentAttribute attr)
        {
            // A second attribute with the same ID makes Dictionary.Add throw ArgumentException.
            base.Add(attr.ID, attr);
        }
        public void Remove(IContentAttribute attr)
        {
            base.Remove(attr.ID);
        }

        public bool ContainsType(Galsarel.General.Interfaces.Enums.AttributeTypes attrType)
        {
            return (Values.FirstOrDefault(x => x.Type == attrType) != null);
        }

        public bool ContainsName(string attrName)
        {
            return (Values.FirstOrDefault(x => x.Name == attrName) != null);
        }

        public IContentAttribute FindName(string attrName)
        {
            // Returns null when absent; names compare case-sensitively.
            return Values.FirstOrDefault(x => x.Name == attrName);
        }

    }
}

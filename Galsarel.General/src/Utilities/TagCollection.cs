using System.Collections.Generic;
using System.Linq;
using Galsarel.General.Interfaces;

namespace Galsarel.General.Utilities
{
    /// <summary>
    /// Tags by name, in the order they were added; a tag whose name is already there is not added.
    /// </summary>
    public class TagCollection : ITagCollection
    {
        private readonly List<ITag> m_tags = new List<ITag>();

        public bool Add(ITag tag)
        {
            if (tag == null || Contains(tag.Name)) return false;
            m_tags.Add(tag);
            return true;
        }

        public bool Add(ITagCollection tags)
        {
            bool added = false;
            foreach (var tag in tags.TagList)
                added |= Add(tag);
            return added;
        }

        public bool Contains(string key) { return this[key] != null; }
        public bool Remove(ITag tag) { return m_tags.Remove(tag); }
        public void Clear() { m_tags.Clear(); }
        public ITag[] TagList { get { return m_tags.ToArray(); } }
        public ITag this[string key] { get { return m_tags.FirstOrDefault(t => t.Name == key); } }
    }
}

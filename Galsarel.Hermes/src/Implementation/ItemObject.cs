/*
 * Base item whose Guid ID is assigned once at construction and is read-only outside the class,
 * plus an observer field subclasses can reach.
 */
using System;

namespace Galsarel.Hermes.Implementation
{
    using Support;

    public class ItemObject
    {
        protected ItemsObserver m_itemObserver;

        public ItemObject()
        {
            ID = Guid.NewGuid();
        }
        
        public Guid ID { get; private set; }

        public void LoadInfo() { }
        public void LoadData() { }

        public void SaveInfo() { }
        public void SaveData() { }
    }
}

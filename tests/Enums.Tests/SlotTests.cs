using System;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Xunit;

namespace Enums.Tests
{
    public class SlotTests
    {
        // PSTDocument.StorageType returns Document; readers ask for PSTDocument, Attachment, ...
        // An engine item stored under SyncEngine is read as SP15, Provider, Hermes, Sync, ...
        [Fact]
        public void StorageItemStoredUnderOneNameIsFoundUnderEveryNameOfItsSlot()
        {
            var items = new StorageItems();
            items[StorageTypes.Document] = null;
            items[StorageTypes.SyncEngine] = null;

            Assert.True(items.ContainsKey(StorageTypes.PSTDocument));
            Assert.True(items.ContainsKey(StorageTypes.Attachment));
            Assert.True(items.ContainsKey(StorageTypes.SP15));
            Assert.True(items.ContainsKey(StorageTypes.Provider));
            Assert.True(items.ContainsKey(StorageTypes.Hermes));
            Assert.False(items.ContainsKey(StorageTypes.Outlook));

            items[StorageTypes.PSTFolder] = null;
            Assert.Equal(3, items.Count);
        }

        class Attribute : IContentAttribute
        {
            public Guid ID { get; } = Guid.NewGuid();
            public string Name { get; set; }
            public AttributeTypes Type { get; set; }
        }

        // FindRoot stops at ConnectionAttribute: the roots carry a RootAttribute.
        [Fact]
        public void AttributeLookupMeetsTheTypeTheAttributeCarries()
        {
            var attributes = new ContentAttributes();
            var root = new Attribute { Type = AttributeTypes.Root };
            attributes.Add(root);
            attributes.Add(new Attribute { Type = AttributeTypes.Stream });

            Assert.Same(root, attributes[AttributeTypes.ConnectionAttribute]);
            Assert.True(attributes.ContainsType(AttributeTypes.StreamAttribute));
            Assert.False(attributes.ContainsType(AttributeTypes.LinkAttribute));
        }
    }
}

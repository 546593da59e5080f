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
    }
}

using Galsarel.General.Content;
using Galsarel.General.Interfaces.Enums;

namespace General.Tests
{
    // Test helpers: an engine folder store for the content items the registry is fed, and the
    // content item under the name AddIn.Tests gives it.
    class TestStore : StorageItemBase
    {
        public override StorageTypes StorageType { get { return StorageTypes.SyncEngine; } }

        public override bool IsFolder { get { return true; } }
    }

    class TestItem : ContentItem
    {
    }
}

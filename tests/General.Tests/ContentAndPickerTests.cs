/*
 * Tests shared singletons of the general library: the ContentManager registry, the choice tree and
 * its tag selection, the 12/24-hour time picker, the stream picker and the item view cache.
 * ContentManager is cleared in the constructor and in Dispose, so each test starts and ends with
 * an empty registry. Register adds a named item with a TestStore and any attributes. Tests that
 * register with ViewMessenger deregister in a finally block, because those registrations outlive
 * the test.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galsarel.General;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Controls;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Utilities;
using Xunit;

namespace General.Tests
{
    public class ContentAndPickerTests : IDisposable
    {
        /// <summary>
        /// Every test works on the one process-wide instance, which is why it is cleared around
        /// each test.
        /// </summary>
        private ContentManager Content { get { return ContentManager.Instance; } }

        public ContentAndPickerTests()
        {
            Content.Clear();
        }

        public void Dispose()
        {
            Content.Clear();
        }

        private TestItem Register(string name, params Galsarel.General.Interfaces.IContentAttribute[] attributes)
        {
            var item = new TestItem { Name = name };
            item.Add(new TestStore());
            foreach (var attribute in attributes)
                item.Attributes.Add(attribute);
            Content.Add(item);
            return item;
        }

        [Fact]
        public void RegistryFindsItemsByIdAndStoreIdAndResolvesLinks()
        {
            var events = new List<NotifyCollectionChangedAction>();
            NotifyCollectionChangedEventHandler record = (s, e) => events.Add(e.Action);
            Content.CollectionChanged += record;
            try
            {
                var folder = new TestItem { Name = "Docs" };
                folder.Add(new TestStore { StoreItemID = 42 });
                Assert.Same(folder, Content.Add(folder));
                var link = Register("Docs link", new LinkAttribute { LinkID = folder.ID });
                var dangling = Register("Gone", new LinkAttribute { LinkID = Guid.NewGuid() });

                Assert.Same(folder, Content[folder.ID]);
                // An integer index finds an item by its store's StoreItemID, and a link's ID
                // resolves to the item that its LinkAttribute names. A link to an unknown ID
                // yields null, and TryGet fails for it.
                Assert.Same(folder, Content[42]);
                Assert.Same(folder, Content[link.ID]);
                Assert.Null(Content[dangling.ID]);
                Galsarel.General.Interfaces.IStorageItem store = null;
                Assert.False(Content.TryGet(dangling.ID, StorageTypes.SyncEngine, ref store));
                // A second item with the same name and link target returns the link already
                // registered and raises no event: the list below holds only three Adds.
                Assert.Same(link, Content.Add(new TestItem { Name = "Docs link", Attributes = { new LinkAttribute { LinkID = folder.ID } } }));
                Assert.Equal(new[] { link }, Content.GetLinks(folder.ID, "Docs link"));

                // Assigning under a null key raises no event, as the event list below shows.
                Content[null] = folder;
                // Removing the folder also removes the link that points at it, hence the two
                // Remove events.
                Content.Remove(folder.ID);
                Assert.False(Content.Contains(folder.ID));
                Assert.False(Content.Contains(42));
                Assert.False(Content.Contains(link.ID));
                // The removed item keeps its stores for the removal's handlers (the data file's folder goes with it).
                Assert.Equal(42, folder.StorageItems.Single().StoreItemID);
                Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add,
                                     NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Remove }, events.ToArray());

                var pending = new List<NotifyCollectionChangedAction>();
                Content.PendingChanges.CollectionChanged += (s, e) => pending.Add(e.Action);
                // Setting an existing key raises Replace rather than Add, and Remove returns true
                // for a key that is present.
                Content.PendingChanges.Add(7, PendingAction.Add);
                Content.PendingChanges[7] = PendingAction.SoftMerge;
                Assert.True(Content.PendingChanges.Remove(7));
                Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Remove }, pending.ToArray());
            }
            finally
            {
                Content.CollectionChanged -= record;
            }
        }

        [Fact]
        public void ChoiceTreeFiltersAndTagsKeepTheSelectedValues()
        {
            var reports = new ChoiceNode("Reports");
            var quarterly = new ChoiceNode("Quarterly", true, "Q", reports);
            var minutes = new ChoiceNode("Minutes");
            var tree = new ChoiceNodeList();
            // quarterly names reports as its parent, so after BuildTree and Sort, DisplayTree
            // holds only the roots Minutes and Reports, and quarterly is reports' only child.
            tree.Add(new[] { quarterly, minutes, reports });
            tree.BuildTree();
            tree.Sort();
            Assert.Equal(new[] { "Minutes", "Reports" }, tree.DisplayTree.Select(n => n.Name));
            Assert.Same(quarterly, reports.Children.Single());
            // The filter matches regardless of case: "QUART" marks Quarterly alone.
            tree.Filter("QUART");
            Assert.Equal(new[] { quarterly }, tree.Where(n => n.IsFiltered));

            var tags = new ChoiceTagNodesVM();
            tags.Add(tree);
            // Adding the tree adds its three nodes; adding reports again adds no duplicate, so the
            // count stays 3.
            tags.Add(reports);
            Assert.Equal(3, tags.Values.Count);
            tags.SelectAll();
            Assert.Equal(3, tags.SelectedCount);
            tags.DeselectAll();
            tags[minutes].IsTagSelected = true;
            // DeleteSelected removes the one selected tag and returns true. quarterly's own
            // DeleteCommand then removes it, which leaves only Reports in both Values and
            // DisplayList.
            Assert.True(tags.DeleteSelected());
            tags[quarterly].DeleteCommand.Execute(null);
            Assert.Equal(new[] { "Reports" }, tags.Values.Cast<ChoiceNode>().Select(n => n.Name));
            Assert.Equal(new[] { reports.ID }, tags.DisplayList.Select(n => n.ID));
        }

        [Fact]
        public void DocumentsNotUnderTheShownFolderAreDropped()
        {
            var docs = Register("Docs");
            var other = Register("Other");
            var kept = new TestItem { Name = "a.txt", ParentID = docs.ID };
            var dropped = new TestItem { Name = "b.txt", ParentID = other.ID };
            Content.Add(kept);
            Content.Add(dropped);
            Content.FreezeDocumentCollection = false;

            // kept's parent is docs, so it stays; dropped's parent is the other folder, so it is
            // removed.
            Content.RemoveDocumentItemsNotUnderFolder(docs.ID);
            Assert.True(Content.Contains(kept.ID));
            Assert.False(Content.Contains(dropped.ID));
        }

        [Fact]
        public void TimePickerReadsTwelveAmAsMidnightAndTwelvePmAsNoon()
        {
            var vm = new DateTimePickerSmallVM();
            DateTime? raised = null;
            vm.ValueChanged += (s, v) => raised = v;
            vm.SelectedDate = new DateTime(2024, 5, 1);
            vm.Minutes = 30;
            // The hour labelled "12" with the default AmPm of 0 means midnight, so the value is
            // 0:30. Setting AmPm to 1 makes it noon, 12:30.
            vm.Hours = vm.DisplayHours.First(h => h.Name == "12").Value;
            Assert.Equal(new DateTime(2024, 5, 1, 0, 30, 0), vm.Value);
            vm.AmPm = 1;
            Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 0), vm.Value);
            Assert.Equal(vm.Value, raised);

            vm.Value = new DateTime(2024, 5, 2, 18, 45, 0);
            // 18:45 reads back on the 12-hour clock as hour 6, minute 45 and AmPm 1.
            Assert.Equal(new[] { 6, 45, 1 }, new[] { vm.Hours, vm.Minutes, vm.AmPm });

            // A change of clock keeps the time chosen.
            vm.Use24HourClock = true;
            // After the switch to 24 hours, changing only the minutes keeps hour 18 (18:50).
            // Switching back and changing the minutes again gives 18:55, so neither switch changes
            // the hour.
            vm.Minutes = 50;
            Assert.Equal(new DateTime(2024, 5, 2, 18, 50, 0), vm.Value);
            vm.Use24HourClock = false;
            vm.Minutes = 55;
            Assert.Equal(new DateTime(2024, 5, 2, 18, 55, 0), vm.Value);
        }

        [Fact]
        public void StreamPickerListsLocalStreamsAndTakesUpAddedOnes()
        {
            Register("Work", new StreamAttribute { IsLocal = true });
            Register("Away", new StreamAttribute { IsLocal = false });
            Register("Recents", new StreamAttribute { IsLocal = true });
            Register("Home", new StreamAttribute { IsLocal = true });
            var vm = new StreamPickerVM();
            try
            {
                // Only local streams are listed, Recents is left out, and the first list is sorted
                // by name: Home before Work.
                Assert.Equal(new[] { "Home", "Work" }, vm.Streams.Select(s => s.Name));
                Register("Archive", new StreamAttribute { IsLocal = true });
                // A stream added later is taken up only after the StreamAdded broadcast, and it
                // goes to the end of the list rather than into sorted order.
                ViewMessenger.BroadcastAndWait(ViewMessage.StreamAdded, ViewTarget.StreamPicker);
                Assert.Equal(new[] { "Home", "Work", "Archive" }, vm.Streams.Select(s => s.Name));
            }
            finally
            {
                ViewMessenger.Deregister(ViewTarget.StreamPicker);
            }
        }

        [Fact]
        public void ItemViewCacheKeepsTheLastViewListAndReleasesWaiters()
        {
            var cache = ItemViewCacheManager.Instance;
            cache.ClearCache();
            cache.AddItemViewList(5, ItemViewCacheManager.MakeItemViewDefinitionForCache(7, true, "Main"));
            // Arguments 7, true and "Main" are cached as a tab-separated line ending in a newline.
            Assert.Equal("7\tDefault\tMain" + Environment.NewLine, cache.GetItemViewList(5));
            // An empty list replaces the earlier one and still counts as cached.
            cache.AddItemViewList(5, "");
            Assert.True(cache.IsCached(5));
            Assert.Equal("", cache.GetItemViewList(5));
            Assert.False(cache.IsCached(6));

            cache.SetWaitSemaphore(false);
            // Another thread sets the semaphore to true after 100 ms. The elapsed range checks
            // that the wait blocked for roughly that long and returned well before its limit of
            // 30.
            Task.Run(() => { Thread.Sleep(100); cache.SetWaitSemaphore(true); });
            var watch = Stopwatch.StartNew();
            cache.WaitForSemaphoreTrue(30);
            Assert.InRange(watch.Elapsed.TotalSeconds, 0.05, 10);
        }
    }
}

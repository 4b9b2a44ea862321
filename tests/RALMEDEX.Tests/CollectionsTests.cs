/*
 * Checks the dirty tracking of records and collections. A record marks itself dirty only when a
 * PropertyChanged handler is attached. A collection watches items as they enter, through Add or
 * the indexer, and forwards their property changes through CollectionItemPropertyChangedHandler.
 * It stops watching items that leave through Remove, replacement or Clear.
 */
using System.Collections.Generic;
using RALMEDEX.Common.DataCollectionSet;
using RALMEDEX.Common.PerformanceData;
using Xunit;

namespace RALMEDEX.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void RecordBecomesDirtyOnlyWhenSomeoneListens()
        {
            Parameter unwatched = new Parameter("1", "a");
            unwatched.Value = "b";
            // With no handler attached, the edit leaves IsDirty false.
            Assert.False(unwatched.IsDirty);

            Parameter watched = new Parameter("1", "a");
            string changed = null;
            watched.PropertyChanged += (s, e) => changed = e.PropertyName;
            watched.Value = "b";
            Assert.True(watched.IsDirty);
            // The handler is told about IsDirty, not about Value.
            Assert.Equal("IsDirty", changed);
        }

        [Fact]
        public void CollectionTracksAddsEditsAndDetachesRemovedItems()
        {
            PerformanceObjects objects = new PerformanceObjects();
            PerformanceObject process = new PerformanceObject("Process");
            objects.Add(process);
            Assert.True(objects.IsDirty);

            // Reset after the Add so that the next assertion reflects only the edit of the item.
            objects.IsDirty = false;
            List<string> forwarded = new List<string>();
            objects.CollectionItemPropertyChangedHandler += (s, e) => forwarded.Add(e.PropertyName);
            process.Name = "Process2";
            Assert.True(objects.IsDirty);
            Assert.Contains("Name", forwarded);

            objects.Remove(process);
            // Reset after the removal, so that only the later edit of the detached item is
            // checked.
            objects.IsDirty = false;
            forwarded.Clear();
            process.Name = "Gone";
            Assert.False(objects.IsDirty);
            Assert.Empty(forwarded);
        }

        [Fact]
        public void ReplacedItemIsDetachedAndNewOneWatched()
        {
            PerformanceObjects objects = new PerformanceObjects();
            PerformanceObject oldItem = new PerformanceObject("Old");
            PerformanceObject newItem = new PerformanceObject("New");
            objects.Add(oldItem);
            // Assigning through the indexer replaces the old item, so only newItem should still be
            // watched.
            objects[0] = newItem;

            objects.IsDirty = false;
            oldItem.Name = "Old2";
            Assert.False(objects.IsDirty);
            newItem.Name = "New2";
            Assert.True(objects.IsDirty);

            // Clear must detach the remaining items too.
            objects.Clear();
            objects.IsDirty = false;
            newItem.Name = "New3";
            Assert.False(objects.IsDirty);
        }
    }
}

/*
 * Checks the change notifications of the tiles' event collection: the index each added row is
 * reported at, and that a bulk add still raises Modified when a CollectionChanged handler throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using Lantedor.Synergis.Tiles.Events;
using Xunit;

namespace Lantedor.Platform.Tiles.Tests
{
    public class EventCollectionTests
    {
        [Fact]
        public void AnAddedEventIsReportedAtThePositionItTakes()
        {
            // The table only serves to create rows; they are never added to it, and the collection
            // hands out the very row it was given.
            var table = new DataTable();
            var events = new EventCollection();
            var added = new List<NotifyCollectionChangedEventArgs>();
            events.CollectionChanged += (sender, e) => added.Add(e);

            events.Add(table.NewRow());
            events.Add(table.NewRow());

            // A bound view inserts each row where the notification says: 0, then 1.
            Assert.Equal(new[] { 0, 1 }, added.ConvertAll(e => e.NewStartingIndex));
            Assert.Same(events[1], added[1].NewItems[0]);
        }

        [Fact]
        public void ABulkAddStillRaisesModifiedWhenAHandlerRefusesTheChange()
        {
            var table = new DataTable();
            var events = new EventCollection();
            events.CollectionChanged += (sender, e) => throw new InvalidOperationException();
            bool modified = false;
            events.Modified += (sender, e) => modified = true;

            events.AddRange(new[] { table.NewRow(), table.NewRow() });

            // The throwing handler does not undo the add: both rows stay in the collection.
            Assert.Equal(2, events.Count);
            Assert.True(modified);
        }
    }
}

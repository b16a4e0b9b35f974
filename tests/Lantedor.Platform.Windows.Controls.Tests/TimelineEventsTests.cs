/*
 * Checks how the playback timeline's events combine: Merge on each event kind, with the second
 * span either lying inside the first or running past its end, and the non-public sequence
 * arranger, reached by reflection, on two sequences that start at the same moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Platform.Windows.Controls.Timeline.Events;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>The playback timeline's events: how merging neighbours stretches them.</summary>
    public class TimelineEventsTests
    {
        /// <summary>
        /// A fixed UTC start shared by every event, so each expected time reads as an offset from
        /// it.
        /// </summary>
        private static readonly DateTime Ten = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void MergingAMotionThatEndsEarlierKeepsTheLaterEnd()
        {
            var motion = new MotionEvent(Guid.NewGuid(), Guid.NewGuid(), Ten, TimeSpan.FromSeconds(60), 40);

            // This span runs from 10 s to 30 s, inside the first event's 0 to 60 s, so the end and
            // the 60 s duration stay.
            motion.Merge(new MotionEvent(motion.Source, motion.Camera, Ten.AddSeconds(10), TimeSpan.FromSeconds(20), 60));
            Assert.Equal(TimeSpan.FromSeconds(60), motion.Duration);

            // This span runs from 50 s to 70 s, so the end moves to 70 s, and measured from the
            // unchanged start the duration becomes 70 s.
            motion.Merge(new MotionEvent(motion.Source, motion.Camera, Ten.AddSeconds(50), TimeSpan.FromSeconds(20), 60));
            Assert.Equal(TimeSpan.FromSeconds(70), motion.Duration);
        }

        [Fact]
        public void MergingALongTermStorageSpanThatEndsEarlierKeepsTheLaterEnd()
        {
            var archived = new SequenceInLongTermStorageEvent(Guid.NewGuid(), Guid.NewGuid(), Ten, TimeSpan.FromMinutes(60));

            archived.Merge(new SequenceInLongTermStorageEvent(archived.Source, archived.Camera, Ten.AddMinutes(10), TimeSpan.FromMinutes(20)));
            Assert.Equal(TimeSpan.FromMinutes(60), archived.Duration);

            archived.Merge(new SequenceInLongTermStorageEvent(archived.Source, archived.Camera, Ten.AddMinutes(50), TimeSpan.FromMinutes(20)));
            // The same arithmetic in minutes: 50 plus 20 ends at 70, past the first end at 60.
            Assert.Equal(TimeSpan.FromMinutes(70), archived.Duration);
        }

        [Fact]
        public void MergingASpanLyingInsideASequenceBlockingOrCacheEventKeepsItsEnd()
        {
            var source = Guid.NewGuid();
            var camera = Guid.NewGuid();
            var sequence = new SequenceEvent(source, camera, Ten, TimeSpan.FromMinutes(60));
            var blocking = new BlockingEvent(source, camera, Ten, TimeSpan.FromMinutes(60), 1);
            var cache = new VideoCacheEvent(source, camera, Ten, TimeSpan.FromMinutes(60));

            sequence.Merge(new SequenceEvent(source, camera, Ten.AddMinutes(10), TimeSpan.FromMinutes(20)));
            blocking.Merge(new BlockingEvent(source, camera, Ten.AddMinutes(10), TimeSpan.FromMinutes(20), 1));
            cache.Merge(new VideoCacheEvent(source, camera, Ten.AddMinutes(10), TimeSpan.FromMinutes(20)));

            Assert.Equal(TimeSpan.FromMinutes(60), sequence.Duration);
            Assert.Equal(TimeSpan.FromMinutes(60), blocking.Duration);
            Assert.Equal(TimeSpan.FromMinutes(60), cache.Duration);
        }

        [Fact]
        public void ArrangingTwoSequencesThatStartTogetherKeepsBothByPriority()
        {
            // The method is static and non-public, so it is looked up by name; after a rename the
            // lookup gives null and the Invoke below throws.
            var arrange = typeof(SequenceEvent).Assembly.GetType("Lantedor.Platform.Windows.Controls.Timeline.Events.TimelineEventsHelper")
                                               .GetMethod("ArrangeSequences", BindingFlags.Static | BindingFlags.NonPublic);
            var sequence = new SequenceEvent(Guid.Empty, Guid.Empty, Ten, TimeSpan.FromMinutes(30));
            var archived = new SequenceInLongTermStorageEvent(Guid.Empty, Guid.Empty, Ten, TimeSpan.FromMinutes(60));

            // Either input order: the recording (priority 0) covers the first half, the archived rest follows it.
            foreach (var input in new[] { new ITimelineEvent[] { archived, sequence }, new ITimelineEvent[] { sequence, archived } })
            {
                // Invoke returns object, and this cast fails at run time if the method's return
                // type changes.
                var arranged = (IEnumerable<(ITimelineEvent sequenceEvent, bool isEnhanced)>)arrange.Invoke(null, new object[] { input, TimeSpan.FromSeconds(30) });
                // The 30-minute recording at priority 0 keeps its place, and the 60-minute
                // archived span is cut to the 30 minutes after it, keeping its priority of -2.
                Assert.Equal(new[] { (Ten, TimeSpan.FromMinutes(30), 0), (Ten.AddMinutes(30), TimeSpan.FromMinutes(30), -2) },
                             arranged.Select(a => (a.sequenceEvent.EventTime, a.sequenceEvent.Duration, a.sequenceEvent.Priority)).ToArray());
            }
        }
    }
}

using System;
using Lantedor.Platform.Windows.Controls.Timeline.Events;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>The playback timeline's events: how merging neighbours stretches them.</summary>
    public class TimelineEventsTests
    {
        private static readonly DateTime Ten = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void MergingAMotionThatEndsEarlierKeepsTheLaterEnd()
        {
            var motion = new MotionEvent(Guid.NewGuid(), Guid.NewGuid(), Ten, TimeSpan.FromSeconds(60), 40);

            motion.Merge(new MotionEvent(motion.Source, motion.Camera, Ten.AddSeconds(10), TimeSpan.FromSeconds(20), 60));
            Assert.Equal(TimeSpan.FromSeconds(60), motion.Duration);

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
    }
}

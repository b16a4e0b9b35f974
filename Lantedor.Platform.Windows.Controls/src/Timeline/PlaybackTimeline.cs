using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// What the playback timelines share: the tick intervals they choose from.
    /// </summary>
    public partial class PlaybackTimeline
    {
        /// <summary>
        /// The tick intervals, from the finest to the coarsest minor tick. Each major tick falls on a round
        /// time (a second, a minute, an hour or a day and their usual fractions).
        /// </summary>
        public static List<TickInterval> TickIntervals { get; } = new List<TickInterval>
        {
            new TickInterval(10, 10),           // 10 ms, major every 100 ms
            new TickInterval(50, 10),           // 50 ms, major every 500 ms
            new TickInterval(100, 10),          // 100 ms, major every second
            new TickInterval(500, 10),          // 500 ms, major every 5 s
            new TickInterval(1000, 10),         // 1 s, major every 10 s
            new TickInterval(5000, 12),         // 5 s, major every minute
            new TickInterval(10000, 6),         // 10 s, major every minute
            new TickInterval(30000, 10),        // 30 s, major every 5 min
            new TickInterval(60000, 10),        // 1 min, major every 10 min
            new TickInterval(300000, 12),       // 5 min, major every hour
            new TickInterval(600000, 6),        // 10 min, major every hour
            new TickInterval(1800000, 12),      // 30 min, major every 6 h
            new TickInterval(3600000, 12),      // 1 h, major every 12 h
            new TickInterval(7200000, 12),      // 2 h, major every day
        };
    }
}

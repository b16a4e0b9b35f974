/*
 * Judges two timeline events equal when their start times match to the whole second and their
 * durations match exactly, so distinct objects can count as the same event.
 */
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    internal class TimelineEventComparer : IEqualityComparer<ITimelineEvent>
    {
        /// <summary>
        /// Rebuilds the value with everything below the second zeroed and Kind kept, e.g.
        /// 10:15:30.750 becomes 10:15:30.000.
        /// </summary>
        public static DateTime TrimMilliseconds(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0, dt.Kind);
        }

        #region Implementation of IEqualityComparer<in ITimelineEvent>

        public bool Equals(ITimelineEvent x, ITimelineEvent y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // Reached only when the references differ, so a single null means unequal; two nulls
            // already returned true above.
            if (x == null || y == null)
            {
                return false;
            }

            //Ignore milliseconds
            return TrimMilliseconds(x.EventTime).Equals(TrimMilliseconds(y.EventTime)) && x.Duration.Equals(y.Duration);
        }

        public int GetHashCode(ITimelineEvent obj)
        {
            // The hash uses times trimmed to the second, so events that Equals treats as equal
            // hash the same.
            return TrimMilliseconds(obj.EventTime).GetHashCode() ^ obj.Duration.GetHashCode();
        }

        #endregion Implementation of IEqualityComparer<in ITimelineEvent>
    }
}

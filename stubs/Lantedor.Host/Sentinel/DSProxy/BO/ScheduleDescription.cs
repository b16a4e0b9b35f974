// Stand-in for the host platform's description of a schedule in a list of schedules: which schedule, and whether it counts negated.
using System;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public class ScheduleDescription : IEquatable<ScheduleDescription>
    {
        /// <summary>For the XML serializer.</summary>
        public ScheduleDescription()
        {
        }

        public ScheduleDescription(Guid scheduleGuid, bool isNegated)
        {
            ScheduleGuid = scheduleGuid;
            IsNegated = isNegated;
        }

        public Guid ScheduleGuid { get; set; }

        /// <summary>The schedule covers what it does not cover.</summary>
        public bool IsNegated { get; set; }

        public ScheduleDescription Clone() => new ScheduleDescription(ScheduleGuid, IsNegated);

        public bool Equals(ScheduleDescription other) => other != null && other.ScheduleGuid == ScheduleGuid && other.IsNegated == IsNegated;

        public override bool Equals(object obj) => Equals(obj as ScheduleDescription);

        public override int GetHashCode() => ScheduleGuid.GetHashCode() ^ IsNegated.GetHashCode();
    }
}

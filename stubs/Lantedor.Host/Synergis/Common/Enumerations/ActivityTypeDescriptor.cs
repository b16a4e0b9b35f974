// Stand-in for the host platform's description of a kind of activity trail entry (its id and the text id of its name).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public sealed class ActivityTypeDescriptor
    {
        public ActivityTypeDescriptor(Guid id, int resourceId)
        {
            Id = id;
            ResourceId = resourceId;
        }

        public Guid Id { get; }

        /// <summary>The text id of the kind's name.</summary>
        public int ResourceId { get; }
    }
}

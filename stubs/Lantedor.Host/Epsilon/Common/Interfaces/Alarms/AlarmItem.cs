// Stand-in for the host platform's active alarm instance (Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmItem).
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public class AlarmItem
    {
        /// <summary>The number of this instance of the alarm.</summary>
        public int Id { get; set; }

        /// <summary>The alarm entity.</summary>
        public Guid UniqueId { get; set; }

        /// <summary>The entity that raised the alarm.</summary>
        public Guid Source { get; set; }

        public AlarmState State { get; set; }

        /// <summary>The fields of the alarm instance (no field is known here).</summary>
        public FieldsCollection ToFields()
        {
            return new FieldsCollection();
        }


        /// <summary>The priority of the alarm (1 is the highest).</summary>
        public int Priority { get; set; }


        /// <summary>When the alarm was triggered.</summary>
        public DateTime TriggerTime { get; set; }
    }
}

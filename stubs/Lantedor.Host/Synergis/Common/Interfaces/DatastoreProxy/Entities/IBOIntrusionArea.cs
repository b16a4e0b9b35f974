// Stand-in for the host platform's intrusion area business object.
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionArea : IBOEntity
    {
        ArmingState ArmingState { get; }

        IntrusionAreaAlarmState AlarmState { get; }
        IList<Guid> Cameras { get; set; }
        /// <summary>The intrusion unit (panel) the area belongs to.</summary>
        Guid IntrusionUnit { get; }

        /// <summary>The inputs of the area.</summary>
        IList<Guid> Inputs { get; }
    }
}

// Stand-in for the host platform's intrusion input device business object.
using System;
using System.Collections.Generic;
using Lantedor.IntrusionDetection.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOIntrusionInputDevice : IBODevice
    {
        IntrusionInputType InputType { get; }

        InputAlarmState AlarmState { get; }

        BypassedState BypassedState { get; }

        InputState InputState { get; }

        /// <summary>The entities whose alarms this input triggers.</summary>
        List<Guid> AlarmSources { get; }

        /// <summary>The icon of the input's type at that size.</summary>
        System.Drawing.Image GetInputTypeImage(Lantedor.Sentinel.Common.Config.Enumerations.ImageSize size);
    }
}

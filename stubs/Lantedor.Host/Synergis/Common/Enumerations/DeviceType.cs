// Stand-in for the host platform's device type enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DeviceType
    {
        Unknown = 0,
        Input,
        Output,
        Reader,
        CardReader,
        Camera,
        DigitalInput,
        InputFunction,
        OutputFunction,
        DigitalOutput,
        Invalid,
        IntrusionSensor,
        IntrusionRelay,
        Door,
        Elevator,
        Relay,
    }
}

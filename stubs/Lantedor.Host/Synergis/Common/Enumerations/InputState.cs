// Stand-in for the host platform's input state enumeration (Lantedor.Synergis.Common.Enumerations).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum InputState
    {
        Undefined = 0,
        Unknown,
        Normal,
        Active,
        Inactive,
        Open,
        Short,
        Trouble,
        TroubleClear,
        OffTrouble,
        Alarm,
        Clear,
        Engaged,
        None,
        Overridden,
        Offline,
        Reseting,
        Paused,
        NotUsed,
        Transition,
        Shunted,
        Violated,
    }
}

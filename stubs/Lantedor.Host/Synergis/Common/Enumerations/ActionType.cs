// Stand-in for the host platform's action kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ActionType
    {
        None = 0,
        SetOutputBehavior,
        TriggerOutput,
        Buzzer,
        BuzzerActiveIndefinitely,
        CustomAction,
    }
}

// Stand-in for the host platform's initial state of a unit's hardware.
using System;

namespace Lantedor.Synergis.Common.Interfaces.AccessManager
{
    public class UnitHardwareInitialState
    {
    }
}

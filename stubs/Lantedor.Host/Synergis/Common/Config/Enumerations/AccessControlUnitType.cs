// Stand-in for the host platform's access control unit kinds.
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    public enum AccessControlUnitType
    {
        Unknown = 0,
        HIDVertXController,
        HIDEdgeEvoController,
        Mercury,
        Personality,
        PowerNet,
        Controller,
    }
}

// Stand-in for the host platform's zone state enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ZoneState
    {
        Unknown = 0,
        Normal,
        Alarm,
        Trouble,
        None,
        Bypassed,
    }
}

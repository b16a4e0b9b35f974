// Stand-in for the host platform's zone kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ZoneType
    {
        Hardware = 0,
        Logical,
    }
}

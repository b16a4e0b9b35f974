// Stand-in for the host platform's device-extension types (one plug-in per type).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExtensionType : byte
    {
        None = 0,
        VertX = 3,
    }
}

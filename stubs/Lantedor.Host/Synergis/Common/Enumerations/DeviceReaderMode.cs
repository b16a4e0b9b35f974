// Stand-in for the host platform's reader modes.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum DeviceReaderMode
    {
        CardOnly = 0,
        CardAndPin,
        CardAndKeypad,
        CardKeypad,
    }
}

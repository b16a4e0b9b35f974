// Stand-in for the host platform's antipassback mode.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AntipassbackMode
    {
        None = 0,
        Soft,
        Hard,
        Timed,
        Global,
    }
}

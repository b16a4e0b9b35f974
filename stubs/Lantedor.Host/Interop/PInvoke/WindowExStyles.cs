// Stand-in for the host platform's Win32 extended window styles (WS_EX_*, winuser.h values).
using System;

namespace Lantedor.Interop.PInvoke
{
    [Flags]
    public enum WindowExStyles : uint
    {
        WS_EX_TRANSPARENT = 0x00000020,
        WS_EX_LAYERED = 0x00080000,
        WS_EX_LAYOUTRTL = 0x00400000,
    }
}

// Stand-in for the host platform's Win32 window styles (WS_*, winuser.h values).
using System;

namespace Lantedor.Interop.PInvoke
{
    [Flags]
    public enum WindowStyles : uint
    {
        WS_MAXIMIZEBOX = 0x00010000,
        WS_MINIMIZEBOX = 0x00020000,
        WS_THICKFRAME = 0x00040000,
        WS_CAPTION = 0x00C00000,
        WS_CHILD = 0x40000000,
    }
}

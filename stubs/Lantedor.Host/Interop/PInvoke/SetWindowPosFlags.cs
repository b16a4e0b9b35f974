// Stand-in for the host platform's Win32 SetWindowPos flags (SWP_*, winuser.h values).
using System;

namespace Lantedor.Interop.PInvoke
{
    [Flags]
    public enum SetWindowPosFlags : uint
    {
        SWP_NOREDRAW = 0x0008,
        SWP_NOOWNERZORDER = 0x0200,
        SWP_DEFERERASE = 0x2000,
        SWP_ASYNCWINDOWPOS = 0x4000,
    }
}

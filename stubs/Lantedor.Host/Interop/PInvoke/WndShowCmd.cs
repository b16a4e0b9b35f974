// Stand-in for the host platform's Win32 ShowWindow commands (SW_*, winuser.h values).
namespace Lantedor.Interop.PInvoke
{
    public enum WndShowCmd : uint
    {
        SW_HIDE = 0,
        SW_SHOWNOACTIVATE = 4,
    }
}

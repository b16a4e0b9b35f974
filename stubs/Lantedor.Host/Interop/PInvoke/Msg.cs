// Stand-in for the host platform's window message numbers (Lantedor.Interop.PInvoke.Msg), the Win32 values.
namespace Lantedor.Interop.PInvoke
{
    public enum Msg
    {
        WM_MOUSEMOVE = 0x0200,
    }
}

// Stand-in for the host platform's Win32 GetWindowLong indexes (GWL_*, winuser.h values).
namespace Lantedor.Interop.PInvoke
{
    public enum GWL
    {
        GWL_EXSTYLE = -20,
        GWL_STYLE = -16,
    }
}

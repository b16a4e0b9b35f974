// Stand-in for WPF's System.Windows.Interop.RenderMode (tests under Mono): hardware rendering or software only.
namespace System.Windows.Interop
{
    public enum RenderMode
    {
        Default,
        SoftwareOnly
    }
}

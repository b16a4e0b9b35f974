// Stand-in for WPF's System.Windows.Media.RenderOptions (tests under Mono): the process's render mode, held as set.
namespace System.Windows.Media
{
    public static class RenderOptions
    {
        public static System.Windows.Interop.RenderMode ProcessRenderMode { get; set; }
    }
}

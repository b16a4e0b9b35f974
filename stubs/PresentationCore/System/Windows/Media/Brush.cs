// Stand-in for WPF's System.Windows.Media.Brush (tests under Mono). Not a Freezable here: Mono's
// DependencyObject cannot compare itself (Equals throws), and view models compare brushes when set.
namespace System.Windows.Media
{
    public abstract class Brush
    {
    }
}

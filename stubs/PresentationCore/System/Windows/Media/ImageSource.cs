// Stand-in for WPF's System.Windows.Media.ImageSource (tests under Mono).
namespace System.Windows.Media
{
    public abstract class ImageSource : Freezable
    {
    }
}

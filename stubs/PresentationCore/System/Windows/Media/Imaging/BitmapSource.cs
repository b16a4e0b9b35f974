// Stand-in for WPF's System.Windows.Media.Imaging.BitmapSource (tests under Mono): an image of a size.
namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public virtual int PixelWidth { get; protected set; }
        public virtual int PixelHeight { get; protected set; }
    }
}

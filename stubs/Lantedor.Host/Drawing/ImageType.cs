// Stand-in for the host platform's Lantedor.Drawing.ImageType: the file format of an image.
namespace Lantedor.Drawing
{
    public enum ImageType
    {
        Unknown,
        Bmp,
        Gif,
        Jpeg,
        Png,
        Bitmap = Bmp,
        GIF = Gif,
        Jpg = Jpeg,
    }
}

namespace Lantedor.Media.Common
{
    /// <summary>The YUV to RGB matrix a frame was encoded with.</summary>
    public enum YuvColorSpace
    {
        Unspecified = 0,
        BT601,
        BT709,
    }
}

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// The axis an image is flipped across.
    /// </summary>
    public enum FlipDirection
    {
        Horizontal,
        Vertical,
    }
}

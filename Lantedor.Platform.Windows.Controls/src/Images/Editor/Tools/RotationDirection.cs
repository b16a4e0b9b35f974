namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// The way an image is turned by a quarter.
    /// </summary>
    public enum RotationDirection
    {
        Clockwise,
        Counterclockwise,
    }
}

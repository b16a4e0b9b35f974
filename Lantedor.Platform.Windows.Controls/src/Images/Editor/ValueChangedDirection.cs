namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Which side of the cropping box the user changed.
    /// </summary>
    public enum ValueChangedDirection
    {
        Width,
        Height,
    }
}

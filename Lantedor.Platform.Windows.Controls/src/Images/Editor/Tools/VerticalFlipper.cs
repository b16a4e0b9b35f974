namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// This class provides the vertical flipping/mirroring functionality.
    /// </summary>
    [ToolId("{3A9C4746-98CB-4D53-9E79-0C4A2F0CD4C4}")]
    internal sealed class VerticalFlipper : FlipTool
    {
        /// <summary>
        /// Gets the vertical flip direction.
        /// </summary>
        protected override FlipDirection FlipDirection => FlipDirection.Vertical;
    }
}

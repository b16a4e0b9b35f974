namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// This class provides the horizontal flipping/mirroring functionality.
    /// </summary>
    [ToolId("{9BAD1BB7-A59D-4BDD-AA49-8D370C8A02F6}")]
    internal sealed class HorizontalFlipper : FlipTool
    {
        /// <summary>
        /// Gets the horizontal flip direction.
        /// </summary>
        protected override FlipDirection FlipDirection => FlipDirection.Horizontal;
    }
}

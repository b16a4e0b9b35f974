namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// A tool that stays active while the user sets it up (cropping, transparency), unlike the tools applied at
    /// once (rotate, flip).
    /// </summary>
    internal interface IConfigurableTool : ITool
    {
    }
}

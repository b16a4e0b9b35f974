/*
 * Makes the shared rotation tool turn the image by +90 degrees, the clockwise case.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
	[ToolId("{95A5B5DF-2DE0-463B-9E65-956A94CAB0E7}")]
	internal sealed class ClockwiseRotater : RotationTool
	{
		protected override RotationDirection RotationDirection
		{
			get
			{
				return RotationDirection.Clockwise;
			}
		}
	}
}

/*
 * Makes the shared rotation tool turn the image by -90 degrees, the counterclockwise case.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
	[ToolId("{9A41D5FC-C009-4E99-8873-60E831815F0F}")]
	internal sealed class CounterclockwiseRotater : RotationTool
	{
		protected override RotationDirection RotationDirection
		{
			get
			{
				return RotationDirection.Counterclockwise;
			}
		}
	}
}

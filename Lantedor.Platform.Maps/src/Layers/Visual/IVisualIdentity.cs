
/*
 * Gives a visual element a display name and a description.
 */
namespace Lantedor.Platform.Maps.Layers.Visual
{
	public interface IVisualIdentity
	{
		string Name { get; }
		string Description { get; }
	}
}

// Stand-in for the host platform's map item that blocks fields of view, such as a wall (Lantedor.Platform.Interfaces.Maps.IFieldOfViewBlockingItem).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IFieldOfViewBlockingItem
    {
        System.Collections.Generic.List<System.Windows.Point> Points { get; }

        bool CanRotate { get; }

        double Rotation { get; }
    }
}

// Stand-in for the host platform's custom map panel contract (Lantedor.Platform.Interfaces.Maps.ICustomMapPanel): a
// panel a plug-in docks beside a map. Nothing in this tree calls it through the interface.
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ICustomMapPanel
    {
    }
}

// Stand-in for the host platform's monitoring of a shown map (alarms, events and correlation data drawn on it) (Lantedor.Platform.Interfaces.Maps.IMapMonitoring).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapMonitoring
    {
    }
}

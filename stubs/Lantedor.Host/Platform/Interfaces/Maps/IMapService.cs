// Stand-in for the host platform's workspace maps service (Lantedor.Platform.Interfaces.Maps.IMapService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapService
    {

        /// <summary>Watches the fields of view shown on the maps (null when none is watched).</summary>
        IMapFieldOfViewsMonitoring FovMonitoring { get; }
    }
}

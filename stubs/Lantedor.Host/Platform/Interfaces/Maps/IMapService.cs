// Stand-in for the host platform's workspace maps service (Lantedor.Platform.Interfaces.Maps.IMapService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapService
    {
        /// <summary>The map objects and places matching the searched text of the context.</summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<MapSearcherResult>> SearchAsync(MapSearcherContext context);

        /// <summary>The map layers the workspace offers.</summary>
        System.Collections.Generic.IEnumerable<ILayerDescriptor> GetLayers();
    }
}

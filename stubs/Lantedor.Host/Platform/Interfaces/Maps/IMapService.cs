// Stand-in for the host platform's workspace maps service (Lantedor.Platform.Interfaces.Maps.IMapService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapService
    {
        /// <summary>The map layers the workspace offers.</summary>
        System.Collections.Generic.IEnumerable<ILayerDescriptor> GetLayers();
    }
}

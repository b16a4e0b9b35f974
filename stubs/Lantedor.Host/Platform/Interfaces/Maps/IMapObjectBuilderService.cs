// Stand-in for the host platform's workspace service building map objects from data (Lantedor.Platform.Interfaces.Maps.IMapObjectBuilderService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectBuilderService
    {
        /// <summary>Raised when map objects it built must be built again.</summary>
        event System.EventHandler<InvalidatedEventArgs> Invalidated;

        /// <summary>The map objects built for the map, area and page of the context.</summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<IMapObject>> QueryAsync(MapObjectBuilderContext context, System.Threading.CancellationToken cancellationToken);
    }
}

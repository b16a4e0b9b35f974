// Stand-in for the host platform's workspace service building map objects from data (Lantedor.Platform.Interfaces.Maps.IMapObjectBuilderService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectBuilderService
    {
        /// <summary>Raised when map objects it built must be built again.</summary>
        event System.EventHandler<InvalidatedEventArgs> Invalidated;


        /// <summary>Whether a handler is subscribed to <see cref="Invalidated"/>.</summary>
        bool IsSomeoneListeningForInvalidatedEventHandler();

        /// <summary>Builds the map objects the fields describe for the map and view of the context.</summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<IMapObject>> BuildAsync(MapObjectBuilderContext context, Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection fields);

        /// <summary>The map objects built for the map, area and page of the context.</summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<IMapObject>> QueryAsync(MapObjectBuilderContext context, System.Threading.CancellationToken cancellationToken);
    }
}

// Stand-in for the host platform's workspace maps service (Lantedor.Platform.Interfaces.Maps.IMapService).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapService
    {
        /// <summary>The map objects and places matching the searched text of the context.</summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IList<MapSearcherResult>> SearchAsync(MapSearcherContext context);

        /// <summary>The map layers the workspace offers.</summary>
        System.Collections.Generic.IEnumerable<ILayerDescriptor> GetLayers();

        /// <summary>The monitoring of the fields of view shown on the maps.</summary>
        IMapFieldOfViewsMonitoring FovMonitoring { get; }

        /// <summary>The area holding the entity, chosen by the user when there are several (null when none is chosen).</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity SelectAreaFromEntity(System.Guid entityId);

        /// <summary>The areas (maps) holding the entity.</summary>
        System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity> GetAreasFromEntity(System.Guid entityId);

        /// <summary>The areas holding any of the entities, chosen by the user when there are several (null when none is chosen).</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity SelectAreaFromEntities(System.Collections.Generic.IEnumerable<System.Guid> entityIds);

        /// <summary>The areas holding any of the entities.</summary>
        System.Collections.Generic.IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity> GetAreasFromEntities(System.Collections.Generic.IEnumerable<System.Guid> entityIds);

        /// <summary>Whether the popup asking the user to choose an area is open.</summary>
        bool IsEntitySelectionPopupOpen { get; }

        /// <summary>Closes the popup asking the user to choose an area.</summary>
        void CloseEntitySelectionPopup();

        /// <summary>The views of the map objects on the map of that context.</summary>
        System.Collections.Generic.IList<IMapObjectView> CreateViews(System.Collections.Generic.IList<IMapObject> mapObjects, IMapContext mapContext);
    }
}

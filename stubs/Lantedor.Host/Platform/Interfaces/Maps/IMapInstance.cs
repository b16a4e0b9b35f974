// Stand-in for the host platform's one shown map (Lantedor.Platform.Interfaces.Maps.IMapInstance).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapInstance
    {
        /// <summary>Raised when views have been created for map objects that came into the shown area.</summary>
        event System.EventHandler ViewsCreated;

        /// <summary>The area of the map shown.</summary>
        Lantedor.Mapping.Interface.LatLngRectangle ViewArea { get; set; }

        /// <summary>The engine drawing the map.</summary>
        Lantedor.Mapping.Interface.IMapEngine MapEngine { get; }

        /// <summary>The view of the map object with that id, or null when it has none.</summary>
        IMapObjectView GetView(System.Guid mapObjectId);

        /// <summary>The views on the map.</summary>
        System.Collections.Generic.IList<IMapObjectView> GetViews();

        /// <summary>Zooms the map so that the view fills it.</summary>
        void ZoomOnView(IMapObjectView view);

        /// <summary>The id of the shown map.</summary>
        System.Guid MapId { get; set; }

        /// <summary>Removes the object and its view from the map.</summary>
        void Remove(IMapObject mapObject);

        /// <summary>The shown map.</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOMap GetMap();

        /// <summary>The place on the map under that pixel of the view.</summary>
        Lantedor.Geometry.Coordinate PixelToCoordinate(System.Windows.Point pixel);

        /// <summary>The layers of the shown map.</summary>
        Lantedor.Mapping.Interface.Layers.IMapLayerManager LayerManager { get; }
    }
}

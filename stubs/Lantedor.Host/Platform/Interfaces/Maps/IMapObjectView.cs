// Stand-in for the host platform's visual of a map object (Lantedor.Platform.Interfaces.Maps.IMapObjectView).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObjectView
    {
        /// <summary>The id of the shown object.</summary>
        System.Guid UniqueId { get; }

        /// <summary>Where the view stands on the map.</summary>
        Lantedor.Geometry.Coordinate Location { get; }

        double ActualWidth { get; }

        double ActualHeight { get; }

        System.Windows.Visibility Visibility { get; set; }

        /// <summary>Whether the view is selected on the map.</summary>
        bool IsSelected { get; set; }

        /// <summary>The map object the view shows.</summary>
        IMapObject MapObject { get; }

        /// <summary>True when the view is measured at its real size, false when its bounds give its size.</summary>
        bool UseDefaultBounds { get; }

        /// <summary>The view's bounds on the map canvas, in pixels.</summary>
        System.Windows.Rect GetBounds();

        /// <summary>The entities to load before the view is shown.</summary>
        System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch();

        /// <summary>The further entities the view shows (devices, parents), loaded after the first ones.</summary>
        System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> PrefetchExtended(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy);

        /// <summary>Whether the view is hidden in a cluster.</summary>
        bool IsClustered { get; set; }

        /// <summary>Whether the view stands in the area of the map shown.</summary>
        bool InViewArea { get; }

        /// <summary>Shows or hides the view as its state (cluster, layer, view area) asks.</summary>
        void ApplyVisibility();

        /// <summary>The id of the view on the map.</summary>
        System.Guid Id { get; }

        /// <summary>The layer the view is drawn in.</summary>
        System.Guid LayerId { get; }

        /// <summary>The map engine the view is drawn by (null before it is initialized).</summary>
        Lantedor.Mapping.Interface.IMapEngine MapEngine { get; }

        /// <summary>Attaches the view to the workspace and to the map showing it.</summary>
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IMapInstance mapInstance);

        /// <summary>Marks the parts of the view given by the flags as out of date.</summary>
        void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate);

        /// <summary>Applies an event update to the view.</summary>
        void Update(Lantedor.Synergis.Routables.Events.EventUpdateData updateData);

        /// <summary>Hides the notification the view shows.</summary>
        void HideNotification();
    }
}

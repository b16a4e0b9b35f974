// Stand-in for the host platform's mapping-engine shared component contract (Lantedor.Synergis.Common.Interfaces.MappingEngine.IMappingEngine).
namespace Lantedor.Synergis.Common.Interfaces.MappingEngine
{
    public interface IMappingEngine : Lantedor.Workspace.SharedComponents.ISharedComponent
    {
        /// <summary>Raised once the map is loaded and shown.</summary>
        event System.EventHandler<System.EventArgs> MapLoaded;

        event System.EventHandler<Lantedor.Mapping.Interface.RegionsEventArgs> RegionAdded;

        event System.EventHandler<Lantedor.Mapping.Interface.RegionsEventArgs> RegionRemoved;

        event System.EventHandler<Lantedor.Mapping.Interface.RegionsEventArgs> RegionSelected;

        /// <summary>Whether the component has been created (its view built).</summary>
        bool IsCreated { get; }

        /// <summary>Whether the map is loaded and visible.</summary>
        bool IsMapLoaded { get; }

        /// <summary>Whether the map is editing its objects or regions.</summary>
        bool IsEditing { get; set; }

        /// <summary>The rank of the engine among the monitor's engines; the highest is used.</summary>
        int Priority { get; }

        /// <summary>The map host for fast actions, or null when the engine has none.</summary>
        Lantedor.Platform.Interfaces.Maps.IMapHost MapHost { get; }

        void AddRegion(System.Guid regionGuid, Lantedor.Platform.Interfaces.LicensePlateManagement.IPolygon polygon);

        void RemoveRegion(System.Guid regionGuid);

        void SelectRegion(System.Guid regionGuid);

        void ClearSelectedRegions();

        void ShowRegions();

        void HideRegions();

        /// <summary>Fits the map to what it shows.</summary>
        void OptimizeMap();

        /// <summary>Fits the map to the coordinates.</summary>
        void OptimizeMap(System.Collections.Generic.List<Lantedor.Geometry.Coordinate> coordinates);
    }
}

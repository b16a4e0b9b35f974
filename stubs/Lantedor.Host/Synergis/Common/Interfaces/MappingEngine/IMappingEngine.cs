// Stand-in for the host platform's mapping-engine shared component contract (Lantedor.Synergis.Common.Interfaces.MappingEngine.IMappingEngine).
namespace Lantedor.Synergis.Common.Interfaces.MappingEngine
{
    public interface IMappingEngine : Lantedor.Workspace.SharedComponents.ISharedComponent
    {
        /// <summary>Whether the engine has been created (its map control made).</summary>
        bool IsCreated { get; }

        /// <summary>Whether a map is loaded in the engine.</summary>
        bool IsMapLoaded { get; }

        /// <summary>The map host of the engine, null when it offers none.</summary>
        Lantedor.Platform.Interfaces.Maps.IMapHost MapHost { get; }

        /// <summary>Where the engine ranks among the engines of a monitor: the highest is used.</summary>
        int Priority { get; }

        /// <summary>Shows the regions drawn on the map.</summary>
        void ShowRegions();

        /// <summary>Raised when a map has been loaded.</summary>
        event System.EventHandler<System.EventArgs> MapLoaded;
    }
}

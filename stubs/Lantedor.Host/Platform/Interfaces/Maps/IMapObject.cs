// Stand-in for the host platform's object shown on a map (Lantedor.Platform.Interfaces.Maps.IMapObject).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObject
    {
        double Latitude { get; set; }

        double Longitude { get; set; }

        /// <summary>The unique id of the object.</summary>
        System.Guid Guid { get; }

        /// <summary>The entity the object stands for, if any.</summary>
        System.Guid? Link { get; set; }

        /// <summary>The fields of the last event shown on the object.</summary>
        Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection Fields { get; set; }

        /// <summary>The number of active items a cluster object holds.</summary>
        int ClusteredActiveItems { get; }

        /// <summary>The width of the object in degrees of longitude.</summary>
        double RelativeWidth { get; set; }

        /// <summary>The height of the object in degrees of latitude.</summary>
        double RelativeHeight { get; set; }

        /// <summary>The rotation of the object in degrees.</summary>
        double Rotation { get; }

        /// <summary>The scale of the object.</summary>
        System.Windows.Point Scale { get; }

        /// <summary>The drawing order of the object.</summary>
        int ZIndex { get; }

        /// <summary>Reads the object back from the XML it was saved as on that map; false when the XML is not such data.</summary>
        bool Deserialize(System.Guid mapId, string xml);

        /// <summary>The id of the object's kind.</summary>
        System.Guid Type { get; }

        /// <summary>The layer the object is shown on.</summary>
        System.Guid LayerId { get; }

        /// <summary>The file the object shows, if any.</summary>
        System.Guid? File { get; }

        /// <summary>The object as saved on its map.</summary>
        string Data { get; set; }

        /// <summary>Gives the object its id and the map it is on.</summary>
        void SetInitialParameters(System.Guid uniqueId, System.Guid? mapId);

        /// <summary>Binds the object to its workspace and the provider that holds it.</summary>
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IMapObjectProvider owner);

        /// <summary>Writes the object as XML for that map.</summary>
        string Serialize(System.Guid mapId);

        /// <summary>The entities to load before the object is shown.</summary>
        System.Collections.Generic.IEnumerable<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch();

        /// <summary>Called once the entities of <see cref="Prefetch"/> are loaded.</summary>
        void OnPrefetchCompleted();

        /// <summary>Whether the object may be grouped with others in a cluster.</summary>
        bool IsClusterable { get; }

        /// <summary>The map the object is on.</summary>
        System.Guid? Map { get; }

        /// <summary>The cluster the object is grouped in (empty when it is shown alone).</summary>
        System.Guid ClusterId { get; set; }

        /// <summary>A one-line description of the object for diagnostic logs.</summary>
        string GetDebugSummary();

    }
}

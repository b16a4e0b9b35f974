// Stand-in for the host platform's object shown on a map (Lantedor.Platform.Interfaces.Maps.IMapObject).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMapObject
    {
        double Latitude { get; }

        double Longitude { get; }

        /// <summary>The unique id of the object.</summary>
        System.Guid Guid { get; }

        /// <summary>The entity the object stands for, if any.</summary>
        System.Guid? Link { get; set; }

        /// <summary>The fields of the last event shown on the object.</summary>
        Lantedor.Synergis.Common.Interfaces.Fields.FieldsCollection Fields { get; set; }

        /// <summary>The number of active items a cluster object holds.</summary>
        int ClusteredActiveItems { get; }

        /// <summary>The width of the object in degrees of longitude.</summary>
        double RelativeWidth { get; }

        /// <summary>The height of the object in degrees of latitude.</summary>
        double RelativeHeight { get; }

        /// <summary>The rotation of the object in degrees.</summary>
        double Rotation { get; }

        /// <summary>The scale of the object.</summary>
        System.Windows.Point Scale { get; }

        /// <summary>The drawing order of the object.</summary>
        int ZIndex { get; }

        /// <summary>Reads the object back from the XML it was saved as on that map; false when the XML is not such data.</summary>
        bool Deserialize(System.Guid mapId, string xml);

        /// <summary>A one-line description of the object for diagnostic logs.</summary>
        string GetDebugSummary();

        /// <summary>Whether the object may be grouped with others in a cluster.</summary>
        bool IsClusterable { get; }
    }
}

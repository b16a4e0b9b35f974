// Stand-in for the host platform's map business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMap : IBOEntity
    {
        /// <summary>The areas the map is a floor of, with its place among their floors.</summary>
        System.Collections.Generic.Dictionary<System.Guid, MapFloorData> FloorInfo { get; }

        /// <summary>Whether the map is a geographic map (and not an image).</summary>
        bool GeoLocalized { get; }

        /// <summary>The area the map belongs to.</summary>
        System.Guid AssociatedArea { get; }

        double ScaleFactor { get; set; }

        /// <summary>The highest zoom level of the map.</summary>
        int MaxZoom { get; }

        /// <summary>The map provider of a geographic map; empty for an image map.</summary>
        System.Guid ProviderId { get; }

        bool LockZoom { get; }

        bool LockDisplay { get; }

        /// <summary>The layers shown on the map.</summary>
        System.Collections.Generic.IList<Lantedor.Platform.Interfaces.Maps.IVisibleLayer> Layers { get; }

        /// <summary>The view the map opens on.</summary>
        Lantedor.Platform.Interfaces.Maps.MapViewXml DefaultView { get; }

        /// <summary>The geographic reference of an image map; null when it has none.</summary>
        Lantedor.Geolocation.GeoReference GeoReference { get; }

        /// <summary>The version of the map's last upload to the map server (empty before any).</summary>
        System.Guid Version { get; }

        /// <summary>The host names of the map servers holding the map's tiles.</summary>
        System.Collections.Generic.IList<string> ServerUris { get; }

        /// <summary>The objects placed on the map.</summary>
        System.Collections.Generic.IList<IMapObject> MapObjects { get; }

        /// <summary>The walls of the map drawn from its CAD file (null when it has none).</summary>
        Lantedor.Synergis.Common.XmlBusinessObjects.Map.XmlMapWallInfo WallInfo { get; }

        /// <summary>The margins cropped off the map image.</summary>
        System.Windows.Thickness Crop { get; }

        /// <summary>The rotation of the map image, in degrees.</summary>
        double Rotation { get; }
    }
}

// Stand-in for the host's kinds of map engine: map provider configurations and geocoders carry one, so it lives with
// them in the host, under the namespace the client's map code names.
namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// The kinds of map engine (and of map provider) the client knows. <see cref="MappingHelper"/>
    /// finds the engine class of a kind through its <see cref="MappingTypeAttribute"/>.
    /// </summary>
    public enum MappingType
    {
        Unknown,
        Lantedor,
        BeNomad,
        Bing,
        Aerial,
        Esri,
        EsriMaps100,
        Google,
        GMap,
        Navtec,
        Osm,
        Wms,
        Wmts,
        Yahoo,
    }
}

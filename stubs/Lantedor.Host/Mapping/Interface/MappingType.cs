// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the kinds of map engine / provider.
namespace Lantedor.Mapping.Interface
{
    public enum MappingType
    {
        Unknown,
        Lantedor,
        BeNomad,
        Bing,
        Aerial,
        Esri,
        Google,
        GMap,
        Navtec,
        Osm,
        Wms,
        Wmts,
        Yahoo,
    }
}

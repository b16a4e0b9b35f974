// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the styles of map a map engine draws.
namespace Lantedor.Mapping.Interface
{
    public enum MapStyle
    {
        Map,
        Road,
        RoadsNavigation,
        ESRI_WorldImagery,
        ESRI_WorldImageryWithLabels,
    }
}

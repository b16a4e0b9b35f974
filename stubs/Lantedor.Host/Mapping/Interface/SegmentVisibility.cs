// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): how much of a segment the map view shows.
namespace Lantedor.Mapping.Interface
{
    public enum SegmentVisibility
    {
        NONE,
        NotVisible,
    }
}

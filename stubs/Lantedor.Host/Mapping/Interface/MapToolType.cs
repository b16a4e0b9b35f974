// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the tool active on a map.
namespace Lantedor.Mapping.Interface
{
    public enum MapToolType
    {
        None,
        PolygonSelection,
        HeadingSelection,
        DroppedPin,
        Pan,
    }
}

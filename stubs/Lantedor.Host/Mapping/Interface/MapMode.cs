// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the modes of a map engine.
namespace Lantedor.Mapping.Interface
{
    public enum MapMode
    {
        Map,
        Road,
    }
}

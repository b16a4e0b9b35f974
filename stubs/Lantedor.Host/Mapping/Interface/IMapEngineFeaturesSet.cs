// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): what a map engine supports.
namespace Lantedor.Mapping.Interface
{
    public interface IMapEngineFeaturesSet
    {
    }
}

// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the options page of a map engine.
namespace Lantedor.Mapping.Interface
{
    public interface IMapOptions
    {
    }
}

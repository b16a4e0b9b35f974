// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the information of the map shown by an engine.
namespace Lantedor.Mapping.Interface
{
    public interface IMapInformation
    {
    }
}

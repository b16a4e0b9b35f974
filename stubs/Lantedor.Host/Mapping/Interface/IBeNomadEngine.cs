// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.IBeNomadEngine): the BeNomad map engine.
namespace Lantedor.Mapping.Interface
{
    public interface IBeNomadEngine : IMapEngine
    {
    }
}

// Stand-in for the host platform's mapping-engine shared component contract (Lantedor.Synergis.Common.Interfaces.MappingEngine.IMappingEngine).
namespace Lantedor.Synergis.Common.Interfaces.MappingEngine
{
    public interface IMappingEngine
    {
    }
}

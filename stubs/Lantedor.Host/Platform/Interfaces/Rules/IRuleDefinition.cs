// Stand-in for the host's rule definition contract.
namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IRuleDefinition
    {
        string Code { get; }
        int Version { get; }
        string Name { get; }
    }
}

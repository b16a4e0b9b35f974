// Stand-in for the host's rule trigger contract.
namespace Lantedor.Platform.Interfaces.Rules
{
    public interface ITriggerItem
    {
    }
}

// Stand-in for the host platform's base of when an event filter configuration is active.
namespace Lantedor.Directory.Proxy.BO.EventFilterConfiguration
{
    public abstract class ActivationDefinition : Lantedor.Platform.EventFiltering.EventFilterActivationDefinition
    {
    }
}

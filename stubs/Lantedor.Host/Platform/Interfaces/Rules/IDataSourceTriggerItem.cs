// Stand-in for the host's data-source trigger contract.
using Lantedor.Platform.Interfaces.Correlation;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IDataSourceTriggerItem : ITriggerItem
    {
        IDataSourceRegistration Registration { get; }
    }
}

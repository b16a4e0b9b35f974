// Stand-in for the host's event trigger contract.
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IEventTriggerItem : ITriggerItem
    {
        EventTypeData Event { get; }
    }
}

// Stand-in for the host's history trigger contract (wraps another trigger).
namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IHistoryTriggerItem : ITriggerItem
    {
        ITriggerItem Item { get; }
    }
}

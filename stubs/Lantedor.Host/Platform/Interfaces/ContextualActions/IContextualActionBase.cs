// Stand-in for the host platform's base of a contextual action item (an action or a group the service hands out).
namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualActionBase
    {
    }
}

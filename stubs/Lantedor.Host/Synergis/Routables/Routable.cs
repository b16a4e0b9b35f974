// Stand-in for the host platform's base of what is sent through the Directory (events, actions): its kind.
namespace Lantedor.Synergis.Routables
{
    public abstract class Routable
    {
        public abstract RoutableType RoutableType { get; }
    }
}

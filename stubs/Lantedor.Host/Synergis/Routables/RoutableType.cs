// Stand-in for the host platform's kinds of routable (what a message sent through the Directory carries).
namespace Lantedor.Synergis.Routables
{
    public enum RoutableType
    {
        Event,
        Action,
    }
}

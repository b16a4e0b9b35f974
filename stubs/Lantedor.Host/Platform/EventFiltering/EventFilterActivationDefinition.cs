// Stand-in for the host platform's base of the definitions of when an event filter is in force (the specific, duration
// and coverage definitions of the directory proxy derive from it).
namespace Lantedor.Platform.EventFiltering
{
    public abstract class EventFilterActivationDefinition
    {
    }
}

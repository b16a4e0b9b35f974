/*
 * Enumerates application lifecycle states, from Idle through Stopped, plus Faulted.
 */
namespace TelroTo.Core.Models
{
    public enum ApplicationState
    {
        Idle,
        Initializing,
        Initialized,
        Starting,
        Started,
        Stopping,
        Stopped,
        Faulted
    }
}

// Stand-in for the host platform's user entity.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOEntity
    {
        string FirstName { get; }

        string LastName { get; }

        /// <summary>Whether the user is logged on somewhere (Running).</summary>
        RunningState RunningState { get; }
    }
}

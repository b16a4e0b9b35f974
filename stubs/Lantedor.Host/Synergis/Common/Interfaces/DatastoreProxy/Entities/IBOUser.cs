// Stand-in for the host platform's user business object.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOEntity
    {
        string FirstName { get; }

        string LastName { get; }

        /// <summary>The user's own XML data (preferences).</summary>
        string XmlData { get; set; }

        bool IsGranted(Privilege privilege);
        /// <summary>Whether the user is logged on somewhere (Running).</summary>
        RunningState RunningState { get; }
    }
}

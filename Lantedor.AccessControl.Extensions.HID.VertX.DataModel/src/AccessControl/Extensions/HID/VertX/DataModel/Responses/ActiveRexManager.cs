using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Manages the list of active REX inputs
    /// </summary>
    public static class ActiveRexManager
    {
        /// <summary>
        /// A list associating interface guids to a list of reader
        /// positions for which the REX input is active.
        /// </summary>
        private static readonly Dictionary<System.Guid, HashSet<string>> s_listOfActiveRex = new Dictionary<System.Guid, HashSet<string>>();

        /// <summary>
        /// Gets the list of active REX inputs for an interface.
        /// </summary>
        /// <param name="unitGuid">Unique identifier of the interface.</param>
        /// <returns>A list of REX associated with the interface.</returns>
        public static HashSet<string> GetList(System.Guid unitGuid)
        {
            // Every access to the static dictionary is done under this lock, so units can be
            // looked up from several threads.
            lock (s_listOfActiveRex)
            {
                // The first request for a unit creates and stores an empty set, so the result is
                // never null and later calls get the same instance.
                if (!s_listOfActiveRex!.TryGetValue(unitGuid, out HashSet<string>? listOfRex))
                {
                    listOfRex = new HashSet<string>();
                    s_listOfActiveRex.Add(unitGuid, listOfRex);
                }

                // The returned set is shared and lives on after the lock is released, so callers
                // that change it from several threads must arrange their own locking.
                return listOfRex!;
            }
        }
    }
}

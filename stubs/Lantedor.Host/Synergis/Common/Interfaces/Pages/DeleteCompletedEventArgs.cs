// Stand-in for the host's configuration page event arguments (IConfigurationPage events).
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Raised when a deletion of entities is over, with the entities that were deleted.
    /// </summary>
    public class DeleteCompletedEventArgs : EventArgs
    {
        public DeleteCompletedEventArgs(List<Guid> deletedEntities)
        {
            DeletedEntities = deletedEntities ?? new List<Guid>();
        }

        /// <summary>Gets the entities that were deleted (empty when none was).</summary>
        public List<Guid> DeletedEntities { get; }
    }
}

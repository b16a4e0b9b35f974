using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This interface defines the contract for a view that is used to solve conflicts when imported entities are already existing.
    /// </summary>
    public interface IConflictResolutionView
    {
        /// <summary>
        /// Sets the imported entities.
        /// </summary>
        /// <param name="lstEntities">The list of entities.</param>
        void SetImportedEntities(List<IBOEntity> lstEntities);

        /// <summary>
        /// Sets the local entities.
        /// </summary>
        /// <param name="lstEntities">The list of entities.</param>
        void SetLocalEntities(List<IBOEntity> lstEntities);

        /// <summary>
        /// Sets the merge guid to the two entities.
        /// </summary>
        /// <param name="importedEntityGuid">The imported entity guid.</param>
        /// <param name="localEntityGuid">The local entity guid.</param>
        void SetMerge(Guid importedEntityGuid, Guid localEntityGuid);
    }
}

// Stand-in for the host platform's entity copied from another system (it keeps its id there).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ITranslatableBOEntity : IBOEntity
    {
        /// <summary>The entity's id in its original system (empty when not known).</summary>
        Guid OriginalId { get; }
    }
}

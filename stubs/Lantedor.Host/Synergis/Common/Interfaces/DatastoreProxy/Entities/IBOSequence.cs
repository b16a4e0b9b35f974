// Stand-in for the host platform's camera sequence entity (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSequence).
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSequence : IBOEntity
    {
        /// <summary>The sequence's steps, in order.</summary>
        List<ISequenceChild> SequenceChildList { get; }
    }
}

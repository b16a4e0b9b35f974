// Stand-in for the host platform's area business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOArea : IBOEntity
    {
        AntipassbackMode AntipassbackMode { get; }
        bool AntipassbackStrict { get; }
        int AntipassbackTimeout { get; }
        IList<Guid> PerimeterDoors { get; }
        IList<Guid> IncludedAreas { get; }
        IBehavior GetBehavior(BehaviorType type);

        /// <summary>The intrusion area the area stands for (Guid.Empty when none).</summary>
        Guid IntrusionArea { get; }
    }
}

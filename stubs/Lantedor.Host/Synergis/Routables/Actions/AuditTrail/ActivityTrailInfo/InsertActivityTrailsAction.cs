// Stand-in for the host platform's action that records activity trail entries.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.AuditTrail;

namespace Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo
{
    public class InsertActivityTrailsAction : RoutableAction
    {
        public List<Lantedor.Synergis.Common.Interfaces.AuditTrail.ActivityTrailInfo> InsertList { get; } = new List<Lantedor.Synergis.Common.Interfaces.AuditTrail.ActivityTrailInfo>();
    }
}

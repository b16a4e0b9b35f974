// Stand-in for the host platform's action that asks a role to enroll (create) a unit: where the unit goes and how to
// reach it.
using System;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class EnrollUnitAction : RoutableAction
    {
        public Guid Area { get; set; }

        public Guid ExternalSystem { get; set; }

        /// <summary>The id that the progress reports of this request carry.</summary>
        public Guid RequestId { get; set; }

        public AddUnitInfo UnitInfo { get; set; }
    }
}

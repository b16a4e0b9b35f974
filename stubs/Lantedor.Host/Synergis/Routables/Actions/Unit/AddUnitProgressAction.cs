// Stand-in for the host platform's Lantedor.Synergis.Routables.Actions.Unit.AddUnitProgressAction: the progress a role reports while it enrols a unit.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class AddUnitProgressAction : RoutableAction
    {
        /// <summary>The add-unit request this progress answers.</summary>
        public Guid RequestId { get; set; }

        /// <summary>The address the unit reported.</summary>
        public string EndPointDescription { get; set; }

        public byte UnitType { get; set; }

        public ManualUnitEnrollmentState State { get; set; }

        public int ProgressPercent { get; set; }

        /// <summary>The text resource of the progress message, and the values it formats.</summary>
        public int ResourceId { get; set; }

        public string[] FormatParameters { get; set; }

        public int DeviceSpecificErrorCode { get; set; }
    }
}

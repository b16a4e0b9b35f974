// Stand-in for the host platform's Lantedor.LicensePlateManagement.Routables.Actions.ModifyMlpiReadAction (the action that
// changes or removes one read of a parking inventory on the unit that made it).
using System;
using Lantedor.Platform.Interfaces.LicensePlateManagement.Enumerations;
using Lantedor.Synergis.Routables.Actions;

namespace Lantedor.LicensePlateManagement.Routables.Actions
{
    public class ModifyMlpiReadAction : RoutableAction
    {
        public Guid ReadId { get; set; }

        public string PlateNumber { get; set; }

        public string PlateState { get; set; }

        /// <summary>When the read was made (the unit finds it by id and time).</summary>
        public DateTime OriginalTimestamp { get; set; }

        public MlpiReadAction ReadAction { get; set; }
    }
}

// Stand-in for the host platform's action that upgrades the firmware of units (its payload: the units and the
// firmware file).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Actions
{
    public class FirmwareUpgradeAction : RoutableAction
    {
        public List<Guid> Units { get; } = new List<Guid>();

        public string FileName { get; set; }
    }
}

// Stand-in for the host platform's unit hardware inventory.
using System;

namespace Lantedor.Synergis.Common.Interfaces.AccessManager
{
    public class UnitHardwareInventory
    {
    }
}

// What the unit does with a firmware package already on it.
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    public enum FirmwareUpgradeCommand
    {
        Install = 0,
        Changeover,
        InstallAndChangeover,
    }
}

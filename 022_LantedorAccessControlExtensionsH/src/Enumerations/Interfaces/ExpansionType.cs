using Lantedor.Obfuscation;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces
{
    [DontRenameEnumerationMembers]
    public enum ExpansionType
    {
        None       = 0,
        SixteenMo  = 1,
        ThirtyTwoMo = 2,
        EVO        = 3,
    // Members the drivers (021, 023, 024) use that this version of the enum lacked.
    Ethernet = 4,
    X1 = 5,
    X2 = 6,
    X4 = 7,
}
}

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
        // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
        X2,
        X1,
        X4,
        Ethernet,
    }
}

using Lantedor.Obfuscation;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces
{
    [DontRenameEnumerationMembers]
    public enum ExpansionType
    {
        None       = 0,
        SixteenMo  = 1,
        ThirtyTwoMo = 2,
        EVO        = 3
    }
}

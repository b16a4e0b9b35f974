/*
 * Bit flags unchanged from V1; all three together give 7.
 */
using System;

namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    [Flags]
    public enum UpdateOptions
    {
        None = 0,
        View = 1 << 0,
        Download = 1 << 1,
        Install = 1 << 2
    }
}

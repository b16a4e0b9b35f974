/*
 * Bit flags; Download | Install gives 6, and View alone gives 1.
 */
using System;

namespace TelroTo.Business.Model.Serialization.SlaveList.V2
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

/*
 * Bit flags; View | Install gives 5, and Download alone gives 2.
 */
using System;

namespace TelroTo.Business.Model.Serialization.UpdateList.V1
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

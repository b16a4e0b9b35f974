// The supervision an input has or can have (end-of-line resistors that tell cut and short from open).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    [Flags]
    public enum ESupervisedInput
    {
        None = 0,
        Supervised = 1,
        MustBeSupervised = 2,
    }
}

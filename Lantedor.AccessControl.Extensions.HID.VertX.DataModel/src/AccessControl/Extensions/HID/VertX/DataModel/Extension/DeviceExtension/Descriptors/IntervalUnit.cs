using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
    /// <summary>
    /// Defines how to interpret a value. Counting seconds or mintutes.
    /// </summary>
    public enum IntervalUnit
    {
        /// <summary>
        /// The constant defining seconds
        /// </summary>
        [Enumeration(ResourceId = 3730)]
        Seconds = 0,

        /// <summary>
        /// The constant definginf minutes.
        /// </summary>
        [Enumeration(ResourceId = 3729)]
        Minutes = 1
    }
}

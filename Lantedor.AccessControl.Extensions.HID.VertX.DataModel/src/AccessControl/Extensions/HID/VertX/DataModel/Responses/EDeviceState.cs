namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Holds the possible device's state values.
    /// </summary>
    public enum EDeviceState
    {
        /// <summary>
        /// Device is offline
        /// </summary>
        Offline = 0,

        /// <summary>
        /// Device is online.
        /// </summary>
        Online,

        /// <summary>
        /// Device in not configured.
        /// </summary>
        NotConfigured,

        /// <summary>
        /// Device was detected by the unit (the tree's own value: no file gives it).
        /// </summary>
        Detected
    }
}

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces
{
    /// <summary>
    /// Values for the 'HIO_enable_operation_mode' functions
    /// HIO Operation Mode
    /// </summary>
    public enum HiOOperationMode
    {
        /// <summary>
        /// Unknown mode
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Installation mode
        /// </summary>
        Installation = 1,

        /// <summary>
        /// Configuration mode
        /// </summary>
        Configuration = 2,

        /// <summary>
        /// Production mode
        /// </summary>
        Running = 3,
        // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
        NotSet,
        HiOServerMode,
    }
}

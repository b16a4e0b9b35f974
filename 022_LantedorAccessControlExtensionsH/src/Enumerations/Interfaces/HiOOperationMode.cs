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
        Running = 3
    }
}

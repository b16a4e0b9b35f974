namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension
{
    /// <summary>
    /// Interface that wrap the IOSignature method, will be use by all 
    /// supported interface boards
    /// </summary>
    internal interface IIOSignature
    {
        /// <summary>
        /// Formatted string identifying an interface board's IO configuration, compared to detect
        /// IO mismatches.
        /// </summary>
        string IOSignature { get; }
    }
}

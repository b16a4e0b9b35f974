
namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Gather the potential outcome of the overridden method 'TryConnect'.
    /// </summary>
    public enum ConnectResult
    {
        /// <summary>
        /// The protocol underlying the extension has successfully connected to the real device.
        /// </summary>
        Success = 0,

        /// <summary>
        /// An exception was trapped which presumably denotes that an error occurred on the path between the host and the device (i.e. non authentication related, generally a timeout or similar).
        /// </summary>
        CannotConnect = 1,
        
        /// <summary>
		/// The device has responded to the request but the response indicates the device cannot or will not fullfill it.
		/// </summary>
		LoginError = 2,

        /// <summary>
        /// The presented credential are incomplete or are not compatible with the protocol support by the extension.
        /// </summary>
        InvalidCredential = 3,

        /// <summary>
        /// An exception was trapped while attempting to connect to the device in a context where it is impossible to know with certainty the origin (i.e. could be caused by anything)
        /// </summary>
        Failed,

        /// <summary>
        /// The extension has been disposed and this instance should not be used for further operations.
        /// </summary>
        Disposed
	}
}

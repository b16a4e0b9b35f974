namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Represents the different HTTP methods that the communicator can support.
    /// </summary>
    public enum Method
    {
        /// <summary>
        /// The Get method.
        /// </summary>
        GET,

        /// <summary>
        /// The Post method.
        /// </summary>
        POST,

        /// <summary>
        /// The Put method.
        /// </summary>
        PUT,

        /// <summary>
        /// The Delete method.
        /// </summary>
        DELETE,
    }
}

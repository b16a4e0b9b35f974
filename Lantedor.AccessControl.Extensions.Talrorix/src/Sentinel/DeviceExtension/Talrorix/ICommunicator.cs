using Lantedor.AccessControl.Interfaces;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Communicator. This class is a wrapper around HttpClient that provides error handling
    /// and serialization/deserialization of API objects to/from JSON.
    /// HttpClient does not support custom Keep-Alive header, we need to extend the feature.
    /// </summary>
    /// <seealso cref="IRequestSender" />
    public interface ICommunicator : IRequestSender, IAsyncDisposable
    {
        /// <summary>
        /// Gets the request base.
        /// </summary>
        /// <value>
        /// The request base.
        /// </value>
        string RequestBase { get; }
    }
}

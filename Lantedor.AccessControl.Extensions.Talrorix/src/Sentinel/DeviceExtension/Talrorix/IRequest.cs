namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Wrapper around HttpClient responsible for creating the HTTP request and sending it.
    /// </summary>
    public interface IRequest
    {
        /// <summary>
        /// Gets the HTTP method used by this request.
        /// </summary>
        Method Method { get; }

        /// <summary>
        /// URI of the request.
        /// </summary>
        string Uri { get; }

        /// <summary>
        /// Gets the creation time.
        /// </summary>
        System.DateTime CreationTime { get; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        RequestSettings Settings { get; }

        /// <summary>
        /// Gets the body for this request.
        /// </summary>
        IBodyProvider Body { get; }
    }
}

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Specialized request interface with a recognized response.
    /// </summary>
    /// <typeparam name="T">The type of response object to be produced.</typeparam>
    /// <seealso cref="IRequest" />
    /// <seealso cref="IRequestWithResponse" />
    public interface IRequestWithResponseParser<T> : IRequest, IRequestWithResponse
    {
        /// <summary>
        /// Gets the response parser.
        /// </summary>
        /// <value>
        /// The response parser.
        /// </value>
        IResponseParser<T> ResponseParser { get; }
    }
}

using System.IO;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Response parser.
    /// </summary>
    /// <typeparam name="T">The type of object to parse from the response.</typeparam>
    public interface IResponseParser<T>
    {
        /// <summary>
        /// Gets the accept HTTP headers.
        /// </summary>
        string[] AcceptTypes { get; }

        /// <summary>
        /// Parses the response.
        /// </summary>
        /// <param name="contentType">Content type of the body.</param>
        /// <param name="stream">The body of the HTTP response.</param>
        /// <returns>Parsed result or NULL if the response is not recognized.</returns>
        Task<T> ParseResponseAsync(string contentType, Stream stream);
    }
}

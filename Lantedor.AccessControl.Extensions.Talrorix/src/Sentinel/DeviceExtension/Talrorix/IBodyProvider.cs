using System.IO;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Provides custom body content for HTTP Client requests.
    /// </summary>
    public interface IBodyProvider
    {
        /// <summary>
        /// The Content-Type header for the body.
        /// </summary>
        string ContentType { get; }

        /// <summary>
        /// The predicted length of the submitted data, in bytes, NULL if not calculable.
        /// </summary>
        int? PredictedContentLength { get; }

        /// <summary>
        /// Writes the data to the writeable request stream.
        /// </summary>
        /// <param name="stream">Request stream to write to.</param>
        /// <returns>Task.</returns>
        Task WriteToRequestStreamAsync(Stream stream);

        /// <summary>
        /// Gets a value indicating whether this body content is optimized for logging.
        /// </summary>
        bool CanLogBody { get; }
    }
}

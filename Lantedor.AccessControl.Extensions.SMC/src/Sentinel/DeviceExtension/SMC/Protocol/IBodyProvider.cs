using System.IO;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Writes the body of a request.
    /// </summary>
    public interface IBodyProvider
    {
        string ContentType { get; }

        /// <summary>The length in bytes when known before writing; null lets the request buffer the body.</summary>
        int? PredictedContentLength { get; }

        Task WriteToRequestStreamAsync(Stream stream);

        /// <summary>False for bodies that must not reach the logs (credentials, firmware).</summary>
        bool CanLogBody { get; }
    }
}

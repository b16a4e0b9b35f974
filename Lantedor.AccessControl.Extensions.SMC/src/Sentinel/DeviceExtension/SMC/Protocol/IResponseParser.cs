using System.IO;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Turns the body of a response into a value.
    /// </summary>
    public interface IResponseParser<T>
    {
        string[] AcceptTypes { get; }

        Task<T> ParseResponseAsync(string contentType, Stream stream);
    }
}

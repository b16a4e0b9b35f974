/*
 * Builds the GET for the unit's device list and parses the whole answer into an SMCDevicesModel,
 * which keys inputs, outputs and readers by Href.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the devices (inputs, outputs, readers) of the unit with their current state.
    /// </summary>
    public static class HardwareInquiry
    {
        public static IRequestWithResponseParser<SMCDevicesModel> Create()
            => new Request<SMCDevicesModel>(DateTime.UtcNow, Method.Get, "/Devices", RequestSettings.Default, new Parser());

        private sealed class Parser : IResponseParser<SMCDevicesModel>
        {
            /// <summary>
            /// Accepts only the protocol 2.0 XML media type, the same one RequestWithXmlBody sends.
            /// </summary>
            public string[] AcceptTypes => new[] { RequestWithXmlBody.XmlContentType };

            public async Task<SMCDevicesModel> ParseResponseAsync(string contentType, Stream stream)
            {
                using (var reader = new StreamReader(stream))
                {
                    // The whole stream is read before parsing. Malformed XML makes XDocument.Parse
                    // throw, and disposing the reader also disposes the stream.
                    return SMCDevicesModel.Parse(XDocument.Parse(await reader.ReadToEndAsync()).Root);
                }
            }
        }
    }
}

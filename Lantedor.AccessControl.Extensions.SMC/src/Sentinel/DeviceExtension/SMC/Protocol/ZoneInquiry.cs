/*
 * Builds the GETs for zones and for I/O zones. Both use the same parser, so both answers are read
 * as an SMCZone array under a Zones root and returned as a sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the zones or the I/O zones of the unit with their current state.
    /// </summary>
    public static class ZoneInquiry
    {
        public static IRequestWithResponseParser<IEnumerable<SMCZone>> CreateZoneInquiry()
            => new Request<IEnumerable<SMCZone>>(DateTime.UtcNow, Method.Get, "/Zones", RequestSettings.Default, new Parser());

        public static IRequestWithResponseParser<IEnumerable<SMCZone>> CreateIoZoneInquiry()
            => new Request<IEnumerable<SMCZone>>(DateTime.UtcNow, Method.Get, "/IoZones", RequestSettings.Default, new Parser());

        private sealed class Parser : IResponseParser<IEnumerable<SMCZone>>
        {
            /// <summary>
            /// Each request creates its own Parser, and each Parser owns its own
            /// XmlSerializerParser.
            /// </summary>
            private readonly XmlSerializerParser<SMCZone[]> m_zones = new XmlSerializerParser<SMCZone[]>("Zones");

            /// <summary>
            /// The accept types come from the inner parser, so they always match what it reads.
            /// </summary>
            public string[] AcceptTypes => m_zones.AcceptTypes;

            /// <summary>
            /// Delegates to the array parser and returns the array as the sequence.
            /// </summary>
            public async Task<IEnumerable<SMCZone>> ParseResponseAsync(string contentType, Stream stream)
                => await m_zones.ParseResponseAsync(contentType, stream);
        }
    }
}

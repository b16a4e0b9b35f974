/*
 * Builds a GET for the unit's firmware version. XmlValueParsers.Text parses the answer, and the
 * result stays a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the unit's firmware version.</summary>
    public static class GetVersion
    {
        public static IRequestWithResponseParser<string> Create()
            => new Request<string>(DateTime.UtcNow, Method.Get, "/Controller/Version", RequestSettings.Default, XmlValueParsers.Text);
    }
}

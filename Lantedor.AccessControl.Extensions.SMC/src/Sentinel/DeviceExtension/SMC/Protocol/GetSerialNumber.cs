/*
 * Builds a GET for the unit's serial number, with the default settings, parsed from the answer by
 * XmlValueParsers.Text.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the unit's serial number.
    /// </summary>
    public static class GetSerialNumber
    {
        public static IRequestWithResponseParser<string> Create()
            => new Request<string>(DateTime.UtcNow, Method.Get, "/Controller/Serial", RequestSettings.Default, XmlValueParsers.Text);
    }
}

/*
 * Supplies the fixed discovery request bytes and parses a unit's XML reply into a DiscoveryData
 * record holding the unit's endpoint, request base, serial and firmware version. Agent sends
 * Instance and passes each received datagram to TryGetResponse.
 */
using System;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.Helpers;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    public class DiscoveryPacket
    {
        private static byte[] Data;

        public static byte[] Instance
        {
            get
            {
                // Cached after the first call; concurrent first calls may each build an identical
                // array.
                if (Data != null)
                    return Data;

                Data = Encoding.UTF8.GetBytes("SMC_DISCOVERY_MAGIC_IDENTIFIER");
                return Data;
            }
        }

        public static DiscoveryData TryGetResponse(byte[] response, IPEndPoint udpEndpoint)
        {
            var responseXml = new string(Encoding.UTF8.GetChars(response));
            // Malformed XML, or a missing Magic element, throws out of this method; Agent catches
            // it and skips the datagram.
            var data = XDocument.Parse(responseXml);
            var magic = data.Root.Element("Magic").Value;
            var requestBase = data.Root.GetElementOrAttribute("RequestBase");
            var serialNumber = data.Root.GetElementOrAttribute("Serial");
            var firmwareVersion = data.Root.GetElementOrAttribute("Version");

            var u = new Uri(requestBase);
            var ip = IPAddress.Parse(u.Host);
            var port = u.Port;
            var endPoint = new IPEndPoint(ip, port);

            return new DiscoveryData { EndPoint = endPoint, RequestBase = requestBase, Serial = serialNumber, FirmwareVersion = firmwareVersion };
        }
    }

    public struct DiscoveryData
    {
        public IPEndPoint EndPoint;
        public string RequestBase;
        public string Serial;
        public string FirmwareVersion;

        public override string ToString()
        {
            return $"EndPoint: {this.EndPoint}, RequestBase: {this.RequestBase}, Serial: {this.Serial}, Firmware: {this.FirmwareVersion}";
        }
    }
}

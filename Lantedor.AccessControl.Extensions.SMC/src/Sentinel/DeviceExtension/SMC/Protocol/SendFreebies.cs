using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sends the cardholders allowed everywhere the unit controls (their access needs no rule).</summary>
    public static class SendFreebies
    {
        public static IRequest Create<T>(IEnumerable<T> cardholderFreebies)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/Cardholders/Freebies", RequestSettings.Default, ProtocolXml.List("Freebies", cardholderFreebies));
    }
}

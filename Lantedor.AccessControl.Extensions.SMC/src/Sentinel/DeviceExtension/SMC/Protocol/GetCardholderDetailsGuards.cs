/*
 * Builds a GET for one role's cardholder-details page guards and parses the answer into a map from
 * page id to guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the guards of the cardholder details pages, keyed by page id.</summary>
    public static class GetCardholderDetailsGuards
    {
        /// <summary>
        /// A Page element without Id or Guard makes its cast throw, and a repeated Id makes
        /// ToDictionary throw.
        /// </summary>
        public static IRequestWithResponseParser<Dictionary<uint, long>> Create(Guid roleGuid)
            => new Request<Dictionary<uint, long>>(DateTime.UtcNow, Method.Get, "/Stores/" + roleGuid.ToString("D") + "/CardholderDetails/Guards", RequestSettings.Default,
                new XmlElementParser<Dictionary<uint, long>>(root => root.Elements("Page").ToDictionary(p => (uint)p.Attribute("Id"), p => (long)p.Attribute("Guard"))));
    }
}

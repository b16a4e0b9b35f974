// Wire model of the online service, in the shape that the modules' own models map to by name.
using System.Collections.Generic;

namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    public class ArchiverStatsReport
    {
        public string SystemId { get; set; }

        public string SystemIdHash { get; set; }

        public IEnumerable<ArchiverStat> ArchiverStats { get; set; }
    }
}

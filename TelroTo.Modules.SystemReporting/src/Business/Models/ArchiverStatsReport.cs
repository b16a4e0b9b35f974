/*
 * Wraps one system's identifier, in plain and hashed form, with a sequence of per-agent
 * ArchiverStat entries.
 */
using System.Collections.Generic;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class ArchiverStatsReport
    {
        public string SystemId { get; set; }

        public string SystemIdHash { get; set; }

        public IEnumerable<ArchiverStat> ArchiverStats { get; set; }
    }
}

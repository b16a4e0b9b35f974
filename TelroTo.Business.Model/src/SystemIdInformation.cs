/*
 * Records a system identifier along with a timestamp, which UpdaterServiceParameters refreshes
 * with UTC time.
 */
using System;

namespace TelroTo.Business.Model
{
    public class SystemIdInformation
    {
        public string SystemId { get; set; }

        public DateTime Timestamp { get; set; }
    }
}

/*
 * A driver name and two driver Guids, used as VideoUnit.Config.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class SpecificConfig
    {
        public string DriverName { get; set; }

        public Guid DriverGuid { get; set; }

        public Guid HostedDriverGuid { get; set; }
    }
}

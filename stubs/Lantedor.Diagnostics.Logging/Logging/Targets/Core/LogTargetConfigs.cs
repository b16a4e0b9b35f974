// Stand-in for the host platform's logging library: the "LogTargets" configuration section, the list
// of log targets with their settings.
using System.Collections.Generic;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public class LogTargetConfigs
    {
        /// <summary>
        /// The section as a new installation has it: the event-log target, then the log-file target,
        /// which keeps its files 90 days under the "Debug" prefix. It has no logFolder setting until
        /// a program sets one.
        /// </summary>
        public List<LogTargetConfig> LogTargets { get; set; } = new List<LogTargetConfig>
        {
            new LogTargetConfig { Name = "EventLog" },
            new LogTargetConfig
            {
                Name = "File",
                Settings =
                {
                    new LogTargetSetting { Key = "deleteOlderThanNDays", Value = "90" },
                    new LogTargetSetting { Key = "prefix", Value = "Debug" },
                },
            },
        };
    }
}

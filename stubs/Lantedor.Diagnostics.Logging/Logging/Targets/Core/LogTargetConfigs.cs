// Stand-in for the host platform's logging library: the "LogTargets" configuration section, the list
// of log targets with their settings.
using System.Collections.Generic;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public class LogTargetConfigs
    {
        public List<LogTargetConfig> LogTargets { get; set; } = new List<LogTargetConfig>();
    }
}

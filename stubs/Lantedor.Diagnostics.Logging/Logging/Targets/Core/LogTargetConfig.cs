// Stand-in for the host platform's logging library: one configured log target and its settings.
using System.Collections.Generic;

namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public class LogTargetConfig
    {
        public string Name { get; set; }

        public List<LogTargetSetting> Settings { get; set; } = new List<LogTargetSetting>();
    }
}

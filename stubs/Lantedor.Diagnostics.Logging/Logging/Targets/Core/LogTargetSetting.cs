// Stand-in for the host platform's logging library: one key/value setting of a log target.
namespace Lantedor.Diagnostics.Logging.Targets.Core
{
    public class LogTargetSetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}

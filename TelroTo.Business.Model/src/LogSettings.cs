using System.Collections.Generic;
using Lantedor.Diagnostics.Logging.Targets.Core;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The settings of the service's log file target: its folder, how many days files are kept,
    /// the file name prefix, and whether the main server may overwrite them.
    /// </summary>
    public class LogSettings
    {
        private const string PrefixKey = "prefix";

        public string LogPath { get; set; }

        public int RetentionPeriod { get; set; }

        public string Prefix { get; set; }

        public bool OverwriteSettings { get; set; }

        /// <summary>
        /// Takes the values from the log target's settings; a setting that is missing or not a
        /// number leaves its value as it was.
        /// </summary>
        public void Load(IEnumerable<LogTargetSetting> settings)
        {
            foreach (var setting in settings)
            {
                switch (setting.Key)
                {
                    case GlobalConstants.TELROTO_LOG_PATH_KEY:
                        LogPath = setting.Value;
                        break;
                    case GlobalConstants.TELROTO_LOG_RETENTION_KEY:
                        if (int.TryParse(setting.Value, out var days))
                        {
                            RetentionPeriod = days;
                        }
                        break;
                    case PrefixKey:
                        Prefix = setting.Value;
                        break;
                }
            }
        }
    }
}

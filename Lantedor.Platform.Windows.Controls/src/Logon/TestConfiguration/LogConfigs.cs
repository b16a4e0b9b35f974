using System.Collections.Generic;
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging.Core;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// The configuration class for activating PII console
    /// </summary>
    [ConfigurationClass(DefaultName = "loggers")]
    public class LogConfigs
    {
        /// <summary>
        /// Gets or sets the available remote logger names.
        /// </summary>
        [ConfigurationCollection(Name = "list"), ConfigurationCollectionItem(Name = "log", Type = typeof(LogConfig))]
        public List<LogConfig> Loggers
        {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogConfigs"/> class.
        /// </summary>
        public LogConfigs()
        {
            // Both lists start non-null, so callers can add to them without checking.
            Loggers = new List<LogConfig>();
            DefaultLoggers = new List<LogConfig>();
            // DefaultLoggers has no configuration attribute, so only Loggers is read from the
            // "list" collection; the default entry is always added here.
            DefaultLoggers.Add(new LogConfig(LogSeverity.Pii, "Lantedor.Platform.Security.STS.WebServer.SSODebugLogger"));
        }

        /// <summary>
        /// Gets or sets the default loggers.
        /// </summary>
        public List<LogConfig> DefaultLoggers
        {
            get; set;
        }
    }

    /// <summary>
    /// Util class to serialize/deserialize LogConfigs
    /// </summary>
    [ConfigurationClass]
    public class LogConfig
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogConfig"/> class.
        /// </summary>
        public LogConfig(LogSeverity severity, string loggerName)
        {
            // There is no parameterless constructor; every LogConfig needs a severity and a logger
            // name.
            Severity = severity;
            LoggerName = loggerName;
        }

        /// <summary>
        /// Gets or sets the logger name
        /// </summary>
        [ConfigurationProperty(Name = "loggerName")]
        public string LoggerName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the severity
        /// </summary>
        [ConfigurationProperty(Name = "severity")]
        public LogSeverity Severity
        {
            get; set;
        }
    }
}

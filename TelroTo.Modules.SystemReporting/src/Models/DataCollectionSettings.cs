/*
 * Read-only data collection settings. The parameterless constructor keeps the initializer
 * defaults, collection enabled every 24 hours, while the other constructor overrides both.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class DataCollectionSettings
    {
        public bool EnableDataCollection { get; } = true;
        public TimeSpan DataCollectionInterval { get; } = TimeSpan.FromHours(24);

        public DataCollectionSettings()
        {
            // Do nothing.
        }

        public DataCollectionSettings(bool enableDataCollection, TimeSpan dataCollectionInterval)
        {
            EnableDataCollection = enableDataCollection;
            DataCollectionInterval = dataCollectionInterval;
        }
    }
}

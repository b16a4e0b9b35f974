namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// The kinds of range of a date field in a report filter.
    /// </summary>
    public enum FieldRangeType
    {
        /// <summary>Today.</summary>
        Today,

        /// <summary>Yesterday.</summary>
        Yesterday,

        /// <summary>This week.</summary>
        Week,

        /// <summary>This month.</summary>
        Month,

        /// <summary>This quarter.</summary>
        Quarter,

        /// <summary>This year.</summary>
        Year,

        /// <summary>A range between two given times.</summary>
        Custom,

        /// <summary>A range relative to now.</summary>
        Relative,

        /// <summary>The newest items.</summary>
        Newest,

        /// <summary>A custom range relative to now.</summary>
        Custom_Relative,
    }
}

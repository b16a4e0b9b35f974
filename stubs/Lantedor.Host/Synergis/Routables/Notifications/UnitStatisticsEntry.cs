// Stand-in for the host platform's value of one unit statistic: a text, a number and when it was taken.
using System;

namespace Lantedor.Synergis.Routables.Notifications
{
    public class UnitStatisticsEntry
    {
        public UnitStatisticsEntry(DateTime timestamp) : this(string.Empty, 0, timestamp)
        {
        }

        public UnitStatisticsEntry(int numericValue) : this(string.Empty, numericValue, DateTime.UtcNow)
        {
        }

        public UnitStatisticsEntry(int numericValue, DateTime timestamp) : this(string.Empty, numericValue, timestamp)
        {
        }

        public UnitStatisticsEntry(string stringValue, int numericValue, DateTime timestamp)
        {
            StringValue = stringValue;
            NumericValue = numericValue;
            Timestamp = timestamp;
        }

        public string StringValue { get; set; }
        public int NumericValue { get; set; }
        public DateTime Timestamp { get; }
    }
}

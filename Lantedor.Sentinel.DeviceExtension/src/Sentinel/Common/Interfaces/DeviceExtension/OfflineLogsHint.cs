/*
 * Hints that offline logs may be pending, either because entries are available, optionally with a
 * count estimate, or because the unit connected.
 */
namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class OfflineLogsHint
    {
        public class OfflineLogsAvailable : OfflineLogsHint
        {
            public int? EntriesCountEstimate { get; }

            public OfflineLogsAvailable(int? EntriesCountEstimate) => this.EntriesCountEstimate = EntriesCountEstimate;

            /// <summary>
            /// A null estimate prints as "No estimate", while 120 prints as "EntriesCountEstimate:
            /// 120".
            /// </summary>
            public override string ToString() => $"OfflineLogsAvailable EntriesCountEstimate: {EntriesCountEstimate?.ToString() ?? "No estimate"}";
        }

        public class UnitConnected : OfflineLogsHint
        {
            public override string ToString() => "UnitConnected";
        }
    }
}

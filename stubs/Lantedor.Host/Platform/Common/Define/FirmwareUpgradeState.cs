// Stand-in for the host platform's firmware upgrade status of a unit: the firmware, where the upgrade stands and since
// when, and its error.
using System;

namespace Lantedor.Platform.Common.Define
{
    public class FirmwareUpgradeState
    {
        public FirmwareUpgradeState(string firmwareVersion, UpgradeState state, DateTime timestamp, string fileName, bool isRollback,
            UpgradeErrorDetails error)
        {
            FirmwareVersion = firmwareVersion;
            State = state;
            Timestamp = timestamp;
            FileName = fileName;
            IsRollback = isRollback;
            Error = error;
        }

        public string FirmwareVersion { get; }

        public UpgradeState State { get; }

        public DateTime Timestamp { get; }

        public string FileName { get; }

        public bool IsRollback { get; }

        public UpgradeErrorDetails Error { get; }
    }
}

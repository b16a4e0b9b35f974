// Stand-in for the host platform's reader encryption status.
using System;

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum DeviceReaderEncryptionStatus
    {
        Unknown = 0,
        NotEncrypted,
        Encrypted,
    }
}

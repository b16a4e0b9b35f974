// Stand-in for the host platform's reader type enumeration.
using System;

namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum DeviceReaderType
    {
        Unknown = 0,
    }
}

// A unit that reports on its health.
using System;
using Lantedor.Platform.Common.Define;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IProvideUnitHealthReport
    {
        UnitHealthReport GetUnitHealthReport();
    }
}

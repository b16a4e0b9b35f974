// Where a driver reports the progress of creating (enrolling) a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ICreationProgressReport
    {
        void Report(string message);
    }
}

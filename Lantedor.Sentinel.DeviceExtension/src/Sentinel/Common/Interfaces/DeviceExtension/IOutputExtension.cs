// The extension's driver of one output.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOutputExtension
    {
    }
}

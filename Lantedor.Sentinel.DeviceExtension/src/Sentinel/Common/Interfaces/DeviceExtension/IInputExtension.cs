// The extension's driver of one input.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IInputExtension
    {
        IInput Descriptor { get; }
    }
}

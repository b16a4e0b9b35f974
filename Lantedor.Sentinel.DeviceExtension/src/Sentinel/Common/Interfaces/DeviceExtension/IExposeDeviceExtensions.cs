// Gives the drivers of a unit's devices.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IExposeDeviceExtensions
    {
        IInputExtension GetInputExtension(IInput oInputDesc);

        IOutputExtension GetOutputExtension(IOutput oOutputDesc);

        IReaderExtension GetReaderExtension(IReader oReaderDesc);
    }
}

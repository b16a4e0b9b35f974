// The extension's driver of one reader.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IReaderExtension
    {
        IReader Descriptor { get; }
    }
}

using System;
using SharpDX.Direct3D9;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Disposing this device makes NativeDevice and the native pointer unusable.
    /// </summary>
    public interface ID3DDevice : IDisposable
    {
        /// <summary>
        /// The Direct3D9 device.
        /// </summary>
        DeviceEx NativeDevice { get; }

        /// <summary>
        /// Gets the pointer to the native Direct3D 9 device used by the render surface.
        /// This returns the pointer to the managed Direct3D 9 Device internally used by the D3DDevice.
        /// </summary>
        /// <returns>Pointer to the native D3D9 device object.</returns>
        IntPtr GetNativePointer();

    }
}

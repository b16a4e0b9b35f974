// Stand-in for SharpDX.Direct3D9.DeviceEx (package SharpDX.Direct3D9, not served): a Direct3D 9Ex device, held by
// its native COM pointer. Direct3D does not exist here, so nothing creates one.
using System;

namespace SharpDX.Direct3D9
{
    public class DeviceEx : ComObject
    {
        public DeviceEx(IntPtr nativePointer) : base(nativePointer)
        {
        }
    }
}

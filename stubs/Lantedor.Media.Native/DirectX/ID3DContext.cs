// Stand-in for the platform's Direct3D wrapper (Lantedor.DirectX): creates devices on display adapters.
using Lantedor.Media.Common;

namespace Lantedor.DirectX
{
    public interface ID3DContext
    {
        ID3DDevice CreateDeviceForAdapter(int adapterId);
    }
}

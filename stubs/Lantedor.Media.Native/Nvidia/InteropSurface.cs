// Stand-in for the platform's CUDA/Direct3D interop (Lantedor.Nvidia): a Direct3D surface CUDA frames are copied into.
// Neither CUDA nor Direct3D exists here: creating one fails.
using System;
using Lantedor.Media.Common;

namespace Lantedor.Nvidia
{
    public sealed class InteropSurface : IDisposable
    {
        public InteropSurface(ICudaContext context, int width, int height, ID3DDevice device)
        {
            throw new NotSupportedException($"No CUDA/Direct3D interop on this machine ({width}x{height}).");
        }

        public void Dispose()
        {
        }
    }
}

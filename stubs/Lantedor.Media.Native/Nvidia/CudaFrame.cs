// Stand-in for the platform's CUDA wrapper (Lantedor.Nvidia): a decoded frame in GPU memory.
using Lantedor.Media.Common;

namespace Lantedor.Nvidia
{
    public abstract class CudaFrame
    {
        public abstract ICudaContext CudaContext { get; }
        public abstract Resolution Resolution { get; }

        /// <summary>Copies the frame into a Direct3D surface.</summary>
        public abstract void RenderTo(InteropSurface surface);
    }
}

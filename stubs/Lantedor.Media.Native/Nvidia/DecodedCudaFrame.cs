// Stand-in for the platform's CUDA wrapper (Lantedor.Nvidia): a decoder output, to dispose when done with.
using System;

namespace Lantedor.Nvidia
{
    public abstract class DecodedCudaFrame : IDisposable
    {
        public abstract CudaFrame Frame { get; }

        public abstract void Dispose();
    }
}

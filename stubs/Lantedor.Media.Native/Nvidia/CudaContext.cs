// Stand-in for the platform's CUDA wrapper (Lantedor.Nvidia). There is no CUDA driver here: creating a context fails.
using System;
using Lantedor.Media.Common.Hardware;

namespace Lantedor.Nvidia
{
    public sealed class CudaContext : ICudaContext
    {
        public CudaContext(CudaDevice device)
        {
            throw new NotSupportedException($"No CUDA driver on this machine: cannot create a context on {device}.");
        }

        public void Release()
        {
        }
    }
}

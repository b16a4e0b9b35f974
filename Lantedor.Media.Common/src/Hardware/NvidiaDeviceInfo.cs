using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    /// <summary>An NVIDIA GPU: its CUDA device, description and the Direct3D adapters (displays) it drives.</summary>
    [DataContract]
    public class NvidiaDeviceInfo
    {
        public NvidiaDeviceInfo(CudaDevice cudaDevice, NvidiaDeviceDescription description, IReadOnlyList<int> d3DAdapterIds)
        {
            CudaDevice = cudaDevice;
            Description = description;
            D3DAdapterIds = d3DAdapterIds ?? new int[0];
        }

        [DataMember]
        public CudaDevice CudaDevice { get; private set; }

        [DataMember]
        public NvidiaDeviceDescription Description { get; private set; }

        [DataMember]
        public IReadOnlyList<int> D3DAdapterIds { get; private set; }

        /// <summary>The CUDA compute capability as major.minor, e.g. 5.2.</summary>
        public decimal ComputeCapability => Description.CudaCapabilityMajor + Description.CudaCapabilityMinor / 10m;

        public override string ToString() => $"{Description.GpuName} ({CudaDevice}, compute {ComputeCapability})";
    }
}

/*
 * Immutable data contract for an NVIDIA device's memory, name and CUDA capability; GpuName is the
 * key GpuUsageEvaluator matches against benchmark data.
 */
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    [DataContract]
    public class NvidiaDeviceDescription
    {
        [DataMember]
        public readonly int CudaCapabilityMajor;

        [DataMember]
        public readonly int CudaCapabilityMinor;

        [DataMember]
        public readonly string GpuName;

        [DataMember]
        public readonly long TotalMemory;

        /// <summary>
        /// The minor capability comes before the major one.
        /// </summary>
        public NvidiaDeviceDescription(long totalMemory, string gpuName, int cudaCapMin, int CudaCapMaj)
        {
            TotalMemory = totalMemory;
            GpuName = gpuName;
            CudaCapabilityMinor = cudaCapMin;
            CudaCapabilityMajor = CudaCapMaj;
        }
    }
}

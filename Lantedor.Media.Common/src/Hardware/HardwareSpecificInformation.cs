using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common.Hardware
{
    /// <summary>
    /// Represents hardware-specific information for a GPU.
    /// </summary>
    [DataContract]
    public class HardwareSpecificInformation
    {
        /// <summary>
        /// Gets the current GPU load percentage (0-100 %).
        /// </summary>
        [DataMember] public int GpuLoad { get; private set; }

        /// <summary>
        /// Gets the current Video Engine (VE) load percentage (0-100 %).
        /// </summary>
        [DataMember] public int VideoEngineLoad { get; private set; }

        /// <summary>
        /// Gets the current memory controller load percentage (0-100 %).
        /// </summary>
        [DataMember] public int MemoryControllerLoad { get; private set; }

        /// <summary>
        /// Gets the memory currently used by the GPU in MB.
        /// </summary>
        [DataMember] public int MemoryUsed { get; private set; }

        /// <summary>
        /// Gets the total physical memory available on the GPU in MB.
        /// </summary>
        [DataMember] public int MemoryTotal { get; private set; }

        /// <summary>
        /// Gets the memory usage percentage (0-100 %) based on used vs total.
        /// </summary>
        public int MemoryPercent
        {
            get
            {
                // Returns 0 when the total is zero or negative, which avoids division by zero. For
                // 1536 of 4096 MB, the result is 37, because the cast truncates.
                return MemoryTotal > 0 ? (int)((MemoryUsed / (double)MemoryTotal) * 100) : 0;
            }
        }

        /// <summary>
        /// Gets the global usage as the maximum of all load types.
        /// </summary>
        public int GlobalUsage
        {
            // The usage is set by the most loaded resource, so one saturated unit marks the whole
            // GPU as busy.
            get { return Math.Max(GpuLoad, Math.Max(VideoEngineLoad, Math.Max(MemoryControllerLoad, MemoryPercent))); }
        }

        public HardwareSpecificInformation(int gpuLoad, int videoEngineLoad, int memoryControllerLoad, int memoryUsed, int memoryTotal)
        {
            GpuLoad = gpuLoad;
            VideoEngineLoad = videoEngineLoad;
            MemoryControllerLoad = memoryControllerLoad;
            MemoryUsed = memoryUsed;
            MemoryTotal = memoryTotal;
        }
    }
}

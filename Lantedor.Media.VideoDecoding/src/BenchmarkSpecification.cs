using System.Collections.Generic;
using System.Runtime.Serialization;

using Lantedor.Media.Common.Hardware;
using Lantedor.Serialization;

namespace Lantedor.Media.Video.Decoding
{
    /// <summary>
    /// This class specifies the configuration of a benchmark before
    /// the benchmark is run. It needs to be consistent between the agents
    /// so that comparisons can be properly made between the results.
    /// </summary>
    [BackwardCompatibilityIgnore]
    [DataContract]
    public class BenchmarkSpecification
    {
        [DataMember]
        public HardwareConfiguration Configuration { get; }

        [DataMember]
        public IReadOnlyList<NvidiaDeviceInfo> NvidiaDevices { get; }

        public BenchmarkSpecification(HardwareConfiguration configuration, IReadOnlyList<NvidiaDeviceInfo> nvidiaDevices)
        {
            // Neither argument is checked, so null values are accepted and kept.
            Configuration = configuration;
            // The list reference is stored as given rather than copied, so later changes to the
            // caller's underlying list also change this specification.
            NvidiaDevices = nvidiaDevices;
        }
    }
}

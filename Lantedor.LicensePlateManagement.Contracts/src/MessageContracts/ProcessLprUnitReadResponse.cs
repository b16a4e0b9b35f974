using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process LPR unit read response
    /// </summary>
    [MessageContract]
    public class ProcessLprUnitReadResponse
    {
        /// <summary>
        /// The reason of failure.
        /// Valid only when Success = false
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public FailureReason FailureReason { get; set; }

        /// <summary>
        /// Read processed successfully
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public bool Successful { get; set; }
    }
}

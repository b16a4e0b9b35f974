using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process Hit response
    /// </summary>
    [MessageContract]
    public class ProcessHitResponse
    {
        /// <summary>
        /// The reason of failure.
        /// Valid only when Success = false
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public FailureReason FailureReason { get; set; }

        /// <summary>
        /// Hit approved successfully
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public bool Successful { get; set; }
    }
}

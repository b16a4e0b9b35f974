using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process patroller read response
    /// </summary>
    [MessageContract]
    public class ProcessPatrollerReadResponse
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

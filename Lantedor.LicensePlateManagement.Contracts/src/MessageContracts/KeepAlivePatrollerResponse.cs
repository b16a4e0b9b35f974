using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Message protocol to return the keep alive status
    /// </summary>
    [MessageContract]
    public class KeepAlivePatrollerResponse
    {
        /// <summary>
        /// The reason of failure.
        /// Valid only when Success = false
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public FailureReason FailureReason { get; set; }

        /// <summary>
        /// Keep alive successful
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public bool Successful { get; set; }
    }
}

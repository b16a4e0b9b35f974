using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process Position request
    /// </summary>
    [MessageContract]
    public class ProcessPatrollerPositionRequest
    {
        /// <summary>
        /// Patroller information
        /// </summary>
        [MessageHeader]
        public PatrollerInfo PatrollerInfo { get; set; }

        /// <summary>
        /// The position data
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public PositionData PositionData { get; set; }
    }
}

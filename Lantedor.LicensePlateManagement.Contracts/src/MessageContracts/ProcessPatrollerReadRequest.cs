using System.ServiceModel;
using Lantedor.LicensePlateManagement.Contracts.DataContracts;

namespace Lantedor.LicensePlateManagement.Contracts.MessageContracts
{
    /// <summary>
    /// Process Patroller read request
    /// </summary>
    [MessageContract]
    public class ProcessPatrollerReadRequest
    {
        /// <summary>
        /// Patroller information
        /// </summary>
        [MessageHeader]
        public PatrollerInfo PatrollerInfo { get; set; }

        /// <summary>
        /// The read data
        /// </summary>
        [MessageBodyMember(Order = 0)]
        public PatrollerReadData ReadData { get; set; }
    }
}
